/*
 * Holds one microgame's scene path, name, category and difficulty, plus its play, unlock and
 * set-inclusion counts. Level is set only by the NumberOfTimesUnlocked setter, from two
 * thresholds, and that setter also increments save-wide level counters when a threshold is
 * reached. Constructors build a fresh entry, copy another entry, or start from a definition with
 * the counts reset.
 */
using System;

[Serializable]
public class Microgame
{
	public enum Category
	{
		Parking,
		Steering,
		Maintenance,
		Safety,
		Controls,
		Focus,
		Observation,
		SpeedControl
	}

	public enum Difficulty
	{
		Easy,
		Medium,
		Hard
	}

	public Category GameCategory;

	private int numberOfTimesUnlocked;

	/// <summary>
	/// Unlock count at which Level becomes 2; level3Threshold gives Level 3. Both are read-only
	/// outside the class.
	/// </summary>
	private int level2Threshold = 6;

	private int level3Threshold = 16;

	public string ScenePath = string.Empty;

	public string UnlocalizedName = string.Empty;

	public string Instruction = string.Empty;

	public Microgame()
	{
		ScenePath = string.Empty;
		GameCategory = Category.Controls;
		GameDifficulty = Difficulty.Easy;
		NumberOfTimesPlayed = 0;
		// Assigning through the setter makes Level start at 1.
		NumberOfTimesUnlocked = 0;
		NumberOfTimesIncludedInSet = 0;
	}

	public Microgame(string sceneBuildPathName, Category gameCategory)
	{
		ScenePath = sceneBuildPathName;
		GameCategory = gameCategory;
		GameDifficulty = Difficulty.Easy;
		NumberOfTimesPlayed = 0;
		NumberOfTimesUnlocked = 0;
		NumberOfTimesIncludedInSet = 0;
	}

	public Microgame(Microgame microgame)
	{
		// With null nothing is assigned: the strings stay empty, difficulty stays Easy and Level
		// stays 0, because the setter never runs.
		if (microgame != null)
		{
			ScenePath = microgame.ScenePath;
			UnlocalizedName = microgame.UnlocalizedName;
			GameCategory = microgame.GameCategory;
			Instruction = microgame.Instruction;
			GameDifficulty = microgame.GameDifficulty;
			NumberOfTimesPlayed = microgame.NumberOfTimesPlayed;
			// The field first, so that the setter only derives Level and counts no new unlock.
			numberOfTimesUnlocked = microgame.NumberOfTimesUnlocked;
			NumberOfTimesUnlocked = microgame.NumberOfTimesUnlocked;
			NumberOfTimesIncludedInSet = microgame.NumberOfTimesIncludedInSet;
		}
	}

	public Microgame(MicrogameDefinition microgame)
	{
		ScenePath = microgame.ScenePath;
		UnlocalizedName = microgame.UnlocalizedName;
		GameCategory = microgame.GameCategory;
		Instruction = microgame.Instruction;
		GameDifficulty = Difficulty.Easy;
		NumberOfTimesPlayed = 0;
		NumberOfTimesUnlocked = 0;
		NumberOfTimesIncludedInSet = 0;
	}

	public Difficulty GameDifficulty { get; set; }

	public int NumberOfTimesPlayed { get; set; }

	public int Level2Threshold
	{
		get
		{
			return level2Threshold;
		}
	}

	public int Level3Threshold
	{
		get
		{
			return level3Threshold;
		}
	}

	public int NumberOfTimesUnlocked
	{
		get
		{
			return numberOfTimesUnlocked;
		}
		set
		{
			bool isNewCount = numberOfTimesUnlocked != value;
			numberOfTimesUnlocked = value;
			// Example: 6 → Level 2, 15 → 2, 16 → 3; anything under 6, negatives included, gives 1.
			if (numberOfTimesUnlocked >= level3Threshold)
			{
				Level = 3;
				// The save counter grows only when the count changes to exactly the threshold.
				// Skipping past it, or setting the same value again, leaves it alone.
				if (isNewCount && numberOfTimesUnlocked == level3Threshold && GameSave.Instance != null)
				{
					GameSave.Instance.Data.MicrogameSave.Level3GamesUnlocked++;
				}
			}
			else if (numberOfTimesUnlocked >= level2Threshold)
			{
				Level = 2;
				// Example: 5 → 6 adds one; 6 → 7, 6 → 6 and 5 → 8 add none.
				if (isNewCount && numberOfTimesUnlocked == level2Threshold && GameSave.Instance != null)
				{
					GameSave.Instance.Data.MicrogameSave.Level2GamesUnlocked++;
				}
			}
			else
			{
				Level = 1;
			}
		}
	}

	/// <summary>
	/// Only the NumberOfTimesUnlocked setter changes this.
	/// </summary>
	public int Level { get; private set; }

	public int NumberOfTimesIncludedInSet { get; set; }
}
