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
		Assert.Equal(5 + 4 * 0.05f, player.runSpeed, 3);
		Assert.Equal(5.2f, player.transform.position.x - x, 1);
		Assert.Equal(player.transform.position.x / 600, page.imgProcess.fillAmount, 2);
	}
}
