using System.Collections;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays the Spine animations of a character or ride.
/// </summary>
public class AnimationControl : MonoBehaviour
{
	public SkeletonAnimation skeletonAnimation;

	private int playCount;

	/// <summary>
	/// Returns the animation's length at this speed. The current animation is not restarted, so
	/// callers may ask for it every frame; a non-looping one calls onComplete when it ends, unless
	/// another animation was played first.
	/// </summary>
	public float Play(string name, bool loop, float timeScale = 1, System.Action onComplete = null)
	{
		float length = skeletonAnimation.Duration(name) / timeScale;
		skeletonAnimation.loop = loop;
		skeletonAnimation.timeScale = timeScale;
		if (skeletonAnimation.AnimationName == name)
		{
			return length;
		}
		skeletonAnimation.AnimationName = name;
		playCount++;
		if (!loop && onComplete != null)
		{
			StartCoroutine(Complete(playCount, length, onComplete));
		}
		return length;
	}

	private IEnumerator Complete(int play, float length, System.Action onComplete)
	{
		yield return new WaitForSeconds(length);
		if (play == playCount)
		{
			onComplete();
		}
	}
}
