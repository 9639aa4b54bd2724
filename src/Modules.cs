using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One upgrade level of an item: how many seconds its effect lasts.
/// </summary>
public class ItemLevel
{
	public float effectItem;
}

/// <summary>
/// Game state shared by every scene: settings, perks, upgrade levels and the coin total.
/// </summary>
public static class Modules
{
	public static int levelRun = 1;
	public static bool runEndless;
	public static float musicSetting = 1;
	public static float soundSetting = 1;
	public static int totalCoin;
	public static int coinRewardVideo = 200;
	public static bool firstTutorial;
	public static bool pauseTimeSave;
	public static type_RewardAds typeRewardVideo;

	// Bought with real money; nothing in the game sets it.
	public static bool removeAds;

	//perks
	public static bool luckyCharm;
	public static bool waterBounce;
	public static bool airBounce;
	public static bool goldenBanana;

	//upgrade levels, 0 to 5
	public static int levelMagnet;
	public static int levelProtect;
	public static int level2XBanana;
	public static int levelRhino;
	public static int levelCarpet;
	public static int levelSkateboard;

	// Level 0 is PlayerController's default time for the item; each level adds one second.
	public static List<ItemLevel> listLevelMagnet = UpgradeTable(5);
	public static List<ItemLevel> listLevelProtect = UpgradeTable(5);
	public static List<ItemLevel> listLevel2XBanana = UpgradeTable(10);
	public static List<ItemLevel> listLevelRhino = UpgradeTable(60);
	public static List<ItemLevel> listLevelCarpet = UpgradeTable(5);
	public static List<ItemLevel> listLevelSkateboard = UpgradeTable(60);

	static List<ItemLevel> UpgradeTable(float firstTime)
	{
		var levels = new List<ItemLevel>();
		for (int i = 0; i <= 5; i++)
		{
			levels.Add(new ItemLevel { effectItem = firstTime + i });
		}
		return levels;
	}

	public static bool HaveInternet()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
