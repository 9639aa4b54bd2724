using UnityEngine;

/// <summary>
/// The level's ground: its length and the side of a contact.
/// </summary>
public class GroundController : MonoBehaviour
{
	public static GroundController Instance;

	public float mapLenght;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The side of this object that the first contact is on: a normal pointing up is a contact
	/// from below (DOWN), one pointing left is on the RIGHT.
	/// </summary>
	public static Direction DetectSide(Collision2D collision)
	{
		Vector2 normal = collision.contacts[0].normal;
		if (System.Math.Abs(normal.x) > System.Math.Abs(normal.y))
		{
			return normal.x < 0 ? Direction.RIGHT : Direction.LEFT;
		}
		return normal.y > 0 ? Direction.DOWN : Direction.UP;
	}
}
