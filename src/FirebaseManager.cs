/*
 * Awake publishes this component as Instance, and callers then log events to Firebase Analytics
 * through it.
 */
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Sends the game's events to Firebase Analytics.
/// </summary>
public class FirebaseManager : MonoBehaviour
{
	public static FirebaseManager Instance;

	void Awake()
	{
		Instance = this;
	}

	public void LogEventContinue(string content)
	{
		FirebaseAnalytics.LogEvent("Continue", "content", content);
	}

	public void LogEventEarnBanana(string content, int amount)
	{
		// Unlike Continue, content here becomes the parameter's name, and the amount, as text,
		// becomes its value.
		FirebaseAnalytics.LogEvent("EarnBanana", content, amount.ToString());
	}
}
