/*
 * Exercises the banana meter as it fills to surf, the coin bonuses, the surf hint's limit of three
 * showings, and swinging from and leaving a vine.
 */
using UnityEngine;
using Xunit;

public class SurfTests : SceneTest
{
	void Eat(int bananas)
	{
		for (int i = 0; i < bananas; i++)
		{
			player.EatBanana();
		}
	}

	[Fact]
	public void FullMeterSurfsThenShieldsShortly()
	{
		StartRun();
		// With an empty meter the drag does nothing; five bananas fill it and keep the wave 3
		// units behind the player.
		player.InputDrag(Direction.RIGHT);
		Assert.Equal(PlayerStates.Run, player.playerStates);
		Eat(2);
		Assert.Equal(1, Enemy.Wave.waveLevel);
		Eat(3);
		Assert.Equal(1, page.imgSuft.fillAmount);
		Assert.Equal(player.transform.position.x - 3, Enemy.Wave.transform.position.x, 3);
		player.InputDrag(Direction.RIGHT);
		Step(0.5f);
		Assert.Equal(PlayerStates.Surf, player.playerStates);
		Assert.Equal(8, player.rigid.velocity.x);
		Assert.Equal(0, page.imgSuft.fillAmount);
		// Surfing ends about 1.1 seconds in, leaving a protection that lapses within the next 1.5
		// seconds.
		Step(0.6f);
		Assert.Equal(PlayerStates.Run, player.playerStates);
		Assert.True(player.usingProtect);
		Step(1.5f);
		Assert.False(player.usingProtect);
	}

	[Fact]
	public void BananaBonusesMultiply()
	{
		StartRun();
		// A bunch adds 3 and, after the doubler, a banana adds 2; with the golden flag also set a
		// bunch adds 9, and a banana still adds 2 after 10 seconds.
		player.EatBananaBunch();
		Assert.Equal(3, Modules.totalCoin);
		player.UsingX2Banana();
		player.EatBanana();
		Assert.Equal(5, Modules.totalCoin);
		Modules.goldenBanana = true;
		player.EatBananaBunch();
		Assert.Equal("14", page.txtCoin.text);
		Assert.Equal("14", SaveLoadData.LoadData("TotalCoin", false));
		Step(10);
		player.EatBanana();
		Assert.Equal(16, Modules.totalCoin);
	}

	[Fact]
	public void SurfHintShowsThreeTimesThenIsSaved()
	{
		StartRun();
		for (int time = 1; time <= 4; time++)
		{
			Eat(5);
			Assert.Equal(time <= 3, page.tutorial.activeSelf);
			player.Surf();
			Step(0.1f);
			Assert.False(page.tutorial.activeSelf);
		}
		Assert.Equal(3, DataManager.Instance.numberTutorial);
		Assert.Equal("True", SaveLoadData.LoadData("FirstTutorial", false));
	}

	[Fact]
	public void VineSwingLetsGoWithBoost()
	{
		player.transform.position = new Vector3(0, 5, 0);
		// One frame runs Start before the kinematic vine is grabbed; the grab makes it dynamic,
		// and about 0.6 seconds later the player lets go upward, counted once, and cannot regrab
		// the same vine.
		Step(1f / 60);
		var vine = new GameObject("Vine").AddComponent<Rigidbody2D>();
		vine.bodyType = RigidbodyType2D.Kinematic;
		player.ChangeToVines(vine);
		var hinge = player.GetComponent<HingeJoint2D>();
		Assert.True(hinge.enabled);
		Assert.Same(vine, hinge.connectedBody);
		Assert.Equal(RigidbodyType2D.Dynamic, vine.bodyType);
		Step(0.4f);
		Assert.True(player.usingVines);
		Step(0.2f);
		Assert.False(player.usingVines);
		Assert.False(hinge.enabled);
		Assert.Equal(PlayerStates.Jump, player.playerStates);
		Assert.True(player.rigid.velocity.y > 5);
		Assert.Equal(1, page.teeterCount);
		player.ChangeToVines(vine);
		Assert.False(player.usingVines);
	}
}
