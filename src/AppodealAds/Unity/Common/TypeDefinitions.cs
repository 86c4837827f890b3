public enum ToggleState 
{
	ON,
	OFF
}
	
public enum SlideDirection
{
	None,
	Up,
	Down,
	Left,
	Right
}


public enum FrameColor 
{
	White,
	Grey,
	Green,
	Red
}

#region interface definitions -- IMicrogameDifficultyAdjustable

/// <summary>
/// The Easy default applies only when called through this interface type. A call on the
/// implementing class uses that class's own default.
/// </summary>
interface IMicrogameDifficultyAdjustable
{
    void AdjustForDifficulty(Microgame.Difficulty difficulty = Microgame.Difficulty.Easy);
}

#endregion

#region interface definitions -- IMicrogameDisableable

public interface IMicrogameDisableable
{
    void EnableComponent(bool state);
}

#endregion

#region item type, power ups, game analytic hit type definitions

public enum ItemType 
{ 	
	PermanentCoinDoubler,
	Coins,		
	PowerUps
}	

/// <summary>
/// Each name gives the power-up and its pack size. useCoinsBuyPowerUps matches each value
/// explicitly.
/// </summary>
public enum PowerUp 
{
	game_trimmer_2,	
	game_trimmer_5,	
	game_trimmer_9,	

	extra_life_2,	
	extra_life_5,
	extra_life_9,	

	speed_down_2,
	speed_down_5,
	speed_down_9	
}



public enum GoogleAnalyticsHitType
{
	PAGEVIEW,
	APPVIEW,
	EVENT,
	TRANSACTION,
	ITEM,
	SOCIAL,
	EXCEPTION,
	TIMING,
	SCREENVIEW
}
#endregion

#region IAP definitions

public enum GoodsConsumable
{
	handful_of_coins,
	stack_of_coins,
	pile_of_coins,
	sack_of_coins
    
}

public enum GoodsNonConsumable
{    
    dmc_no_ads_non_consumable
}

public enum RevenueType
{    
    Consumable,
    NonConsumable
}

#endregion

#region Appodeal interface

namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Interface for Banner Ad events
    /// </summary>
    public interface IBannerAdListener
    {
        /// <summary>
        /// Called when a banner has been loaded but not yet shown.
        /// </summary>
        void onBannerLoaded();

        /// <summary>
        /// Called when a banner could not be loaded.
        /// </summary>
        void onBannerFailedToLoad();

        /// <summary>
        /// Called when a banner is shown to the user.
        /// </summary>
        void onBannerShown();

        /// <summary>
        /// Called when the user has clicked on the banner.
        /// </summary>
        void onBannerClicked();
    }

    
    /// <summary>
    /// Interface for permission
    /// </summary>
    public interface IPermissionGrantedListener
    {
        void writeExternalStorageResponse(int result);
        void accessCoarseLocationResponse(int result);
    }
}
#endregion
