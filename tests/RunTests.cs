/*
 * Drives the player through runs in a freshly built scene, stepping time at 60 frames a second and
 * checking speed, progress, carried metres, jumps, gliding and dropping through a platform.
 */
using UnityEngine;
using Xunit;

public class RunTests : SceneTest
{
	[Fact]
	public void RunMovesAtLevelSpeedAndShowsProgress()
	{
		Modules.levelRun = 4;
		StartRun();
		float x = player.transform.position.x;
		Step(1);
		Assert.Equal(PlayerStates.Run, player.playerStates);
		// Level 4 gives 5 + 4 × 0.05 = 5.2 units a second, which one second of steps must also
		// cover; the progress fill is the x position over 600.
		Assert.Equal(5 + 4 * 0.05f, player.runSpeed, 3);
		Assert.Equal(5.2f, player.transform.position.x - x, 1);
		Assert.Equal(player.transform.position.x / 600, page.imgProcess.fillAmount, 2);
	}

	[Fact]
	public void EndlessRunCountsCarriedMetresForSpeedAndRide()
	{
		Modules.runEndless = true;
		// 1200 metres are carried into the run; starting resets the stored value to "0", while the
		// speed of 8 and the metre display still start from them.
		SaveLoadData.SaveData("EndlessMetter", "1200", true);
		StartRun();
		Assert.Equal("0", SaveLoadData.LoadData("EndlessMetter", true));
		Assert.Equal(8, player.runSpeed);
		Assert.StartsWith("120", page.txtMetter.text);
		player.ChangeToSkateboard();
		Step(1);
		Assert.True(int.Parse(SaveLoadData.LoadData("RunSkateboard", false)) >= 6);
		Assert.Equal("", SaveLoadData.LoadData("RunRhino", false));
	}

	[Fact]
	public void CutRateSlowsForItsTime()
	{
		StartRun();
		player.CutRate(-3, 0.5f);
		Step(0.1f);
		// The uncut speed here is 5.05, so the -3 cut gives 2.05 until its 0.5 seconds run out.
		Assert.Equal(2.05f, player.rigid.velocity.x, 2);
		Step(0.5f);
		Assert.Equal(5.05f, player.rigid.velocity.x, 2);
	}

	[Fact]
	public void JumpLandsBackToRun()
	{
		StartRun();
		player.Jump();
		Step(0.2f);
		player.InputRelease();
		Assert.Equal(PlayerStates.Jump, player.playerStates);
		Assert.True(player.transform.position.y > 1);
		Step(1.5f);
		Assert.Equal(PlayerStates.Run, player.playerStates);
		Assert.Equal(0, player.transform.position.y, 2);
	}

	[Fact]
	public void SecondJumpNeedsAppleOrAirBounce()
	{
		StartRun();
		Assert.True(Jumped());
		Step(0.3f);
		Assert.False(Jumped());
		player.ChangeToApple();
		Assert.True(Jumped());
		Assert.False(Jumped());
	}

	/// <summary>
	/// True when the upward speed one frame after Jump exceeds the speed before it, so a refused
	/// jump reads as false.
	/// </summary>
	bool Jumped()
	{
		float speed = player.rigid.velocity.y;
		player.Jump();
		Step(1f / 60);
		return player.rigid.velocity.y > speed;
	}

	[Fact]
	public void ParachuteGlidesUntilReleased()
	{
		StartRun();
		player.Jump();
		Step(0.6f);
		player.Parachute();
		Assert.Equal(PlayerStates.Parachute, player.playerStates);
		float y = player.transform.position.y;
		Step(0.5f);
		Assert.True(y - player.transform.position.y < 0.3f);
		Assert.True(player.parachute.activeSelf);
		player.InputRelease();
		Step(1.5f);
		Assert.Equal(PlayerStates.Run, player.playerStates);
	}

	[Fact]
	public void DropFallsThroughPlatformAndRolls()
	{
		// Placed above the platform; the down drag takes the Player layer out of its effector
		// mask, and once the drop and roll end the mask is -1 again.
		player.transform.position = new Vector3(22, 3, 0);
		StartRun();
		var effector = scene.platform.GetComponent<PlatformEffector2D>();
		player.InputDrag(Direction.DOWN);
		Assert.Equal(0, effector.colliderMask & LayerMask.GetMask("Player"));
		Step(0.1f);
		Assert.True(player.isRolling);
		Step(0.6f);
		Assert.Equal(0, player.transform.position.y, 2);
		Step(0.5f);
		Assert.Equal(-1, effector.colliderMask);
		Assert.Equal(PlayerStates.Run, player.playerStates);
	}
}
