/*
 * Serializable record of normal challenge-set results: totals played and completed, a rolling list
 * of the last five outcomes, and a win ratio derived from the totals.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ChallengeSetData
{
	public ChallengeSet CurrentChallengeSet { get; set; }
	public List<bool> Last5Results { get; private set; }
	public int NumOfAttemptsCurrentSet;
	public int TotalNumberOfChallengeSetsComplete { get; set; }
	public int TotalNumberOfChallengeSetsPlayed { get; set; }
	
	public ChallengeSetData()
	{
		Last5Results = new List<bool>();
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

	public void AddResult (bool wasSuccessful) {

		// The oldest entry is dropped first, which keeps the list at five entries or fewer.
		if (Last5Results.Count >= 5) {
			Last5Results.RemoveAt(0);
		}

		// Don't add the result after the first run since 
		// This is placed into the last5results after results are displayed.
		if (TotalNumberOfChallengeSetsPlayed > 0) {
			Last5Results.Add(wasSuccessful);
		}

		if (wasSuccessful) { TotalNumberOfChallengeSetsComplete ++; }
		// Played is incremented last, so the check above skips only the very first call ever made.
		TotalNumberOfChallengeSetsPlayed ++;
	}

	public float WinPercentage {
		get {
			// Guards against dividing by zero; for example, 3 complete out of 4 played gives 0.75.
			if (TotalNumberOfChallengeSetsPlayed > 0) {
				return (float)TotalNumberOfChallengeSetsComplete/(float)TotalNumberOfChallengeSetsPlayed;
			}
			return 0f;
		}
	}
}
