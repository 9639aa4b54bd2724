using UnityEngine;

/// <summary>
/// State of the current play scene: the surf tutorial hint and how the game finished.
/// </summary>
public class DataManager : MonoBehaviour
{
	public static DataManager Instance;

	// True while the surf hint may be shown; false while it is on screen.
	public bool OnShowTutorial = true;
	public int numberTutorial;
	public GAME_FINISH game_Finish;

	void Awake()
	{
		Instance = this;
	}
}
