// Stand-in for the iTween library: AudioTo fades an AudioSource's volume and MoveTo moves an
// object's local or world y, each over "time" seconds, one frame at a time.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens run as components added to the target that apply a value each frame for "time" seconds
/// and then remove themselves; this stub changes values linearly, whereas iTween eases by default.
/// </summary>
public class iTween : MonoBehaviour
{
	Action<float> apply;
	float duration, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		var source = (AudioSource)args["audiosource"];
		float from = source.volume, to = Convert.ToSingle(args["volume"]);
		Launch(target, args, t => source.volume = from + (to - from) * t);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var transform = target.transform;
		bool isLocal = args["isLocal"] is true;
		var start = isLocal ? transform.localPosition : transform.position;
		float to = Convert.ToSingle(args["y"]);
		Launch(target, args, t =>
		{
			var moved = new Vector3(start.x, start.y + (to - start.y) * t, start.z);
			if (isLocal)
			{
				transform.localPosition = moved;
			}
			else
			{
				transform.position = moved;
			}
		});
	}

	static void Launch(GameObject target, Hashtable args, Action<float> apply)
	{
		var tween = target.AddComponent<iTween>();
		tween.apply = apply;
		tween.duration = Convert.ToSingle(args["time"]);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		apply(duration <= 0 ? 1 : Math.Min(1, elapsed / duration));
		if (elapsed >= duration)
		{
			Destroy(this);
		}
	}
}
