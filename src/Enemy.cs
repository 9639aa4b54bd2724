using UnityEngine;

/// <summary>
/// An enemy of the run: the wave that chases the player, or a rolling stone.
/// </summary>
public class Enemy : MonoBehaviour
{
	public static Enemy Wave;

	public EnemyType enemyType;
	[HideInInspector]
	public bool wasEnable;

	[Tooltip("Distance behind the player for wave levels 0 to 3.")]
	public float[] waveDistances = new float[4];
	[HideInInspector]
	public int waveLevel = -1;

	void Awake()
	{
		if (enemyType == EnemyType.Wave)
		{
			Wave = this;
		}
	}

	/// <summary>
	/// Knocked away by the player's ride or shield: out of play from now on.
	/// </summary>
	public void PlayerThowHandle()
	{
		wasEnable = true;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Levels 0 to 3 bring the wave to that level's distance behind the player; -1 only resets the level.
	/// </summary>
	public void WaveTeleport(int level)
	{
		waveLevel = level;
		if (level >= 0)
		{
			transform.position = new Vector3(PlayerController.Instance.transform.position.x - waveDistances[level], transform.position.y, transform.position.z);
		}
	}
}
