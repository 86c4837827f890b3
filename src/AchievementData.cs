/*
 * Serializable progress values for five achievements; SetAchievementProgress writes them as
 * percentages.
 */
using UnityEngine;

[System.Serializable]
public class AchievementData {
	public float CreateAPassenger;
	public float OpenEachCarTrunk;
	public float ReachEndlessGame50;
	public float Complete10NormalChallenges;
	public float CompleteAMegaChallenge;
}
