/*
 * Deactivates this component's own GameObject when DiasableMeNow runs.
 */
using UnityEngine;

public class DisableMe : MonoBehaviour {

	public void DiasableMeNow () 
	{
		gameObject.SetActive(false);
	}
}
