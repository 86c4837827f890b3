/*
 * Referees one microgame round. On ChallengeManager's start event it runs a timer of beats
 * seconds. Win and lose conditions report through OnConditionMet, and the first outcome sets
 * isGameOver and starts EndGame. EndGame raises success or fail at once, waits the matching delay
 * and then raises OnMicrogameFinished. Each ending stops this component's other coroutines, so a
 * running timer can't end the round a second time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MicrogamePlayer : MonoBehaviour
{
	public delegate void BoolDelegate(bool wasSuccessful);

	public delegate void VoidDelegate();

	public bool isMegaChallenge;

	public bool isEndurance;

	/// <summary>
	/// Round length in seconds of Time.time; on timeout, endurance rounds count as a win and all
	/// others as a loss.
	/// </summary>
	public float beats = 4f;

	public string instruction;

	public Sprite instructionSprite;

	public Color instructionSpriteColour = Color.white;

	public float winGameEndDelay;

	public float loseGameEndDelay;

	public bool allWinConditionsMustBeMet;

	public List<MicrogameCondition> winConditions;

	public bool allLoseConditionsMustBeMet;

	public List<MicrogameCondition> loseConditions;

	public bool useGenericMusic;

	private Microgame.Difficulty gameDifficulty;

	private List<MicrogameCondition> winConditionsMet;

	private List<MicrogameCondition> loseConditionsMet;

	private bool isGameOver;

	public Microgame.Difficulty GameDifficulty
	{
		get
		{
			return gameDifficulty;
		}
		set
		{
			gameDifficulty = value;
			// Raised on every set, even when the value is unchanged.
			if (this.OnDifficultySet != null)
			{
				this.OnDifficultySet();
			}
		}
	}

	public event BoolDelegate OnMicrogameFinished;

	public event VoidDelegate OnDifficultySet;

	public event VoidDelegate OnMicrogameSuccess;

	public event VoidDelegate OnMicrogameFail;

	private void Start()
	{
		winConditionsMet = new List<MicrogameCondition>();
		loseConditionsMet = new List<MicrogameCondition>();
		// Without a ChallengeManager the round plays on Easy.
		if (ChallengeManager.Instance)
		{
			GameDifficulty = ChallengeManager.Instance.CurrentMicrogame.GameDifficulty;
		}
		else
		{
			GameDifficulty = Microgame.Difficulty.Easy;
		}
	}

	private void OnEnable()
	{
		// Mega-challenge players never subscribe to the start event, so no timer runs for them.
		if (ChallengeManager.Instance && !isMegaChallenge)
		{
			ChallengeManager.Instance.OnStartMicrogame += HandleStart;
		}
		for (int i = 0; i < winConditions.Count; i++)
		{
			winConditions[i].OnConditionMet += HandleOnWinConditionMet;
		}
		for (int j = 0; j < loseConditions.Count; j++)
		{
			loseConditions[j].OnConditionMet += HandleOnLoseConditionMet;
		}
	}

	private void OnDisable()
	{
		if (ChallengeManager.Instance && !isMegaChallenge)
		{
			ChallengeManager.Instance.OnStartMicrogame -= HandleStart;
		}
		for (int i = 0; i < winConditions.Count; i++)
		{
			winConditions[i].OnConditionMet -= HandleOnWinConditionMet;
		}
		for (int j = 0; j < loseConditions.Count; j++)
		{
			loseConditions[j].OnConditionMet -= HandleOnLoseConditionMet;
		}
	}

	private void HandleStart()
	{
		StartCoroutine(DoHandleStart());
	}

	private IEnumerator DoHandleStart()
	{
		float startTime = Time.time;
		// Checks elapsed time once per frame.
		while (Time.time - startTime < beats)
		{
			yield return null;
		}
		isGameOver = true;
		// Stops other coroutines before EndGame is started, so the ending itself isn't cancelled.
		StopAllCoroutines();
		if (isEndurance)
		{
			StartCoroutine(EndGame(true));
		}
		else
		{
			StartCoroutine(EndGame(false));
		}
	}

	private void HandleOnWinConditionMet(MicrogameCondition mc)
	{
		if (isGameOver)
		{
			return;
		}
		// Each distinct condition counts once, because Contains drops repeats; with three win
		// conditions, the round ends on the third different one.
		if (allWinConditionsMustBeMet)
		{
			if (!winConditionsMet.Contains(mc))
			{
				winConditionsMet.Add(mc);
			}
			if (winConditionsMet.Count == winConditions.Count)
			{
				isGameOver = true;
				StopAllCoroutines();
				StartCoroutine(EndGame(true));
			}
		}
		else
		{
			// Otherwise the first win condition to fire ends the round.
			isGameOver = true;
			StopAllCoroutines();
			StartCoroutine(EndGame(true));
		}
	}

	private void HandleOnLoseConditionMet(MicrogameCondition mc)
	{
		if (isGameOver)
		{
			return;
		}
		// Same rule as the win handler, applied to the lose lists and ending in a loss.
		if (allLoseConditionsMustBeMet)
		{
			if (!loseConditionsMet.Contains(mc))
			{
				loseConditionsMet.Add(mc);
			}
			if (loseConditionsMet.Count == loseConditions.Count)
			{
				isGameOver = true;
				StopAllCoroutines();
				StartCoroutine(EndGame(false));
			}
		}
		else
		{
			isGameOver = true;
			StopAllCoroutines();
			StartCoroutine(EndGame(false));
		}
	}

	private IEnumerator EndGame(bool didWin)
	{
		// Success and fail fire before the delay; OnMicrogameFinished fires after it, carrying the
		// result.
		if (didWin)
		{
			if (this.OnMicrogameSuccess != null)
			{
				this.OnMicrogameSuccess();
			}
		}
		else if (this.OnMicrogameFail != null)
		{
			this.OnMicrogameFail();
		}
		if (didWin)
		{
			yield return Yielders.Get(winGameEndDelay);
		}
		else
		{
			yield return Yielders.Get(loseGameEndDelay);
		}
		if (this.OnMicrogameFinished != null)
		{
			this.OnMicrogameFinished(didWin);
		}
	}
}
