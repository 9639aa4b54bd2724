using System.IO;
using UnityEngine;

/// <summary>
/// Keeps a value under its key, in a file of that name or in PlayerPrefs; a missing key loads "".
/// </summary>
public static class SaveLoadData
{
	public static void SaveData(string key, string value, bool toFile)
	{
		if (toFile)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(Path.Combine(Application.persistentDataPath, key), value);
		}
		else
		{
			PlayerPrefs.SetString(key, value);
		}
	}

	public static string LoadData(string key, bool fromFile)
	{
		if (fromFile)
		{
			string path = Path.Combine(Application.persistentDataPath, key);
			return File.Exists(path) ? File.ReadAllText(path) : "";
		}
		return PlayerPrefs.GetString(key, "");
	}
}

/// <summary>
/// Saves the values of Modules that outlive a run.
/// </summary>
public static class SaveLoad
{
	public static void SaveTotalCoin()
	{
		SaveLoadData.SaveData("TotalCoin", Modules.totalCoin.ToString(), false);
	}

	public static void SaveFirstTutorial()
	{
		SaveLoadData.SaveData("FirstTutorial", Modules.firstTutorial.ToString(), false);
	}
}
