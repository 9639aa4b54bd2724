using UnityEngine;

/// <summary>
/// Puts back the one-way platform's mask after the player has dropped through it.
/// </summary>
public class EffectorPassThrough : MonoBehaviour
{
	[HideInInspector]
	public bool resetMask;
	[HideInInspector]
	public bool wasEnable;

	private PlatformEffector2D effector;
	private int mask;

	void Awake()
	{
		effector = GetComponent<PlatformEffector2D>();
		mask = effector.colliderMask;
	}

	void Update()
	{
		if (wasEnable && resetMask)
		{
			effector.colliderMask = mask;
			wasEnable = false;
		}
	}
}
