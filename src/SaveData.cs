/*
 * Holds one save slot's record and stores it as JSON in savedataN.sav under persistentDataPath;
 * for example, slot 1 uses savedata1.sav.
 */
using UnityEngine;
using System.IO;
/// <summary>
/// Fields are public so JsonUtility writes and reads them.
/// </summary>
[System.Serializable]
public class SaveData
{
	public string imagePath;
	public int timeElapsed;
	public string levelName;
	public int levelIndex;
	public SaveData(SaveData save)
	{
		imagePath = save.imagePath;
		timeElapsed = save.timeElapsed;
		levelName = save.levelName;
		levelIndex = save.levelIndex;
	}
	public SaveData(string path, int time, string name, int index)
	{
		imagePath = path;
		timeElapsed = time;
		levelName = name;
		levelIndex = index;
	}
}
public static class SaveSystem
{
	public static void SaveGame(SaveData save, int saveslot)
	{
		string path = Application.persistentDataPath + "/savedata" + saveslot.ToString() + ".sav";
		if (File.Exists(path))
		{
			File.Delete(path);
		}

		SaveData newSave = new SaveData(save);
		File.WriteAllText(path, JsonUtility.ToJson(newSave));
	}
	public static SaveData LoadData(int saveslot)
	{
		string path = Application.persistentDataPath + "/savedata" + saveslot.ToString() + ".sav";
		if (File.Exists(path))
		{
			string json = File.ReadAllText(path);
			// The record starts as nulls and zeros, and FromJsonOverwrite fills only the fields
			// present in the file, so any missing field keeps these values.
			SaveData save = new SaveData(null, 0, null, 0);
			try
			{
				JsonUtility.FromJsonOverwrite(json, save);
			}
			catch (System.ArgumentException)
			{
				Debug.Log("unreadable file at position" + saveslot);
				// An unreadable file and a missing file both return null, which callers must
				// check.
				return null;
			}
			return save;
		}
		else
		{
			Debug.Log("no file found at position" + saveslot);
			return null;
		}
	}
}
