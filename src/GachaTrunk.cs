/*
 * Sells a trunk for coins and rolls a weighted reward from a pool of microgames and powerups,
 * writing the result into GameSave. Start expands each pool into a list of indices repeated by
 * item weight. GetItem deducts the cost, counts the opening, picks an item, records it as a new or
 * repeated microgame or a powerup, and logs analytics events. A microgame already unlocked past
 * its level 3 threshold is swapped for a powerup draw.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaTrunk : MonoBehaviour
{
	/// <summary>
	/// Item i appears Entries times here; Entries of 3 and 1 give [0,0,0,1], so a uniform pick
	/// lands on item 0 three times in four, and an item with Entries 0 never appears.
	/// </summary>
	private List<int> weightedPoolOfIndices = new List<int>();
	private List<int> weightedPowersPoolOfIndices = new List<int>();
	public GachaPool itemPool;
	public GachaPool powerupPool;
	public GachaItem firstItem;
	/// <summary>
	/// Reward of the previous GetItem on this instance, used to avoid the same item twice in a row;
	/// it is not saved.
	/// </summary>
	private GachaItem lastGI;
	public int coinCost = 100;
	public string trunkName = "Lowrider";
	
	// Use this for initialization
	void Start ()
	{
		// Initialize weights.
		for (int i = 0; i < itemPool.Items.Count; i++)
		{
			for (int j = 0; j < itemPool.Items[i].Entries; j++)
			{
				weightedPoolOfIndices.Add(i);
			}
		}
		
		for (int i = 0; i < powerupPool.Items.Count; i++)
		{
			for (int j = 0; j < powerupPool.Items[i].Entries; j++)
			{
				weightedPowersPoolOfIndices.Add(i);
			}
		}

	}
	
	public GachaItem GetItem(GachaUI.GachaCarType carType)
	{
		if (CanBuy())
		{
			// Coins are taken before the reward is chosen; CanBuy has already checked that the
			// balance covers coinCost.
			GameSave.Instance.Data.PlayerSave.Coins -= coinCost;
			GameSave.Instance.Data.PlayerSave.CoinsSpentOnGacha += coinCost;
			if (carType == GachaUI.GachaCarType.LowRider)
			{
				GameSave.Instance.Data.PlayerSave.NumOfLowRiderTrunksOpened++;
			}
			else if (carType == GachaUI.GachaCarType.Convertible)
			{
				GameSave.Instance.Data.PlayerSave.NumOfConvertibleTrunksOpened++;
			}
			else if (carType == GachaUI.GachaCarType.SportsCar)
			{
				GameSave.Instance.Data.PlayerSave.NumOfSportsCarTrunksOpened++;
			}
			GachaItem gachaItem = null;
			// The per-trunk count is picked by trunkName rather than carType, and the 100 default
			// for an unknown name keeps the first-item branch from running.
			int numOfTrunksOpenedForType = 100;
			if ( trunkName.Equals("Lowrider") )
			{
				numOfTrunksOpenedForType = GameSave.Instance.Data.PlayerSave.NumOfLowRiderTrunksOpened;
			}
			else if ( trunkName.Equals("Convertible") )
			{
				numOfTrunksOpenedForType = GameSave.Instance.Data.PlayerSave.NumOfConvertibleTrunksOpened;
			}
			else if ( trunkName.Equals("Sports Car") )
			{
				numOfTrunksOpenedForType = GameSave.Instance.Data.PlayerSave.NumOfSportsCarTrunksOpened;
			}
			
			// The counter was just incremented, so a value of 1 means this is the first opening of
			// this trunk type.
			if (firstItem.Asset != null && numOfTrunksOpenedForType <= 1)
			{
				gachaItem = firstItem;
			}
			else 
			{
				do
				{
					// Weight chance of getting a power up versus a microgame.
					int randomIndex = weightedPoolOfIndices[UnityEngine.Random.Range(0, weightedPoolOfIndices.Count)];
					gachaItem = itemPool.Items[randomIndex];
				}
				while (gachaItem == lastGI && itemPool.Items.Count != 1);
			}
			lastGI = gachaItem;
			
			int levelOfItem = 0;
			int numOfTimesAcquired = 0;
			if (gachaItem.Asset.Type == GachaAsset.GachaAssetType.Microgame)
			{
				MicrogameDefinition microgameDefinition = gachaItem.Asset as MicrogameDefinition;
				if(microgameDefinition != null)
				{
					int indexOfMatch = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames.FindIndex( x => x.ScenePath == microgameDefinition.ScenePath);
					if(indexOfMatch >= 0)
					{
						GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames[indexOfMatch].NumberOfTimesUnlocked++;
						Debug.Log ("You Got: "+microgameDefinition.ScenePath);
						// Past the level 3 threshold the microgame is replaced with a weighted
						// powerup draw; because the powerup block below is a separate if, that
						// powerup is then granted too, with level left at 0.
						if(GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames[indexOfMatch].NumberOfTimesUnlocked>GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames[indexOfMatch].Level3Threshold)
						{
							int powerItemrandomIndex = weightedPowersPoolOfIndices[UnityEngine.Random.Range(0, weightedPowersPoolOfIndices.Count)];
							gachaItem = powerupPool.Items[powerItemrandomIndex];
						}
						else
						{
							levelOfItem = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames[indexOfMatch].Level;
							numOfTimesAcquired = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames[indexOfMatch].NumberOfTimesUnlocked;
						}
					}
					else
					{
						// A new entry starts at one acquisition, so level 1 and count 1 are
						// reported for it.
						Microgame microGameToAdd = new Microgame ( microgameDefinition );
						microGameToAdd.NumberOfTimesUnlocked ++;
						GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames.Add(microGameToAdd);
						levelOfItem = 1;
						numOfTimesAcquired = 1;
						Debug.Log ("NEW You Got: "+microgameDefinition.ScenePath);
					}
				}
			}
			// Increments the stock of the matching powerup and reports its lifetime counter as the
			// acquisition count; a type not listed here adds nothing.
			if(gachaItem.Asset.Type == GachaAsset.GachaAssetType.Powerup)
			{
				PowerupDefinition powerupDefinition = gachaItem.Asset as PowerupDefinition;
				if(powerupDefinition != null)
				{
					if(powerupDefinition.powerType == PowerupDefinition.PowerupType.ChallengeSetRefresh)
					{
						GameSave.Instance.Data.PlayerSave.ChallengeRefreshers ++;
						numOfTimesAcquired = GameSave.Instance.Data.PlayerSave.LifetimeChallengeRefreshers;
					}
					else if(powerupDefinition.powerType == PowerupDefinition.PowerupType.CoinDoubler)
					{
						GameSave.Instance.Data.PlayerSave.CoinDoublers ++;
						numOfTimesAcquired = GameSave.Instance.Data.PlayerSave.LifetimeCoinDoublers;
					}
					else if(powerupDefinition.powerType == PowerupDefinition.PowerupType.ExtraLife)
					{
						GameSave.Instance.Data.PlayerSave.ExtraLives ++;
						numOfTimesAcquired = GameSave.Instance.Data.PlayerSave.LifetimeExtraLives;
					}
					else if(powerupDefinition.powerType == PowerupDefinition.PowerupType.GameTrimmer)
					{
						GameSave.Instance.Data.PlayerSave.GameTrimmers ++;
						numOfTimesAcquired = GameSave.Instance.Data.PlayerSave.LifetimeGameTrimmers;
					}
					else if(powerupDefinition.powerType == PowerupDefinition.PowerupType.SpeedDown)
					{
						GameSave.Instance.Data.PlayerSave.SpeedDowns ++;
						numOfTimesAcquired = GameSave.Instance.Data.PlayerSave.LifetimeSpeedDowns;
					}
				}
			}
			
			if (AmplitudeWrapper.Instance != null)
			{		
				Dictionary<string, object> eventProperties = new Dictionary<string, object> ();
				eventProperties.Add("Bundle Name", trunkName);
				eventProperties.Add("Cost", coinCost);
				eventProperties.Add("Reward Type", gachaItem.Asset.Type.ToString());
				eventProperties.Add("Reward Name", gachaItem.Asset.UnlocalizedName);
				eventProperties.Add("Rarity", gachaItem.Asset.RarityLabel.ToString());
				eventProperties.Add("Level", levelOfItem);
				eventProperties.Add("Num Acquired", numOfTimesAcquired);

				// The first-open event reuses the same dictionary, so the Gacha Opened event
				// logged next also carries these two extra keys.
				if(GameSave.Instance.Data.PlayerSave.NumOfTrunksOpened <= 1)
				{
					eventProperties.Add("Challenge Sets Won", GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsComplete);
					int lastIndex = GameSave.Instance.Data.PlayerSave.TutorialsPerformed[GameSave.Instance.Data.PlayerSave.TutorialsPerformed.Count-1];
					// Tutorial indices become one-based labels, so a last index of 2 gives T3.
					string tutorialCompleted = "T"+(lastIndex+1);
					eventProperties.Add("Last Tutorial Completed", tutorialCompleted);
					AmplitudeWrapper.Instance.LogEvent("First Gacha Opened", eventProperties);
				}
				AmplitudeWrapper.Instance.LogEvent("Gacha Opened", eventProperties);
			}
			
			return gachaItem;
		}
		return null;
	}
	
	/// <summary>
	/// True only when a save exists and its coins cover coinCost; otherwise logs the reason.
	/// </summary>
	private bool CanBuy()
	{
		if (GameSave.Instance != null)
		{
			if (GameSave.Instance.Data.PlayerSave.Coins >= coinCost)
			{
				return true;
			}
			else
			{
				Debug.Log("You don't have enough coins to open this trunk.");
			}
		}
		else
		{
			Debug.Log("No Game Save Instance to check amount of coins.");
		}
		return false;
	}
}
