/*
 * Serializable player profile holding coin and powerup balances, lifetime totals, usage counts,
 * settings, session timestamps and rating-prompt counters. Each balance setter adds any increase
 * to its matching lifetime counter, so lifetime totals record gains but not spending.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerData {
	/// <summary>
	/// New profiles start with 300 coins, matched by the starting value of 300 in LifetimeCoins.
	/// </summary>
	private int coins = 300;
	public int Coins {
		get {
			return coins;
		}
		set {
			// Coins, unlike the powerup balances, are not clamped at zero; for example, setting
			// 300 to 250 adds nothing to LifetimeCoins, then setting 250 to 400 adds 150.
			if (value > coins) {
				LifetimeCoins += (value-coins);
			}
			coins = value;
		}
	}
	public int CoinsSpentOnPowerups;
	public int CoinsSpentOnGacha;

	private int challengeRefreshers;
	public int ChallengeRefreshers {
		get {
			return challengeRefreshers;
		}
		set {
			// The lifetime gain is taken from the raw value before clamping; a negative value is
			// clamped to 0 and adds nothing.
			if (value > challengeRefreshers) {
				LifetimeChallengeRefreshers += (value-challengeRefreshers);
			}
			if (value < 0) {
				challengeRefreshers = 0;
			}
			else {
				challengeRefreshers = value;
			}
		}
	}

	private int coinDoublers;
	public int CoinDoublers {
		get {
			return coinDoublers;
		}
		set {
			if (value > coinDoublers) {
				LifetimeCoinDoublers += (value-coinDoublers);
			}
			if (value < 0) { 
				coinDoublers = 0; 
			}
			else {
				coinDoublers = value;
			}
		}
	}

	/// <summary>
	/// Timestamps default to the Unix epoch in UTC.
	/// </summary>
	public System.DateTime CoinDoublerStartTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
	public bool PermanentCoinDoubler;

	/// <summary>
	/// Extra lives, trimmers and speed-downs start at one each while their lifetime counters start
	/// at zero, so the lifetime counters count only later gains.
	/// </summary>
	private int extraLives = 1;
	public int ExtraLives {
		get {
			return extraLives;
		}
		set {
			if (value > extraLives) {
				LifetimeExtraLives += (value-extraLives);
			}
			if (value < 0) { 
				extraLives = 0; 
			}
			else {
				extraLives = value;
			}
		}
	}

	private int gameTrimmers = 1;
	public int GameTrimmers {
		get {
			return gameTrimmers;
		}
		set {
			if (value > gameTrimmers) {
				LifetimeGameTrimmers += (value-gameTrimmers);
			}
			if (value < 0) {
				gameTrimmers = 0;
			}
			else {
				gameTrimmers = value;
			}
		}
	}

	private int speedDowns = 1;
	public int SpeedDowns {
		get {
			return speedDowns;
		}
		set {
			if (value > speedDowns) {
				LifetimeSpeedDowns += (value-speedDowns);
			}
			if (value < 0) {
				speedDowns = 0;
			}
			else {
				speedDowns = value;
			}
		}
	}

	public int LifetimeCoins = 300;
	public int LifetimeChallengeRefreshers;
	public int LifetimeCoinDoublers;
	public int LifetimeExtraLives;
	public int LifetimeGameTrimmers;
	public int LifetimeSpeedDowns;

	public int ChallengeRefreshersUsed;
	public int CoinDoublersUsed;
	public int ExtraLivesUsed;
	public int GameTrimmersUsed;
	public int SpeedDownsUsed;

	/// <summary>
	/// Sum of current balances, not of lifetime or used counts.
	/// </summary>
	public int TotalPowerups {
		get {
			return ChallengeRefreshers + CoinDoublers + ExtraLives + GameTrimmers + SpeedDowns;
		}
	}

	public int TotalPowerupsUsed {
		get {
			return ChallengeRefreshersUsed + CoinDoublersUsed + ExtraLivesUsed + GameTrimmersUsed + SpeedDownsUsed;
		}
	}

	public List<int> TutorialsPerformed = new List<int> ();

	public bool SoundOff;
	public bool NotificationOff;

	public int NumOfLowRiderTrunksOpened;
	public int NumOfConvertibleTrunksOpened;
	public int NumOfSportsCarTrunksOpened;
	/// <summary>
	/// Derived from the three per-car counts and not stored itself.
	/// </summary>
	public int NumOfTrunksOpened {
		get {
			return (NumOfLowRiderTrunksOpened + NumOfConvertibleTrunksOpened + NumOfSportsCarTrunksOpened);
		}
	}

	public System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
	public System.DateTime LastSessionPauseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
	public int SessionsPlayed;

	public int InterstitialAdsViewed;
	public int RewardedAdsViewed;

	public int PlayerAge;

	public bool IsTutorialComplete {
		get {
			if (TutorialsPerformed != null) {
				// The tutorial counts as complete once nine or more entries are recorded, whatever
				// those entries are; a null list counts as incomplete.
				if (TutorialsPerformed.Count >= 9) {
					return true;
				}
				return false;
			}
			return false;
		}
	}

	public bool NoMoreRate;
	public int NumOfChallengeSinceLastRate;
	public int NumOfChallengesWonSinceLastRate;
	public int NumOfSessionSinceLastRate;
	public int NumOfRatingPromptsThisVersion;
	public int NumOfVersionsRatingPromptSeenOn;
	public int NumOfVersionsPlayerRatedAppOn;
	public bool HasPlayerSelectedYesToRateThisVersion;
	public string VersionNumberOfLastRate = string.Empty;
	public System.DateTime LastRatePopUpDissmissTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
}
