// Stand-in for Unity's value types and small static helpers (vectors, colour, random, log,
// application, player prefs, inspector attributes): only what the scripts in src/ use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Color { }

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static float value { get { return (float)random.NextDouble(); } }

		/// <summary>
		/// As in Unity, the int overload excludes max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer
	}

	/// <summary>
	/// internetReachability and platform can be set by the host, to play a device that is offline
	/// or an iOS build.
	/// </summary>
	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static readonly string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-data-" + Environment.ProcessId);
	}

	/// <summary>
	/// Kept in memory for the life of the process.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out var value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public class HideInInspector : Attribute { }

	public class SerializeField : Attribute { }

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}
