/*
 * Serializable lists of unlocked microgames and megagames plus level unlock counts; the
 * constructor creates both lists empty rather than leaving them null.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MicrogameData
{
	public List<Microgame> UnlockedMicrogames;
	public List<Microgame> UnlockedMegaGames;
	public int Level2GamesUnlocked;
	public int Level3GamesUnlocked;

	public MicrogameData () {
		UnlockedMicrogames = new List<Microgame>();
		UnlockedMegaGames = new List<Microgame>();
	}
}
