/*
 * Debug helper for save data: after an initial Yielders.Get(1f) yield it can replace the unlocked
 * microgame list with a random set, and every frame keys L, S, E and A load, save, erase and add
 * 1000 coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugSaveData : MonoBehaviour
{
	public bool assignRandomGames = false;
	public int numOfUnlockedGames = 10;
	public int maxTimesUnlocked = 10;
	public MicrogameDefinitionList microgames;
	// Reference to save file.
	public GameSave save;
	private List<Microgame> unlockedGames;
	
	private List<Microgame> allMicrogames = new List<Microgame>();
	
	// Use this for initialization
	IEnumerator Start ()
	{
		yield return Yielders.Get(1f);
		if (GameSave.Instance != null)
		{
			save = GameSave.Instance;
		}
		unlockedGames = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames;
		if(assignRandomGames)
		{
			
			// An existing list of exactly the target size is kept as it is.
			if(unlockedGames.Count == numOfUnlockedGames)
			{
				yield break;
			}
			unlockedGames.Clear();
			
			
			for (int i = 0; i < microgames.Count; i++)
			{
				// Each definition is wrapped once here, so the Contains check below compares these
				// same wrapper objects and no game is added twice.
				allMicrogames.Add(new Microgame(microgames.Microgames[i]));
			}
			while(unlockedGames.Count < numOfUnlockedGames)
			{
				int randomIndex = UnityEngine.Random.Range(0, allMicrogames.Count);
				Microgame micro = allMicrogames[randomIndex];
				if(!unlockedGames.Contains( micro ))
				{
					unlockedGames.Add(micro);
					// Random.Range with ints excludes the upper bound, so the default of 10 gives
					// counts from 1 to 9.
					int timesUnlocked = UnityEngine.Random.Range(1, maxTimesUnlocked);
					unlockedGames[unlockedGames.Count - 1].NumberOfTimesUnlocked = timesUnlocked;
				}
			}
		}
	}
	
	void Update()
	{
		if (GameSave.Instance != null)
		{
			if (Input.GetKeyDown(KeyCode.L))
			{
				GameSave.Instance.Load();
			}
			if (Input.GetKeyDown(KeyCode.S))
			{
				GameSave.Instance.Save();
			}
			if (Input.GetKeyDown(KeyCode.E))
			{
				GameSave.Instance.Erase();
			}
			if (Input.GetKeyDown(KeyCode.A))
			{
				GameSave.Instance.Data.PlayerSave.Coins += 1000;
			}
		}
	}
}
