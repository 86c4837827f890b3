/*
 * Shows how many microgames from one trunk's item pool the save has unlocked, out of the number of
 * microgames in that pool. Init counts both once in Start. After each return from a reveal,
 * UpdateText checks only the newest entry in the unlocked list and raises the count if that entry
 * is new and comes from this pool. An entry matches when its ScenePath equals the asset's object
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class GachaTrunkUnlockedCount : MonoBehaviour {

	public GachaTrunk trunk;
	public TextMeshProUGUI text;

	private GachaUI gachaUI;


	private List<GachaItem> gachaItems;
	private List<Microgame> unlockedGames;

	private Microgame lastUnlockedGame;

	private int gamesUnlocked =0;
	private int maxGames =0;


	private void Start() {
		Init();
	}

	private void OnEnable() {
		if(gachaUI == null) {
			gachaUI = FindObjectOfType<GachaUI>();
		}
		if(gachaUI != null) {
			gachaUI.OnReturnFromReveal += UpdateText;
		}
	}

	private void OnDisable() {
		if(gachaUI != null) {
			gachaUI.OnReturnFromReveal -= UpdateText;
		}
	}


	private void Init() {

		if(GameSave.Instance != null) {

			unlockedGames = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames;
			gachaItems = trunk.itemPool.Items;

			for (int x = 0; x < gachaItems.Count; x++)
			{
				if(gachaItems[x].Asset.Type == GachaAsset.GachaAssetType.Microgame)
				{
					maxGames++;
				}
			}

			// The break means each unlocked game adds at most 1, even if the pool lists it twice.
			if(unlockedGames.Count > 0)
			{
				for (int j = 0; j < unlockedGames.Count; j++)
				{
					for (int k = 0; k < gachaItems.Count; k++)
					{
						if(gachaItems[k].Asset.Type == GachaAsset.GachaAssetType.Microgame && 
							unlockedGames[j].ScenePath.Equals(gachaItems[k].Asset.name))
						{
							gamesUnlocked++;
							break;
						}
					}
				}

				// Kept as a reference, so UpdateText can tell whether a different entry has become
				// last since then.
				lastUnlockedGame = unlockedGames[unlockedGames.Count - 1];
			}

			text.text = "- Games Unlocked: <color=#F8D836FF>" + gamesUnlocked + "</color> / " + maxGames + " -";
		}
	}

	private void UpdateText()
	{
		// Returns early when the list is empty or its last entry is the same object as last time.
		// UpdateText relies on Init having run with a GameSave present.
		if(unlockedGames.Count == 0)
		{
			return;
		} 
		else if(unlockedGames[unlockedGames.Count - 1] == lastUnlockedGame) {
			return;
		}

		for (int k = 0; k < gachaItems.Count; k++)
		{
			if(gachaItems[k].Asset.Type == GachaAsset.GachaAssetType.Microgame && 
				unlockedGames[unlockedGames.Count - 1].ScenePath.Equals(gachaItems[k].Asset.name))
			{
				gamesUnlocked++;
				text.text = "- Games Unlocked: <color=#F8D836FF>" + gamesUnlocked + "</color> / " + maxGames + " -";
				break;
			}
		}

		// Recorded even when the entry is not in this pool, so it is not checked again.
		lastUnlockedGame = unlockedGames[unlockedGames.Count - 1];

	}

}
