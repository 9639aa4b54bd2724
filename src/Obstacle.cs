using UnityEngine;

/// <summary>
/// An obstacle of the run, by type.
/// </summary>
public class Obstacle : MonoBehaviour
{
	public ObstacleType obstacleType;

	/// <summary>
	/// Knocked away by the player's ride or shield: out of play from now on.
	/// </summary>
	public void PlayerThowHandle()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The player in the river bounces out while the water bounce allows it, else dies there.
	/// </summary>
	public void HandleRiver(Collision2D collision)
	{
		var player = PlayerController.Instance;
		if (player.CheckWaterJump())
		{
			player.Jump(player.jumpSpeed);
			player.WaitWaterJump();
		}
		else
		{
			player.Dead(ObstacleType.River.ToString());
		}
	}
}
