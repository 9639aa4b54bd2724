/*
 * Plays looping background music on a child AudioSource and switches between a random normal clip
 * and a special clip by fading to silence and back up. Start creates that source, so ChangeSound
 * can't run before it; Start and OnDestroy also notify SoundController.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class SoundsInGame : MonoBehaviour
{
	public static SoundsInGame Instance;

	//music background
	public AudioClip[] backClips;
	public AudioClip backSpecialClip;
	//music fx
	[HideInInspector]
	public float volFX;

	//sources manage
	[HideInInspector]
	public AudioSource sourceBack;

	/// <summary>
	/// Starts true so the ChangeSound() call in Start sees a change and starts normal music.
	/// </summary>
	private bool isSpecial = true;

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	private void Start()
	{
		//sources manage
		var backFX = new GameObject();
		backFX.name = "BackFX";
		backFX.transform.parent = transform;
		sourceBack = backFX.AddComponent<AudioSource>();

		//play background
		this.ChangeSound();

		SoundController.Instance.ChangeMusic();
	}

	private void OnDestroy()
	{
		SoundController.Instance.ChangeMusic(true);
	}

	//call background when change scene
	public void ChangeSound(bool isSpecial = false)
	{
		// Asking for the mode already playing restarts nothing.
		if (this.isSpecial == isSpecial)
		{
			return;
		}
		this.isSpecial = isSpecial;

		//jump to audiosource code
		iTween.AudioTo(sourceBack.gameObject, iTween.Hash("audiosource", sourceBack,
																				  "volume", 0f,
																				  "time", 0.5f));

		// After the 0.5 s fade-out, the clip starts at volume 0 and fades up to
		// Modules.musicSetting. With three clips, Random.Range picks index 0, 1 or 2, since the
		// int upper bound is excluded.
		StartCoroutine(this.DelayAction(0.5f, () =>
		{
			if (isSpecial)
			{
				sourceBack.clip = backSpecialClip;
			}
			else
			{
				sourceBack.clip = backClips[Random.Range(0, backClips.Length)];
			}

			sourceBack.loop = true;
			sourceBack.volume = 0f;
			sourceBack.Play();

			//jump to audiosource code
			iTween.AudioTo(sourceBack.gameObject, iTween.Hash("audiosource", sourceBack,
																					  "volume", Modules.musicSetting,
																					  "time", 0.5f));
		}));
	}

	public void SoundChangeSpinShow()
	{
		// Sets the volume at once, with no fade.
		sourceBack.volume = 0.3f;
	}

	private IEnumerator DelayAction(float timeDelay, System.Action action)
	{
		// WaitForSeconds uses scaled time, so at a timeScale of 0 the switch never completes.
		yield return new WaitForSeconds(timeDelay);
		if (action != null)
		{
			action();
		}
	}
}
