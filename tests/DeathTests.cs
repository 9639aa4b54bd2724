/*
 * Kills or protects the player through trigger messages, direct Dead calls and river handling,
 * then checks the state, the skeleton animation and the pages shown afterwards. Touch sends
 * OnTriggerEnter2D to the player with the collider of a thing made for a tag, because contact
 * messages are sent by hand here.
 */
using UnityEngine;
using Xunit;

public class DeathTests : SceneTest
{
	void Touch(string tag)
	{
		player.gameObject.SendMessage("OnTriggerEnter2D", Thing(tag).GetComponent<Collider2D>());
	}

	[Fact]
	public void DeathPlaysThenShowsSaveMeWithPlayTime()
	{
		StartRun();
		// Two seconds of play plus the 1.1 s wait show as a play time of 00:03; the save-me box
		// appears only once the death has played for more than a second.
		Step(2);
		Touch("Dead");
		Assert.Equal(PlayerStates.Dead, player.playerStates);
		Assert.False(page.boxSaveMe.activeSelf);
		Step(1.1f);
		Assert.True(page.boxSaveMe.activeSelf);
		Assert.Equal("00:03", page.txtTimePlay.text);
		Assert.Equal(0, player.rigid.velocity.x);
		// A further Dead call with the Fire obstacle name, made while already dead, still switches
		// the animation to die1.
		player.Dead(ObstacleType.Fire.ToString());
		Assert.Equal("die1", player.animator.skeletonAnimation.AnimationName);
	}

	[Fact]
	public void LuckyChargeIsSpentInsteadOfDying()
	{
		// The lucky charm turns the first death into a shield: the state stays Surf and the
		// shield's first child stays hidden. While the shield lasts, staying in a Dead trigger
		// changes nothing; after 2.6 s a plain Dead call kills.
		Modules.luckyCharm = true;
		StartRun();
		player.Dead(EnemyType.Wave.ToString());
		Assert.Equal(PlayerStates.Surf, player.playerStates);
		Assert.True(player.usingProtect);
		Assert.False(player.protect.transform.GetChild(0).gameObject.activeSelf);
		player.gameObject.SendMessage("OnTriggerStay2D", Thing("Dead").GetComponent<Collider2D>());
		Assert.Equal(PlayerStates.Surf, player.playerStates);
		Step(2.6f);
		player.Dead();
		Assert.Equal(PlayerStates.Dead, player.playerStates);
	}

	[Fact]
	public void RhinoTakesTheHit()
	{
		StartRun();
		// Touching a Dead thing while riding the rhino ends the ride and leaves the player
		// running.
		player.ChangeToRhino();
		Touch("Dead");
		Assert.False(player.usingRhino);
		Assert.Equal(PlayerStates.Run, player.playerStates);
	}

	[Fact]
	public void RiverKillsBehindTheScenery()
	{
		StartRun();
		// A null argument to HandleRiver is enough to kill the player, and the skeleton's
		// sortingOrder is set to -7.
		MakeObstacle(ObstacleType.River).HandleRiver(null);
		Assert.Equal(PlayerStates.Dead, player.playerStates);
		Assert.Equal(-7, player.animator.skeletonAnimation.GetComponent<MeshRenderer>().sortingOrder);
	}

	[Fact]
	public void WaterBounceIsUsedOnce()
	{
		// With waterBounce, the first river contact makes a jump instead; CheckWaterJump is true
		// 0.5 s in and false by 1.1 s, and the next river contact kills.
		Modules.waterBounce = true;
		StartRun();
		var river = MakeObstacle(ObstacleType.River);
		river.HandleRiver(null);
		Assert.Equal(PlayerStates.Jump, player.playerStates);
		Step(0.5f);
		Assert.True(player.CheckWaterJump());
		Step(0.6f);
		Assert.False(player.CheckWaterJump());
		river.HandleRiver(null);
		Assert.Equal(PlayerStates.Dead, player.playerStates);
	}

	[Fact]
	public void EndGameRunsOffThenShowsTheResult()
	{
		StartRun();
		// After EndGame the player keeps running at 5.05, and Victory is set between 1 s and 4.1 s
		// later. Exactly one of the spin popup and the complete box shows, and the back music is
		// at 0.3 only when the spin popup shows.
		Touch("EndGame");
		Step(1);
		Assert.Equal(5.05f, player.rigid.velocity.x, 3);
		Assert.Equal(GAME_FINISH.None, DataManager.Instance.game_Finish);
		Step(3.1f);
		Assert.Equal(GAME_FINISH.Victory, DataManager.Instance.game_Finish);
		Assert.NotEqual(page.PopupSpin.activeSelf, page.boxComplete.activeSelf);
		Assert.Equal(page.PopupSpin.activeSelf ? 0.3f : 1, SoundsInGame.Instance.sourceBack.volume);
		Assert.Equal(0, player.rigid.velocity.x);
		Assert.False(page.boxCongrateLevel72.activeSelf);
	}

	[Fact]
	public void LevelSeventyTwoEndsWithCongratulations()
	{
		// Level 72 shows the congratulation box as well, once the run-off has finished.
		Modules.levelRun = 72;
		StartRun();
		Touch("EndGame");
		Step(4.1f);
		Assert.True(page.boxCongrateLevel72.activeSelf);
	}
}
