/*
 * Applies a power-up's contacts, chosen by itemType, with ground, water, obstacles, enemies and
 * pickups. Riding items throw what they hit and spend PlayerController's counterWObstacle or
 * counterWEnemy through UpdateCounterCollision: when a counter reaches 0 or less the ride is
 * cancelled with true, and a hit with the counter already empty cancels with false. Solid contacts
 * are handled again on every OnCollisionStay2D, while triggers act only on entry.
 */
using UnityEngine;

public class Sparepart : MonoBehaviour
{
	public ItemType itemType;


	private void OnCollisionEnter2D(Collision2D collision)
	{
		Obstacle obstacle = collision.collider.GetComponent<Obstacle>();
		Enemy enemy = collision.collider.GetComponent<Enemy>();
		switch (itemType)
		{
			case ItemType.Skateboard:
				// Skateboard contact counts only for ground, a rock, stone column, cliff or fire
				// obstacle, or any enemy; obstacles and ground must then be hit on the RIGHT side.
				if (collision.gameObject.tag.Equals("Ground") || (obstacle != null && (obstacle.obstacleType == ObstacleType.Rock || obstacle.obstacleType == ObstacleType.StoneColumn || obstacle.obstacleType == ObstacleType.Cliff || obstacle.obstacleType == ObstacleType.Fire)) || enemy != null)
				{
					if (GroundController.DetectSide(collision) == Direction.RIGHT || enemy != null)
					{
						// Obstacles and rolling stones draw on the obstacle counter, not the enemy counter.
						if (obstacle != null || (enemy != null && enemy.enemyType == EnemyType.RollingStone && enemy.wasEnable == false))
						{
							// Example: with counterWObstacle at 1, hitting a rock throws it and
							// updates the counter; if the counter then reads 0 or less, the
							// skateboard ends with true.
							if (PlayerController.Instance.counterWObstacle > 0)
							{
								if (obstacle != null)
								{
									obstacle.PlayerThowHandle();
								}
								if (enemy != null)
								{
									enemy.PlayerThowHandle();
								}
								PlayerController.Instance.UpdateCounterCollision("obstacle");
								if (PlayerController.Instance.counterWObstacle <= 0)
								{
									PlayerController.Instance.CancelSkateboard(true);
								}

							}
							else
							{
								// Out of hits, a WoodBox is still thrown but does not cancel the
								// skateboard; anything else cancels it.
								if (obstacle == null || obstacle.obstacleType != ObstacleType.WoodBox)
									PlayerController.Instance.CancelSkateboard(false);
								if (obstacle != null)
								{
									obstacle.PlayerThowHandle();
								}
								if (enemy != null)
								{
									enemy.PlayerThowHandle();
								}
							}
						}
						else if (enemy != null && enemy.wasEnable == false)
						{
							// Other enemies count only while wasEnable is false, and they spend
							// counterWEnemy.
							if (PlayerController.Instance.counterWEnemy > 0)
							{
								enemy.PlayerThowHandle();
								PlayerController.Instance.UpdateCounterCollision("enemy");
								if (PlayerController.Instance.counterWEnemy <= 0)
								{
									PlayerController.Instance.CancelSkateboard(true);
								}

							}
							else
							{
								PlayerController.Instance.CancelSkateboard(false);
								enemy.PlayerThowHandle();
							}
						}
						else if (enemy == null)
						{
							// Reached only by a Ground contact on the right side with no obstacle
							// component; it ends the skateboard with true.
							PlayerController.Instance.CancelSkateboard(true);
						}
					}
				}
				// The landing animations play after the rules above on every contact, whichever
				// branch ran.
				if (collision.gameObject.tag.Equals("Water"))
				{
					this.gameObject.GetComponent<AnimationControl>().Play("water", true, 1);
				}
				else if (collision.gameObject.tag.Equals("Ground"))
				{
					this.gameObject.GetComponent<AnimationControl>().Play("ground", true, 1);
				}
				break;
			case ItemType.Rhino:
				if (collision.gameObject.tag.Equals("Water"))
				{
					if (obstacle != null)
					{
						obstacle.HandleRiver(collision);
					}
					// For the rhino, touching water from below ends the ride with true.
					if (GroundController.DetectSide(collision) == Direction.DOWN)
					{
						PlayerController.Instance.CancelRhino(true);
					}
				}
				break;
		}
	}

	private void OnCollisionStay2D(Collision2D collision)
	{
		// Repeating Enter means every rule above reapplies on each physics step while contact
		// lasts, including the counter updates and animation replays.
		this.OnCollisionEnter2D(collision);
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		Obstacle obstacle = collider.GetComponent<Obstacle>();
		Enemy enemy = collider.GetComponent<Enemy>();
		switch (itemType)
		{
			case ItemType.Protect:
				// The shield throws every obstacle except collapsed bridges, vines and springs,
				// and only rolling-stone enemies, without touching any counter.
				if (obstacle != null && obstacle.obstacleType != ObstacleType.BridgeCollapsed && obstacle.obstacleType != ObstacleType.Vines && obstacle.obstacleType != ObstacleType.Springs)
				{
					obstacle.PlayerThowHandle();
				}
				if (enemy != null && enemy.enemyType == EnemyType.RollingStone)
				{
					enemy.PlayerThowHandle();
				}
				break;
			case ItemType.Magnet:
				// The magnet only sets flowPlayer on Item-tagged pickups; nothing here clears it.
				if (collider.tag.Equals("Item"))
				{
					Item item = collider.GetComponent<Item>();
					if (item != null)
					{
						item.flowPlayer = true;
					}
				}
				break;
			case ItemType.Rhino:
				// The rhino throws obstacles with the same exclusions as the shield, also free of
				// counters.
				if (obstacle != null && obstacle.obstacleType != ObstacleType.BridgeCollapsed && obstacle.obstacleType != ObstacleType.Vines && obstacle.obstacleType != ObstacleType.Springs)
				{
					obstacle.PlayerThowHandle();
				}
				// Rolling stones are thrown free; other enemies with wasEnable false spend
				// counterWEnemy.
				if (enemy != null && enemy.wasEnable == false)
				{
					if (enemy.enemyType == EnemyType.RollingStone)
					{
						enemy.PlayerThowHandle();
					}
					else
					{
						if (PlayerController.Instance.counterWEnemy > 0)
						{
							enemy.PlayerThowHandle();
							PlayerController.Instance.UpdateCounterCollision("enemy");
							if (PlayerController.Instance.counterWEnemy <= 0)
							{
								PlayerController.Instance.CancelRhino(true);
							}

						}
						else
						{
							PlayerController.Instance.CancelRhino(false);
							enemy.PlayerThowHandle();
						}
					}
				}
				break;
			case ItemType.FlyingCarpet:
				// && binds tighter than ||, so this reads as a rock, stone column, cliff or fire
				// obstacle, or any enemy at all.
				if (obstacle != null && (obstacle.obstacleType == ObstacleType.Rock || obstacle.obstacleType == ObstacleType.StoneColumn || obstacle.obstacleType == ObstacleType.Cliff || obstacle.obstacleType == ObstacleType.Fire) || enemy != null)
				{
					if (obstacle != null)
					{
						if (PlayerController.Instance.counterWObstacle > 0)
						{
							obstacle.PlayerThowHandle();
							PlayerController.Instance.UpdateCounterCollision("obstacle");
							if (PlayerController.Instance.counterWObstacle <= 0)
							{
								PlayerController.Instance.CancelFlyingCarpet(true);
							}

						}
						else
						{
							obstacle.PlayerThowHandle();
							PlayerController.Instance.CancelFlyingCarpet(false);
						}
					}
					else if (enemy != null && enemy.wasEnable == false)
					{
						if (PlayerController.Instance.counterWEnemy > 0)
						{
							enemy.PlayerThowHandle();
							PlayerController.Instance.UpdateCounterCollision("enemy");
							if (PlayerController.Instance.counterWEnemy <= 0)
							{
								PlayerController.Instance.CancelFlyingCarpet(true);
							}

						}
						else
						{
							PlayerController.Instance.CancelFlyingCarpet(false);
							enemy.PlayerThowHandle();
						}
					}
				}
				break;
			case ItemType.Skateboard:
				if (collider.tag.Equals("Ground") || (obstacle != null && (obstacle.obstacleType == ObstacleType.Rock || obstacle.obstacleType == ObstacleType.StoneColumn || obstacle.obstacleType == ObstacleType.Cliff || obstacle.obstacleType == ObstacleType.Fire)) || (enemy != null && enemy.wasEnable == false))
				{

					// A plain Ground trigger with no obstacle or enemy does nothing here, unlike
					// the collision path.
					if (obstacle != null || enemy != null)
					{
						// A River obstacle gets past the check above only on a Ground-tagged
						// collider; with no enemy it reaches the final branch and ends the
						// skateboard with true.
						if ((obstacle != null && obstacle.obstacleType != ObstacleType.River) || (enemy != null && enemy.enemyType == EnemyType.RollingStone))
						{
							if (PlayerController.Instance.counterWObstacle > 0)
							{
								if (obstacle != null)
								{
									obstacle.PlayerThowHandle();
								}
								if (enemy != null)
								{
									enemy.PlayerThowHandle();
								}
								PlayerController.Instance.UpdateCounterCollision("obstacle");
								if (PlayerController.Instance.counterWObstacle <= 0)
								{
									PlayerController.Instance.CancelSkateboard(true);
								}

							}
							else
							{
								// With the counter empty, a WoodBox is thrown without cancelling
								// the ride; other obstacles and rolling stones cancel it with
								// false.
								if (obstacle != null && obstacle.obstacleType != ObstacleType.WoodBox || (enemy != null && enemy.enemyType == EnemyType.RollingStone))
									PlayerController.Instance.CancelSkateboard(false);
								if (obstacle != null)
								{
									obstacle.PlayerThowHandle();
								}
								if (enemy != null)
								{
									enemy.PlayerThowHandle();
								}
							}
						}
						else if (enemy != null)
						{
							if (PlayerController.Instance.counterWEnemy > 0)
							{
								enemy.PlayerThowHandle();
								PlayerController.Instance.UpdateCounterCollision("enemy");
								if (PlayerController.Instance.counterWEnemy <= 0)
								{
									PlayerController.Instance.CancelSkateboard(true);
								}

							}
							else
							{
								PlayerController.Instance.CancelSkateboard(false);
								enemy.PlayerThowHandle();
							}
						}
						else
						{
							PlayerController.Instance.CancelSkateboard(true);
						}
					}
				}
				break;
		}
	}
}
