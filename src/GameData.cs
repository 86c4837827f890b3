/*
 * Root of the saved state, holding one section per game area; GameSave keeps one instance and
 * serializes it whole.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
	public PlayerData PlayerSave;
	public MicrogameData MicrogameSave;
	public ChallengeSetData ChallengeSetSave;
	public MegaChallengeSetData MegaChallengeSetSave;
	public EndlessChallengeData EndlessChallengeSave;
	public PassengerData PassengerSave;
	public StoreData StoreSave;
	public AchievementData AchievementSave;
	/// <summary>
	/// The constructor sets this to "1.0.0"; SaveDataVersionManager compares it with the running
	/// application version.
	/// </summary>
	public string Version = string.Empty;

	public GameData()
	{
		PlayerSave = new PlayerData();
		MicrogameSave = new MicrogameData();
		ChallengeSetSave = new ChallengeSetData();
		MegaChallengeSetSave = new MegaChallengeSetData();
		EndlessChallengeSave = new EndlessChallengeData();
		PassengerSave = new PassengerData();
		StoreSave = new StoreData();
		AchievementSave = new AchievementData();
		Version = "1.0.0";
	}
}
