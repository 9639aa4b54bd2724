using UnityEngine;

/// <summary>
/// Does Unity's part: builds the play scene, then steps five seconds of frames at 60 per second,
/// with a release at the start and one tap in the middle, and prints what the player does.
/// </summary>
public static class Program
{
	public static void Main()
	{
		var scene = Scene.Build();
		var player = scene.player;
		var page = PagePlay.Instance;
		PlayerStates lastState = player.playerStates;
		for (int frame = 0; frame < 300; frame++)
		{
			if (frame == 1)
			{
				player.InputRelease();
			}
			if (frame == 150)
			{
				player.Jump();
			}
			if (frame == 160)
			{
				player.InputRelease();
			}
			Engine.Step(1f / 60);
			if (player.playerStates != lastState || frame % 60 == 59)
			{
				lastState = player.playerStates;
				Debug.Log(string.Format("t={0:0.00}s {1} x={2:0.00} y={3:0.00} progress={4:0.0}% coins={5} timer='{6}' music={7}",
					Time.time, player.playerStates, player.transform.position.x, player.transform.position.y,
					page.imgProcess.fillAmount * 100, page.txtCoin.text, page.txtTimer.text, SoundsInGame.Instance.sourceBack.clip?.name));
			}
		}
	}
}
