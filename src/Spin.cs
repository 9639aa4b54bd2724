using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lucky spin popup; its spin button is shown once a rewarded video has paid for a spin.
/// </summary>
public class Spin : MonoBehaviour
{
	public Button btnSpin;

	public void SetButtonAdsReward()
	{
		btnSpin.gameObject.SetActive(true);
	}
}
