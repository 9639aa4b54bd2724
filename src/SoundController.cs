using UnityEngine;

/// <summary>
/// Plays the menu music, and gives way to SoundsInGame during play.
/// </summary>
public class SoundController : MonoBehaviour
{
	public static SoundController Instance;

	public AudioSource sourceMusic;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Stops the menu music for the in-game music; isBack plays it again.
	/// </summary>
	public void ChangeMusic(bool isBack = false)
	{
		if (isBack)
		{
			sourceMusic.Play();
		}
		else
		{
			sourceMusic.Stop();
		}
	}
}
