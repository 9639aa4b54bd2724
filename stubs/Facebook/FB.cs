// Stand-in for the Facebook SDK's app events: an event is printed, not sent.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("[Facebook] " + logEvent + " " + valueToSum);
		}
	}
}
