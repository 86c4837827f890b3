/*
 * Serializable counters and best score for the endless challenge mode.
 */
using UnityEngine;

[System.Serializable]
public class EndlessChallengeData
{
    public int NumberOfGamesPlayedSinceLastChallenge;
    public int TotalChallengesPlayed;
    public int TopScore;
}
