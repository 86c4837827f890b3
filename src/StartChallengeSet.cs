/*
 * Gives a public Begin method that asks ChallengeManager to play a challenge set.
 */
using UnityEngine;

public class StartChallengeSet : MonoBehaviour {

	public void Begin()
	{
		ChallengeManager.Instance.PlayChallengeSet();
	}
}
