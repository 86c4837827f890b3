/*
 * Plays the timed interlude between the microgames of a challenge, driven by ChallengeManager's
 * OnShowPrePostUI event. Each event starts a coroutine that raises OnActiveStateChanged(true),
 * then stages the passenger, background, lives and game counter for the result. It plays any
 * speed-up, level-up or mega-game banner, and raises OnActiveStateChanged(false) once it hides the
 * root. A won last game only shows the results pose. Every other game shows the win or loss
 * reaction and, unless it was the last game, advances the counter and shows the instruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrePostGameUI : MonoBehaviour
{
	public delegate void BoolDelegate (bool isActive);
	public event BoolDelegate OnActiveStateChanged;

	public GameObject prePostRoot;
	public LivesCounterUI livesCounter;
	public GameObject gameCounterRoot;
	public GameObject gameCounterEndlessRoot;
	public GameCounterUI gameCounter;
	public GameCounterEndlessUI gameCounterEndless;
	public Passenger passenger;
	public GameObject passengerRoot;
	public GameObject backgroundRoot;
	public InstructionUI instruction;
	public AnimatedRectTransform speedUpText;
	public AnimatedRectTransform levelUpText;
	public AnimatedRectTransform megaGameText;
	public AnimatedRectTransform prePostRootAnim;
	public ParticleSystem coinBling;

	private bool isFirstAttemptAtMegaChallenge = true;

	// Use this for initialization
	void Start ()
	{
		// prePostRoot starts hidden until the first event shows it.
		ChallengeManager.Instance.OnShowPrePostUI += HandleOnShowPrePostUI;
		prePostRoot.SetActive (false);
	}

	void HandleOnShowPrePostUI (bool isFirstGame, bool wasLastGame, bool wasSuccessful, ChallengeSet.ChallengeEvent challengeEvent, int coinsEarned)
	{
		// Each event starts its own coroutine, so events arriving close together run their
		// sequences side by side.
		StartCoroutine (DoHandleOnShowPrePostUI (isFirstGame, wasLastGame, wasSuccessful, challengeEvent, coinsEarned));
	}

	IEnumerator DoHandleOnShowPrePostUI (bool isFirstGame, bool wasLastGame, bool wasSuccessful, ChallengeSet.ChallengeEvent challengeEvent, int coinsEarned)
	{
		if (OnActiveStateChanged != null) {
			OnActiveStateChanged (true);
		}
		// A won final game skips the per-game sequence and goes straight to hiding the root after
		// switching to the results view.
		if (wasLastGame && wasSuccessful) {
			passengerRoot.SetActive (true);
			PassengerMover.Instance.ResultsPosition (0.01f);
			passenger.PlayAnimation (Passenger.PassengerAnimation.Excited);
			backgroundRoot.SetActive (true);
			BackgroundTransitioner.Instance.TransitionTo (BackgroundTransitioner.BackgroundType.ChallengeWon, 0.0f, 0.0f);
		} else {
			if (isFirstGame) {
				// The first game has no earlier result, so it takes the success path and plays the
				// happy reaction instead of removing a life.
				wasSuccessful = true;
				livesCounter.Init ();
				gameCounter.Restart ();
				gameCounterEndless.Restart ();
				if (ChallengeManager.Instance.CurrentChallengeType == ChallengeManager.ChallengeType.Endless) {
					gameCounterRoot.SetActive (false);
					gameCounterEndlessRoot.SetActive (true);
				} else {
					gameCounterRoot.SetActive (true);
					gameCounterEndlessRoot.SetActive (false);
				}
				isFirstAttemptAtMegaChallenge = true;
				prePostRootAnim.Restore (AnimatedRectTransform.AnimationDirection.Left, 0.0f, 0.0f, LeanTweenType.linear);
				if (ChallengeManager.Instance.CurrentChallengeType != ChallengeManager.ChallengeType.Endless) {
					if (ChallengeManager.Instance.CurrentChallengeSet.IsMegaChallenge) {
						// The mega challenge count is one higher. With 10 microgames and
						// GameStartingNumber 2, a mega challenge shows 9 games and a normal one
						// shows 8.
						gameCounter.SetMaxGameCount (ChallengeManager.Instance.CurrentChallengeSet.Microgames.Count - ChallengeManager.Instance.GameStartingNumber + 1);
					} else {
						gameCounter.SetMaxGameCount (ChallengeManager.Instance.CurrentChallengeSet.Microgames.Count - ChallengeManager.Instance.GameStartingNumber);
					}
				}
			}
			backgroundRoot.SetActive (true);
			if (isFirstGame) {
				BackgroundTransitioner.Instance.TransitionTo (BackgroundTransitioner.BackgroundType.PreGame, 0.0f, 0.0f);
			} else if (wasSuccessful) {
				BackgroundTransitioner.Instance.TransitionTo (BackgroundTransitioner.BackgroundType.GameWon, 0.0f, 0.0f);
			} else {
				BackgroundTransitioner.Instance.TransitionTo (BackgroundTransitioner.BackgroundType.GameLost, 0.0f, 0.0f);
			}
			passengerRoot.SetActive (true);
			PassengerMover.Instance.PrePostPosition (0.1f);
			prePostRoot.SetActive (true);
			if (isFirstGame) {
				// Only the first game waits an extra 2.5 seconds before the reaction.
				yield return Yielders.Get(2.5f);
			}
			if (wasSuccessful) {
				coinBling.Emit (coinsEarned);
				passenger.PlayHappy ();
				yield return Yielders.Get(0.7f);
				yield return Yielders.Get(1.3f);
			} else {
				passenger.PlaySad ();
				yield return Yielders.Get(0.3f);
				yield return Yielders.Get(0.7f);
				// The life is removed after the sad reaction has played for 1 second in total.
				livesCounter.RemoveLife ();
				yield return Yielders.Get(1.0f);
			}
			if (challengeEvent == ChallengeSet.ChallengeEvent.SpeedUp) {
				speedUpText.Restore (AnimatedRectTransform.AnimationDirection.Right, 0.3f, 0.0f, LeanTweenType.linear);
				BackgroundTransitioner.Instance.TransitionTo (BackgroundTransitioner.BackgroundType.SpeedUp, 0.3f, 0.5f);
				passenger.PlayAnimation (Passenger.PassengerAnimation.JumpHigh);
				if (ChallengeManager.Instance.CurrentChallengeType == ChallengeManager.ChallengeType.Endless) {
					// Speed changes add up on Time.timeScale across games. A mega game resets it
					// to 1.0, and level-up lowers it only in Endless.
					Time.timeScale += ChallengeManager.Instance.EndlessSpeedUpAmount;
				} else {
					Time.timeScale += ChallengeManager.Instance.SpeedUpAmount;
				}
				yield return Yielders.Get(2.0f);
				speedUpText.Move (AnimatedRectTransform.AnimationDirection.Left, 0.3f, 0.0f, LeanTweenType.linear);
			} else if (challengeEvent == ChallengeSet.ChallengeEvent.LevelUp) {
				levelUpText.Restore (AnimatedRectTransform.AnimationDirection.Right, 0.3f, 0.0f, LeanTweenType.linear);
				BackgroundTransitioner.Instance.TransitionTo (BackgroundTransitioner.BackgroundType.LevelUp, 0.3f, 0.5f);
				passenger.PlayAnimation (Passenger.PassengerAnimation.JumpHigh);
				if (ChallengeManager.Instance.CurrentChallengeType == ChallengeManager.ChallengeType.Endless) {
					Time.timeScale -= ChallengeManager.Instance.EndlessSpeedDownAmount;
				}
				yield return Yielders.Get(2.0f);
				levelUpText.Move (AnimatedRectTransform.AnimationDirection.Left, 0.3f, 0.0f, LeanTweenType.linear);
			} else if (challengeEvent == ChallengeSet.ChallengeEvent.MegaGame) {
				megaGameText.Restore (AnimatedRectTransform.AnimationDirection.Right, 0.3f, 0.0f, LeanTweenType.linear);
				BackgroundTransitioner.Instance.TransitionTo (BackgroundTransitioner.BackgroundType.MegaChallenge, 0.3f, 0.5f);
				passenger.PlayAnimation (Passenger.PassengerAnimation.Anxious);
				Time.timeScale = 1.0f;
				yield return Yielders.Get(2.0f);
				megaGameText.Move (AnimatedRectTransform.AnimationDirection.Left, 0.3f, 0.0f, LeanTweenType.linear);
			}
			if (!wasLastGame) {
				// Banner events already set their own background, so PreGame is restored only for
				// plain games after the first.
				if (!isFirstGame && challengeEvent == ChallengeSet.ChallengeEvent.None) {
					BackgroundTransitioner.Instance.TransitionTo (BackgroundTransitioner.BackgroundType.PreGame, 0.3f, 0.5f);
				}
				if (challengeEvent == ChallengeSet.ChallengeEvent.None) {
					passenger.PlayAnimation (Passenger.PassengerAnimation.PreGameIdle);
				}
				if (ChallengeManager.Instance.CurrentChallengeType == ChallengeManager.ChallengeType.Endless) {
					gameCounterEndless.Show (true);
				} else {
					gameCounter.Show (true);
				}
				yield return Yielders.Get(0.5f);
				// A mega game counts only once. A retry after losing it skips Increment, because
				// isFirstAttemptAtMegaChallenge stays false until the next first game resets it.
				if (challengeEvent == ChallengeSet.ChallengeEvent.MegaGame && isFirstAttemptAtMegaChallenge) {
					if (ChallengeManager.Instance.CurrentChallengeType == ChallengeManager.ChallengeType.Endless) {
						gameCounterEndless.Increment ();
					} else {
						gameCounter.Increment ();
					}
					isFirstAttemptAtMegaChallenge = false;
					yield return Yielders.Get(0.5f);
				} else if (challengeEvent != ChallengeSet.ChallengeEvent.MegaGame) {
					if (ChallengeManager.Instance.CurrentChallengeType == ChallengeManager.ChallengeType.Endless) {
						gameCounterEndless.Increment ();
					} else {
						gameCounter.Increment ();
					}
					yield return Yielders.Get(0.5f);
				}
				instruction.Show ();
				yield return Yielders.Get(1);
				// After the instruction has shown for 1 second, the passenger and background are
				// hidden, before the root itself is hidden below.
				passengerRoot.SetActive (false);
				backgroundRoot.SetActive (false);
			}
		}
		// A lost final game slides the whole panel out to the right before hiding it, adding 2
		// seconds after the life loss.
		if (wasLastGame && !wasSuccessful) {
			yield return Yielders.Get(0.5f);
			prePostRootAnim.Move (AnimatedRectTransform.AnimationDirection.Right, 0.5f, 0.0f, LeanTweenType.easeInBack);
			yield return Yielders.Get(1.5f);
		}
		prePostRoot.SetActive(false);
		if (OnActiveStateChanged != null) {
			OnActiveStateChanged (false);
		}
	}
}
