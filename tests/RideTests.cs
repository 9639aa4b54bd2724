/*
 * Checks each ride (rhino, flying carpet, bird, skateboard) and the magnet and shield power-ups:
 * how long they last at each upgrade level, how many hits they absorb, and which contacts end
 * them. Contacts are sent by hand with SendMessage, either OnTriggerEnter2D with a thing's
 * collider or OnCollisionEnter2D/Stay2D with a Contact built from a target and two numbers.
 */
using UnityEngine;
using Xunit;

public class RideTests : SceneTest
{
	[Fact]
	public void RhinoRidesForItsUpgradedTimeWithSpecialMusic()
	{
		// Rhino level 3 gives a 62 on the timer and a speed of 6.05; the rhino hides the body
		// collider and switches to the special music. It is still on at 62.9 s and gone by 63.1 s,
		// ending in a jump with an empty timer, and a second later the music is back to one of the
		// normal clips.
		Modules.levelRhino = 3;
		StartRun();
		player.ChangeToRhino();
		Step(1);
		Assert.True(player.Rhino.activeSelf);
		Assert.False(player.bodyCollider.gameObject.activeSelf);
		Assert.Same(SoundsInGame.Instance.backSpecialClip, SoundsInGame.Instance.sourceBack.clip);
		Assert.Equal("62", page.txtTimer.text);
		Assert.Equal(6.05f, player.rigid.velocity.x, 3);
		Step(61.9f);
		Assert.True(player.usingRhino);
		Step(0.2f);
		Assert.False(player.usingRhino);
		Assert.Equal(PlayerStates.Jump, player.playerStates);
		Assert.Equal("", page.txtTimer.text);
		Step(1);
		Assert.Contains(SoundsInGame.Instance.sourceBack.clip, SoundsInGame.Instance.backClips);
	}

	[Fact]
	public void CarpetFollowsTheDragAndEndsWithAJump()
	{
		StartRun();
		player.ChangeToFlyingCarpet();
		// Dragging to y 4 lifts the player above y 3 within half a second, with gravity off; by
		// 5.1 s the carpet is gone and the player is jumping.
		player.Draging(new Vector2(0, 4));
		Step(0.5f);
		Assert.True(player.transform.position.y > 3);
		Assert.Equal(0, player.rigid.gravityScale);
		Step(4.6f);
		Assert.False(player.usingFlyingCarpet);
		Assert.False(player.flyingCarpet.activeSelf);
		Assert.Equal(PlayerStates.Jump, player.playerStates);
	}

	[Fact]
	public void BirdFliesOverForcedGroundUntilLanding()
	{
		StartRun();
		// The bird is taken mid-jump. While it flies, Ground-Force is left out of whatIsGround and
		// the timer shows 10 at 1.2 s; by 3.2 s the bird is gone and Ground-Force is back.
		player.Jump();
		Step(0.1f);
		player.ChangeToBird();
		player.InputRelease();
		Step(1.1f);
		Assert.Equal("10", page.txtTimer.text);
		Assert.Equal(0, player.whatIsGround & LayerMask.GetMask("Ground-Force"));
		Step(2);
		Assert.False(player.Bird.activeSelf);
		Assert.NotEqual(0, player.whatIsGround & LayerMask.GetMask("Ground-Force"));
		Assert.Equal("", page.txtTimer.text);
	}

	[Theory]
	[InlineData(1, 0, 0)]
	[InlineData(2, 1, -1)]
	[InlineData(5, 2, -1)]
	public void RhinoCounterHitsByLevel(int level, float enemyHits, float obstacleHits)
	{
		// Level 1 gives no hits; level 2 gives one enemy hit and -1 for obstacles; level 5 gives
		// two enemy hits and -1 for obstacles.
		Modules.levelRhino = level;
		StartRun();
		player.ChangeToRhino();
		Assert.Equal(enemyHits, player.counterWEnemy);
		Assert.Equal(obstacleHits, player.counterWObstacle);
	}

	[Fact]
	public void BoardAndCarpetAtLevelFiveShareHalfHits()
	{
		// At level 5 the board and the carpet each set half a hit, 0.5, on their counter.
		Modules.levelSkateboard = Modules.levelCarpet = 5;
		StartRun();
		player.ChangeToSkateboard();
		Assert.Equal(0.5f, player.counterWEnemy);
		player.ChangeToFlyingCarpet();
		Assert.Equal(0.5f, player.counterWObstacle);
	}

	[Fact]
	public void MagnetPullsItemsForItsTime()
	{
		// Magnet level 2 lasts between 6.9 and 7.1 s; an item that enters its trigger is pulled to
		// within 1 unit of the player in half a second.
		Modules.levelMagnet = 2;
		StartRun();
		player.UsingMagnet();
		var item = Thing("Item", 8, 1).AddComponent<Item>();
		player.magnet.SendMessage("OnTriggerEnter2D", item.GetComponent<Collider2D>());
		Step(0.5f);
		Assert.True(item.transform.position.x - player.transform.position.x < 1);
		Step(6.4f);
		Assert.True(player.magnet.activeSelf);
		Step(0.2f);
		Assert.False(player.magnet.activeSelf);
	}

	[Fact]
	public void ShieldLastsItsUpgradedTime()
	{
		// Shield level 1 adds one to the page's count and lasts between 5.9 and 6.1 s.
		Modules.levelProtect = 1;
		StartRun();
		player.UsingProtect();
		Assert.Equal(1, page.protectCount);
		Step(5.9f);
		Assert.True(player.protect.activeSelf);
		Step(0.2f);
		Assert.False(player.protect.activeSelf);
	}

	[Fact]
	public void ShieldThrowsObstaclesButNotVines()
	{
		// The shield throws the rock, which is deactivated, and the rolling stone, but it leaves
		// the vines active.
		StartRun();
		var rock = MakeObstacle(ObstacleType.Rock);
		var vines = MakeObstacle(ObstacleType.Vines);
		var stone = MakeEnemy(EnemyType.RollingStone);
		foreach (Component thing in new Component[] { rock, vines, stone })
		{
			player.protect.SendMessage("OnTriggerEnter2D", thing.GetComponent<Collider2D>());
		}
		Assert.False(rock.gameObject.activeSelf);
		Assert.True(vines.gameObject.activeSelf);
		Assert.True(stone.wasEnable);
	}

	[Theory]
	[InlineData(2, PlayerStates.Jump)]
	[InlineData(0, PlayerStates.Run)]
	public void BoardSpendsItsHitsThenEndsWithAJumpOnlyIfItHadOne(int level, PlayerStates after)
	{
		// One rock always ends the board; the ride ends in a jump at level 2 and with the player
		// running at level 0.
		Modules.levelSkateboard = level;
		StartRun();
		player.ChangeToSkateboard();
		var rock = MakeObstacle(ObstacleType.Rock);
		player.skateboard.SendMessage("OnTriggerEnter2D", rock.GetComponent<Collider2D>());
		Assert.False(rock.gameObject.activeSelf);
		Assert.False(player.usingSkateboard);
		Assert.Equal(after, player.playerStates);
	}

	[Fact]
	public void RhinoWithNoHitsLeftEndsWithoutAJump()
	{
		// At the default level the rhino has no hits left, so the wave ends the ride at once, the
		// wave is marked thrown, and no jump follows.
		StartRun();
		player.ChangeToRhino();
		var wave = MakeEnemy(EnemyType.Wave);
		player.Rhino.SendMessage("OnTriggerEnter2D", wave.GetComponent<Collider2D>());
		Assert.False(player.usingRhino);
		Assert.True(wave.wasEnable);
		Assert.Equal(PlayerStates.Run, player.playerStates);
	}

	[Fact]
	public void BoardContactsFollowTheSurface()
	{
		// A contact on water switches the board animation to water, and one on ground switches it
		// back; a side contact with ground ends the ride.
		StartRun();
		player.ChangeToSkateboard();
		var board = player.skateboard.GetComponent<AnimationControl>().skeletonAnimation;
		player.skateboard.SendMessage("OnCollisionEnter2D", Contact(Thing("Water").transform, 0, 1));
		Assert.Equal("water", board.AnimationName);
		player.skateboard.SendMessage("OnCollisionEnter2D", Contact(scene.ground.transform, 0, 1));
		Assert.Equal("ground", board.AnimationName);
		Assert.True(player.usingSkateboard);
		player.skateboard.SendMessage("OnCollisionEnter2D", Contact(scene.ground.transform, -1, 0));
		Assert.False(player.usingSkateboard);
	}

	[Fact]
	public void BoardCollisionsThrowObstaclesAndStonesButSkipThrownEnemies()
	{
		// A thrown enemy staying in side contact leaves the board on; a rock or a rolling stone
		// hit from the side is thrown and ends the board.
		StartRun();
		player.ChangeToSkateboard();
		var thrown = MakeEnemy(EnemyType.Wave);
		thrown.PlayerThowHandle();
		player.skateboard.SendMessage("OnCollisionStay2D", Contact(thrown, -1, 0));
		Assert.True(player.usingSkateboard);
		var rock = MakeObstacle(ObstacleType.Rock);
		player.skateboard.SendMessage("OnCollisionEnter2D", Contact(rock, -1, 0));
		Assert.False(rock.gameObject.activeSelf);
		Assert.False(player.usingSkateboard);
		player.ChangeToSkateboard();
		player.skateboard.SendMessage("OnCollisionEnter2D", Contact(MakeEnemy(EnemyType.RollingStone), -1, 0));
		Assert.False(player.usingSkateboard);
	}

	[Fact]
	public void RhinoInRiverFromBelowEnds()
	{
		// A river reached by the rhino from above ends the ride without killing the player.
		StartRun();
		player.ChangeToRhino();
		var river = Thing("Water").AddComponent<Obstacle>();
		river.obstacleType = ObstacleType.River;
		player.Rhino.SendMessage("OnCollisionEnter2D", Contact(river, 0, 1));
		Assert.False(player.usingRhino);
		Assert.NotEqual(PlayerStates.Dead, player.playerStates);
	}
}
