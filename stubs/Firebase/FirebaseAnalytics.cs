// Stand-in for Firebase Analytics: an event is printed, not sent.
using UnityEngine;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			Debug.Log("[Firebase] " + name + " " + parameterName + "=" + parameterValue);
		}
	}
}
