/*
 * Checks the in-game music as it fades between clips, ducks for a popup and hands playback back to
 * the menu source when destroyed, plus two small deactivation helpers.
 */
using UnityEngine;
using Xunit;

public class SoundTests : SceneTest
{
	[Fact]
	public void MusicFadesBetweenTracksAndIsHandedBack()
	{
		var sounds = SoundsInGame.Instance;
		var menuMusic = SoundController.Instance.sourceMusic;
		Step(1.1f);
		Assert.Contains(sounds.sourceBack.clip, sounds.backClips);
		Assert.Equal(1, sounds.sourceBack.volume);
		Assert.False(menuMusic.isPlaying);
		// Switching to the special clip fades the volume down, and it comes back at full volume on
		// the new clip about 1.1 seconds later; asking again keeps it at 1.
		sounds.ChangeSound(true);
		Step(0.25f);
		Assert.True(sounds.sourceBack.volume < 1);
		Step(0.85f);
		Assert.Same(sounds.backSpecialClip, sounds.sourceBack.clip);
		Assert.Equal(1, sounds.sourceBack.volume);
		sounds.ChangeSound(true);
		Step(0.25f);
		Assert.Equal(1, sounds.sourceBack.volume);
		page.ShowPopupLuckySpin();
		Assert.Equal(0.3f, sounds.sourceBack.volume);
		Object.Destroy(sounds.gameObject);
		Assert.True(menuMusic.isPlaying);
	}

	[Fact]
	public void DisableHelpersTurnOffTheirObject()
	{
		var helper = new GameObject("Helper");
		var target = new GameObject("Target");
		helper.AddComponent<DisableGameobject>().disableGameObject = target;
		helper.GetComponent<DisableGameobject>().DisableGameObjectAction();
		Assert.False(target.activeSelf);
		helper.AddComponent<DisableMe>().DiasableMeNow();
		Assert.False(helper.activeSelf);
	}
}
