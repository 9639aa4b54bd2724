/// <summary>
/// Task progress: each check adds its value to the task's saved count.
/// </summary>
public static class Achievements
{
	/// <summary>
	/// Each check adds to the count saved under its own task key; a call with no argument adds 1.
	/// </summary>
	public static void CheckTaskRunMarathon(int value = 1) { AddProgress("RunMarathon", value); }
	public static void CheckTaskRunFlying(int value = 1) { AddProgress("RunFlying", value); }
	public static void CheckTaskRunRhino(int value = 1) { AddProgress("RunRhino", value); }
	public static void CheckTaskRunSkateboard(int value = 1) { AddProgress("RunSkateboard", value); }
	public static void CheckTaskCollectStupidBird(int value = 1) { AddProgress("CollectStupidBird", value); }
	public static void CheckTaskCollectFlying(int value = 1) { AddProgress("CollectFlying", value); }
	public static void CheckTaskCollectRhino(int value = 1) { AddProgress("CollectRhino", value); }
	public static void CheckTaskCollectSkateboard(int value = 1) { AddProgress("CollectSkateboard", value); }
	public static void CheckTaskCollectMagnet(int value = 1) { AddProgress("CollectMagnet", value); }
	public static void CheckTaskCollectProtect(int value = 1) { AddProgress("CollectProtect", value); }
	public static void CheckTaskCollect2XBanana(int value = 1) { AddProgress("Collect2XBanana", value); }

	/// <summary>
	/// Reads the count from PlayerPrefs, adds the value and writes it back: a saved 4 with value 2
	/// becomes 6.
	/// </summary>
	static void AddProgress(string task, int value)
	{
		int progress;
		// A missing key loads an empty string, which, like any non-number, fails to parse and
		// leaves progress at 0, so the first check saves 1.
		int.TryParse(SaveLoadData.LoadData(task, false), out progress);
		SaveLoadData.SaveData(task, (progress + value).ToString(), false);
	}
}
