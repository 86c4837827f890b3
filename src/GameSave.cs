/*
 * Process-wide holder of the GameData instance, which is read from and written to one file through
 * SimpleSave.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public sealed class GameSave {
	private static readonly GameSave instance = new GameSave();
	private GameData _data;

	/// <summary>
	/// One file name shared by Save, Load and Erase.
	/// </summary>
	private const string FileName = "SaveData.dat";

	static GameSave()
	{
		// The static constructor gives the instance fresh defaults before any Load.
		instance.Data = new GameData();
	}

	private GameSave () {}

	public static GameSave Instance
	{
		get { return instance; }
	}

	public GameData Data
	{
		get 
		{
			// These two sections are recreated on read if a loaded file lacks them, so callers can
			// use them without null checks.
			if (_data.AchievementSave == null) {
				_data.AchievementSave = new AchievementData ();
			}
			if (_data.EndlessChallengeSave == null) {
				_data.EndlessChallengeSave = new EndlessChallengeData ();
			}
			return _data;
		}
		set { _data = value; }
	}

	public void Save () {
		SimpleSave.Save(Data, FileName);
	}

	public void Load () {
		Data = SimpleSave.Load(Data, FileName);
	}

	public void Erase () {
		SimpleSave.Erase(FileName);
	}
}
