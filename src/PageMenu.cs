using UnityEngine;

/// <summary>
/// The menu page and its lucky spin popup.
/// </summary>
public class PageMenu : MonoBehaviour
{
	public static PageMenu Instance;

	public GameObject Popup_LuckySpin;

	void Awake()
	{
		Instance = this;
	}
}
