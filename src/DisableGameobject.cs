/*
 * Deactivates the object assigned in disableGameObject when DisableGameObjectAction runs.
 */
using UnityEngine;

public class DisableGameobject : MonoBehaviour {
    public GameObject disableGameObject;

	public void DisableGameObjectAction()
	{
		disableGameObject.SetActive(false);
	}

}
