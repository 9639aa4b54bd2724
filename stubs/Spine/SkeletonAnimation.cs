// Stand-in for Spine's SkeletonAnimation: holds the current animation's name, loop and time scale,
// and each animation's length as its skeleton data would; the host sets the lengths.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public string AnimationName;
		public bool loop;
		public float timeScale = 1;
		public readonly Dictionary<string, float> durations = new Dictionary<string, float>();

		/// <summary>
		/// Length in seconds at time scale 1; an unknown name has length 0.
		/// </summary>
		public float Duration(string animationName)
		{
			return durations.TryGetValue(animationName, out var length) ? length : 0;
		}
	}
}
