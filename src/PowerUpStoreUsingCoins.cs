/*
 * Spends saved coins on power-up packs. Each PowerUp value maps to a fixed coin price and pack
 * size: the price is moved from Coins into CoinsSpentOnPowerups, the units are added to the
 * matching item count, the pack is tallied in StoreSave, and everything is persisted with
 * GameSave.Save. After saving, the matching success event fires and an analytics event is logged
 * through AmplitudeWrapper. Instance holds the first awakened copy, and any later copy destroys
 * its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PowerUpStoreUsingCoins : MonoBehaviour {

	/// <summary>
	/// Set in Awake; a duplicate store destroys its whole GameObject, not just this component, so
	/// other components on that object go with it.
	/// </summary>
	public  static PowerUpStoreUsingCoins Instance;
	public delegate void VoidDelegate();

	public event VoidDelegate OnGameTrimmerPurchaseSuccess;
	public event VoidDelegate OnExtraLifePurchaseSuccess;
	public event VoidDelegate OnSpeedDownPurchaseSuccess;
	
	void Awake () 
	{

		if (Instance == null) 
		{ 
		Instance = this;             
		}
		
		else if (Instance != this)
		{         
		Destroy(gameObject);  
		}
		
	}
	

	void Start () {

	}
	
	/// <summary>
	/// Prices for packs of 2, 5 and 9 units are 300/600/900 for trimmers, 200/400/600 for extra
	/// lives and 150/300/450 for speed downs. With GameSave.Instance missing, nothing changes and
	/// no event fires, and any value not listed here matches no branch.
	/// </summary>
	public void useCoinsBuyPowerUps (PowerUp powerUp )
	{
		if (GameSave.Instance == null)
		{return;}
		if (powerUp == PowerUp.game_trimmer_2) 
			{

				// For example, with 1000 coins, game_trimmer_2 leaves 700 coins, adds 300 to the
				// spent total and adds 2 trimmers.
				GameSave.Instance.Data.PlayerSave.Coins -=300;			
				GameSave.Instance.Data.PlayerSave.CoinsSpentOnPowerups +=300;

				GameSave.Instance.Data.PlayerSave.GameTrimmers+=2;
				GameSave.Instance.Data.StoreSave.GameTrimmer2Bought+=1;
				// Saving comes before the event, so listeners that read the save already see the
				// new counts.
				GameSave.Instance.Save();

			if(OnGameTrimmerPurchaseSuccess != null)
			{
					OnGameTrimmerPurchaseSuccess();
			}
					// Analytics is logged last, after the save and the event, using the pack's
					// display name, coin price and quantity.
					AMPLogEvent ("Game Trimmer",300,2);
			}
		
			else if (powerUp == PowerUp.game_trimmer_5) 
			{

					GameSave.Instance.Data.PlayerSave.Coins -=600;			
					GameSave.Instance.Data.PlayerSave.CoinsSpentOnPowerups +=600;

					GameSave.Instance.Data.PlayerSave.GameTrimmers+=5;			
					GameSave.Instance.Data.StoreSave.GameTrimmer5Bought+=1;		
					GameSave.Instance.Save();

			if(OnGameTrimmerPurchaseSuccess != null)
			{
					OnGameTrimmerPurchaseSuccess();
			}
					AMPLogEvent ("Game Trimmer",600,5);
			}

			else if (powerUp == PowerUp.game_trimmer_9) 
			{

					GameSave.Instance.Data.PlayerSave.Coins -=900;			
					GameSave.Instance.Data.PlayerSave.CoinsSpentOnPowerups +=900;

					GameSave.Instance.Data.PlayerSave.GameTrimmers+=9;			
					GameSave.Instance.Data.StoreSave.GameTrimmer9Bought+=1;
					GameSave.Instance.Save();

			if(OnGameTrimmerPurchaseSuccess != null)
			{
					OnGameTrimmerPurchaseSuccess();
			}
					AMPLogEvent ("Game Trimmer",900,9);
			}

			else if (powerUp == PowerUp.extra_life_2) 
			{

					// Extra-life packs follow the same steps with their own price, ExtraLives
					// count and per-size Bought tally, then raise OnExtraLifePurchaseSuccess.
					GameSave.Instance.Data.PlayerSave.Coins -=200;		
					GameSave.Instance.Data.PlayerSave.CoinsSpentOnPowerups +=200;

					GameSave.Instance.Data.PlayerSave.ExtraLives+=2;			
					GameSave.Instance.Data.StoreSave.ExtraLife2Bought+=1;
					GameSave.Instance.Save();

			if(OnExtraLifePurchaseSuccess != null)
			{
					OnExtraLifePurchaseSuccess();
			}
					AMPLogEvent ("Extra Life",200,2);
			}

			else if (powerUp == PowerUp.extra_life_5) 
			{

					GameSave.Instance.Data.PlayerSave.Coins -=400;			
					GameSave.Instance.Data.PlayerSave.CoinsSpentOnPowerups +=400;

					GameSave.Instance.Data.PlayerSave.ExtraLives+=5;		
					GameSave.Instance.Data.StoreSave.ExtraLife5Bought+=1;	
					GameSave.Instance.Save();

			if(OnExtraLifePurchaseSuccess != null)
			{
					OnExtraLifePurchaseSuccess();
			}
					AMPLogEvent ("Extra Life",400,5);
			}

			else if (powerUp == PowerUp.extra_life_9) 
			{

					GameSave.Instance.Data.PlayerSave.Coins -=600;			
					GameSave.Instance.Data.PlayerSave.CoinsSpentOnPowerups +=600;

					GameSave.Instance.Data.PlayerSave.ExtraLives+=9;	
					GameSave.Instance.Data.StoreSave.ExtraLife9Bought+=1;		
					GameSave.Instance.Save();

			if(OnExtraLifePurchaseSuccess != null)
			{
					OnExtraLifePurchaseSuccess();
			}
					AMPLogEvent ("Extra Life",600,9);
			}

			else if (powerUp == PowerUp.speed_down_2) 
			{

					// Speed-down packs repeat the pattern against SpeedDowns and their per-size
					// tallies, then raise OnSpeedDownPurchaseSuccess.
					GameSave.Instance.Data.PlayerSave.Coins -=150;			
					GameSave.Instance.Data.PlayerSave.CoinsSpentOnPowerups +=150;

					GameSave.Instance.Data.PlayerSave.SpeedDowns+=2;	
					GameSave.Instance.Data.StoreSave.SpeedDown2Bought+=1;
					GameSave.Instance.Save();

			if(OnSpeedDownPurchaseSuccess != null)
			{
					OnSpeedDownPurchaseSuccess();
			}
					AMPLogEvent ("Speed Down",150,2);
			}

			else if (powerUp == PowerUp.speed_down_5) 
			{

					GameSave.Instance.Data.PlayerSave.Coins -=300;			
					GameSave.Instance.Data.PlayerSave.CoinsSpentOnPowerups +=300;

					GameSave.Instance.Data.PlayerSave.SpeedDowns+=5;
					GameSave.Instance.Data.StoreSave.SpeedDown5Bought+=1;		
					GameSave.Instance.Save();

			if(OnSpeedDownPurchaseSuccess != null)
			{
					OnSpeedDownPurchaseSuccess();
			}
					AMPLogEvent ("Speed Down",300,5);
			}

			else if (powerUp == PowerUp.speed_down_9) 
			{

					GameSave.Instance.Data.PlayerSave.Coins -=450;			
					GameSave.Instance.Data.PlayerSave.CoinsSpentOnPowerups +=450;

					GameSave.Instance.Data.PlayerSave.SpeedDowns+=9;	
					GameSave.Instance.Data.StoreSave.SpeedDown9Bought+=1;
					GameSave.Instance.Save();

			if(OnSpeedDownPurchaseSuccess != null)
			{
					OnSpeedDownPurchaseSuccess();
			}
					AMPLogEvent ("Speed Down",450,9);
			}


	}

	/// <summary>
	/// Builds the Name/Cost/Quantity payload for a "Power Up Purchased" event; when
	/// AmplitudeWrapper.Instance is null, the event is dropped.
	/// </summary>
	void AMPLogEvent (string name, int costCoins, int quantity) 
	{
		Dictionary<string, object>PowerUpPurchaseDict = new Dictionary<string, object>
    	{ 
			{ "Name",   name } ,
			{ "Cost",   costCoins} ,
			{ "Quantity",   quantity}         				
     	};

     	if (AmplitudeWrapper.Instance != null) 
     	{
        	AmplitudeWrapper.Instance.LogEvent("Power Up Purchased", PowerUpPurchaseDict);
     	}

	}
}
