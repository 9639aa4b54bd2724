/*
 * Keeps the play page's texts, fill images and boxes, which gameplay updates through its methods;
 * Awake publishes the instance. Update only redraws the item countdown from the end time that
 * UpdateTimer stores. The other methods set one view, add to a run tally or show a box. UpdateCoin
 * also changes and saves the shared coin total.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game page: timers, metres, progress, coins, the run's tallies and the end boxes.
/// </summary>
public class PagePlay : MonoBehaviour
{
	public static PagePlay Instance;

	public GameObject tutorial;
	public GameObject boxSaveMe;
	public GameObject PopupSpin;
	public GameObject boxComplete;
	public GameObject boxCongrateLevel72;

	public Text txtTimer;
	public Text txtMetter;
	public Text txtCoin;
	public Text txtTimePlay;
	public Image imgProcess;
	public Image imgSuft;

	//tallies of this run
	[HideInInspector]
	public int surfingCount, teeterCount, magnetCount, protectCount, bananaCount;

	private float timerEnd;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		// The item timer counts down in whole seconds.
		if (timerEnd > 0)
		{
			// With timerEnd 10 and Time.time 7.3 this shows 3; past the end it stays at 0 until
			// UpdateTimer(0) clears it.
			txtTimer.text = System.Math.Ceiling(System.Math.Max(0, timerEnd - Time.time)).ToString();
		}
	}

	/// <summary>
	/// Shows the seconds left of the item in use; 0 clears the timer.
	/// </summary>
	public void UpdateTimer(float time, ItemType type = ItemType.None)
	{
		timerEnd = time > 0 ? Time.time + time : 0;
		txtTimer.text = time > 0 ? System.Math.Ceiling(time).ToString() : "";
	}

	public void UpdateMetter(int metter)
	{
		txtMetter.text = metter + "m";
	}

	public void UpdateProcess(float percent)
	{
		// Takes a percent from 0 to 100; 50 fills half.
		imgProcess.fillAmount = percent / 100;
	}

	public void UpdateSuft(float process)
	{
		imgSuft.fillAmount = process;
	}

	public void UpdateCoin(int coin)
	{
		// coin is an amount to add, and the total is saved on each call.
		Modules.totalCoin += coin;
		SaveLoad.SaveTotalCoin();
		txtCoin.text = Modules.totalCoin.ToString();
	}

	public void UpdateTimePlay(float time)
	{
		// Drops the fraction and shows minutes within the hour: 125.7 s gives 02:05, and 3700 s
		// gives 01:40.
		txtTimePlay.text = System.TimeSpan.FromSeconds((int)time).ToString(@"mm\:ss");
	}

	public void CheckSurfing()
	{
		surfingCount++;
	}

	public void CheckTeeter()
	{
		teeterCount++;
	}

	public void CheckGetMagnet()
	{
		magnetCount++;
	}

	public void CheckGetProtect()
	{
		protectCount++;
	}

	public void CheckCollectBanana(int number)
	{
		bananaCount += number;
	}

	public void ShowSaveLevel()
	{
		boxSaveMe.SetActive(true);
	}

	public void RebornPlayer()
	{
		PlayerController.Instance.UsingRevival();
	}

	public void ShowPopupLuckySpin()
	{
		PopupSpin.SetActive(true);
		SoundsInGame.Instance.SoundChangeSpinShow();
	}

	public void ShowCompleteLevel()
	{
		boxComplete.SetActive(true);
	}

	public void ShowCongrateLevel72()
	{
		boxCongrateLevel72.SetActive(true);
	}
}
