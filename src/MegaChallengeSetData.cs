/*
 * Serializable record of mega challenge-set progress: unlock counters, totals, a rolling list of
 * the last five outcomes, and a daily counter for collected mega bonuses. The bonus counter resets
 * itself lazily. It returns to zero whenever it is read on or after the stored reset time, and the
 * reset time then moves to the day after the current date.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MegaChallengeSetData
{
	public ChallengeSet CurrentMegaChallengeSet { get; set; }
	public int ChallengeSetsUntilUnlock { get; set; }
	public int CurrentTotalChallengeSetsToUnlock { get; set; }
	public int LastTotalChallengeSetsToUnlock { get; set; }
	public List<bool> Last5Results { get; private set; }
	public int GamesPlayedToUnlockCurrentSet { get; set; }
	public int NumOfAttemptsCurrentSet;
	public int TotalNumberOfMegaChallengeSetsComplete { get; set; }
	public int TotalNumberOfMegaChallengeSetsPlayed { get; set; }

	public System.DateTime MegaBonusResetDateUTC {
		get;
		set;
	}

	private int megaBonusesCollectedToday;
	public int MegaBonusesCollectedToday {
		get {
			System.DateTime todayUTC;
			// UnbiasedTime is used when present; otherwise the device clock's local date is used.
			if (UnbiasedTime.Instance != null) {
				todayUTC = UnbiasedTime.Instance.Now().Date.ToUniversalTime();
			}
			else {
				todayUTC = System.DateTime.Today.ToUniversalTime();
			}

			// Example: the reset time is the next midnight; the first read on that date sets the
			// count back to zero and moves the reset one day on.
			if (todayUTC.CompareTo(MegaBonusResetDateUTC) >= 0) {
				megaBonusesCollectedToday = 0;
				MegaBonusResetDateUTC = todayUTC.AddDays(1);
			}

			return megaBonusesCollectedToday;
		}
		set {
			megaBonusesCollectedToday = value;
		}
	}

	public int GetSetWinsInLast5 () {
		int numOfSetWins = 0;
		
		for (int i = 0; i < Last5Results.Count; i ++) {
			if (Last5Results[i]) {
				numOfSetWins++;
			}
		}
		
		return numOfSetWins;
	}

	public MegaChallengeSetData()
	{
		Last5Results = new List<bool>();
		
		// The first reset falls at the next local midnight, stored as UTC.
		System.DateTime tomorrow = System.DateTime.Today.AddDays(1);
		MegaBonusResetDateUTC = tomorrow.ToUniversalTime();
	}

	public void AddResult (bool wasSuccessful) {
			
		// Unlike ChallengeSetData, this keeps every result, including the first.
		if (Last5Results.Count >= 5) {
			Last5Results.RemoveAt(0);
		}
		Last5Results.Add(wasSuccessful);

		if (wasSuccessful) { TotalNumberOfMegaChallengeSetsComplete ++; }
		TotalNumberOfMegaChallengeSetsPlayed ++;
	}

	public float WinPercentage {
		get {
			if (TotalNumberOfMegaChallengeSetsPlayed > 0) {
				return (float)TotalNumberOfMegaChallengeSetsComplete/(float)TotalNumberOfMegaChallengeSetsPlayed;
			}
			return 0f;
		}
	}
}
