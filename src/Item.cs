using UnityEngine;

/// <summary>
/// A pickup; once the magnet catches it, it flies to the player.
/// </summary>
public class Item : MonoBehaviour
{
	[HideInInspector]
	public bool flowPlayer;
	public float flowSpeed = 10f;

	void Update()
	{
		if (flowPlayer)
		{
			var target = PlayerController.Instance.transform.position;
			transform.position = transform.position + (target - transform.position) * System.Math.Min(1f, flowSpeed * Time.deltaTime);
		}
	}
}
