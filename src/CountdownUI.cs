/*
 * Shows a countdown from timerStartValue down to 0 over each microgame that is not a mega
 * challenge. It starts on ChallengeManager's OnStartMicrogame and is hidden and stopped on
 * OnEndMicrogame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountdownUI : MonoBehaviour
{
	public GameObject	countdownUIObject;
	public Text			text;
	public int			timerStartValue	= 5;
	string[]			values;

	// Use this for initialization
	void Start ()
	{
		countdownUIObject.SetActive (false);
		// The number strings are built once, so each tick reuses one instead of formatting a new
		// string.
		values = new string[timerStartValue + 1];
		for (int i = 0, len = values.Length; i < len; i++)
			values[i] = i.ToString ( );
		// Subscribes in Start, so ChallengeManager.Instance must already exist by then.
		ChallengeManager.Instance.OnStartMicrogame += HandleOnStartMicrogame;
		ChallengeManager.Instance.OnEndMicrogame   += HandleOnEndMicrogame;
	}

	void HandleOnStartMicrogame ( )
	{
		// Stops any countdown still running from the previous microgame before a new one starts.
		StopAllCoroutines ( );
		if(!ChallengeManager.Instance.CurrentMicrogamePlayer.isMegaChallenge) {
			countdownUIObject.SetActive ( true );
			StartCoroutine ( DoCountdown ( ) );
		}
	}

	void HandleOnEndMicrogame ( bool wasSuccessful )
	{
		countdownUIObject.SetActive ( false );
		StopAllCoroutines ( );
	}

	IEnumerator DoCountdown ( )
	{
		float seconds = ChallengeManager.Instance.CurrentMicrogamePlayer.beats;
		float counter = timerStartValue + 1;
		// The microgame's beats are split evenly over timerStartValue + 1 steps. For example, 3
		// beats with a start value of 5 gives 6 steps of 0.5 each, shown as 5, 4, 3, 2, 1, 0.
		float counterInterval = seconds / counter;
		for (int i = values.Length - 1; i >= 0; i--) {
			text.text = values[i];
			yield return Yielders.Get ( counterInterval );
		}
	}
}
