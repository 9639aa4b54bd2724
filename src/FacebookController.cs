/*
 * Wraps the Facebook SDK's app events. Awake publishes the instance for static use, and each
 * method logs one named event with a value to sum, the ad events adding their content as a
 * parameter.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Sends the game's events to Facebook.
/// </summary>
public class FacebookController : MonoBehaviour
{
	public static FacebookController Instance;

	void Awake()
	{
		Instance = this;
	}

	public void LogEventWithName(string eventName, float value)
	{
		FB.LogAppEvent(eventName, value);
	}

	public void LogAds_VideoFullAds(string content, float value)
	{
		FB.LogAppEvent("Ads_VideoFullAds", value, new Dictionary<string, object> { { "content", content } });
	}

	public void LogAds_VideoRewarded(string content, float value)
	{
		FB.LogAppEvent("Ads_VideoRewarded", value, new Dictionary<string, object> { { "content", content } });
	}

	public void LogCompletedTutorialEvent(bool success)
	{
		// Sends no value to sum, and the flag as 1 or 0.
		FB.LogAppEvent("CompletedTutorial", null, new Dictionary<string, object> { { "success", success ? 1 : 0 } });
	}
}
