/*
 * Holds one Background per screen state and swaps between them: TransitionTo fades every
 * background out and then fades the chosen one in. A single instance is kept in the static
 * Instance field, and on start it shows the main menu.
 */
using UnityEngine;
using System.Collections;

public class BackgroundTransitioner : MonoBehaviour {

	public static BackgroundTransitioner Instance;

	public enum BackgroundType 
	{
		MainMenu,
		PreGame,
		GameWon,
		GameLost,
		SpeedUp,
		LevelUp,
		MegaChallenge,
		ChallengeWon,
		ChallengeLost,
		GachaOpen,
	}

	public Background mainMenu;
	public Background preGame;
	public Background gameWon;
	public Background gameLost;
	public Background speedUp;
	public Background levelUp;
	public Background megaChallenge;
	public Background challengeWon;
	public Background challengeLost;
	public Background gachaOpen;

	/// <summary>
	/// A second copy destroys its whole GameObject, which leaves the first copy as Instance.
	/// </summary>
	void Awake() {
		//Check if instance already exists
		if (Instance == null)
			Instance = this;
		else if (Instance != this)
			Destroy (gameObject);
	}

	IEnumerator Start()
	{
		// Yields on Yielders.Get(0.1f) before the first transition, so the main menu fade starts
		// after that wait.
		yield return Yielders.Get(0.1f);
		TransitionTo(BackgroundType.MainMenu, 1.0f, 1.0f);
	}

	public void TransitionTo(BackgroundType bg, float fadeInTime = 1.0f, float fadeOutTime = 1.0f) {
		// The target is turned off too. Its TurnOn then stops that fade-out coroutine, so a
		// background that is already showing fades in from its current alpha rather than from
		// zero. A value matching no branch below only turns everything off.
		TurnOffAll(fadeOutTime);
		if (bg == BackgroundType.ChallengeLost) {
			challengeLost.TurnOn(fadeInTime);

		}
		else if (bg == BackgroundType.PreGame) {
			preGame.TurnOn(fadeInTime);

		}
		else if (bg == BackgroundType.ChallengeWon) {
			challengeWon.TurnOn(fadeInTime);

		}
		else if (bg == BackgroundType.GameLost) {
			gameLost.TurnOn(fadeInTime);

		}
		else if (bg == BackgroundType.GameWon) {
			gameWon.TurnOn(fadeInTime);

		}
		else if (bg == BackgroundType.LevelUp) {
			levelUp.TurnOn(fadeInTime);

		}
		else if (bg == BackgroundType.MainMenu) {
			mainMenu.TurnOn(fadeInTime);

		}
		else if (bg == BackgroundType.MegaChallenge) {
			megaChallenge.TurnOn(fadeInTime);

		}
		else if (bg == BackgroundType.SpeedUp) {
			speedUp.TurnOn(fadeInTime);

		}
		else if (bg == BackgroundType.GachaOpen) {
			gachaOpen.TurnOn(fadeInTime);

		}
	}

	public void TurnOffAll(float time = 1.0f) {
		mainMenu.TurnOff(time);
		preGame.TurnOff(time);
		gameWon.TurnOff(time);
		gameLost.TurnOff(time);
		speedUp.TurnOff(time);
		levelUp.TurnOff(time);
		megaChallenge.TurnOff(time);
		challengeWon.TurnOff(time);
		challengeLost.TurnOff(time);
		gachaOpen.TurnOff(time);
	}

	/// <summary>
	/// Unlike TurnOffAll, this also deactivates each background's GameObject and skips stopping the
	/// particle systems.
	/// </summary>
	public void TurnOffAllImmediate() {
		mainMenu.TurnOffImmediate();
		preGame.TurnOffImmediate();
		gameWon.TurnOffImmediate();
		gameLost.TurnOffImmediate();
		speedUp.TurnOffImmediate();
		levelUp.TurnOffImmediate();
		megaChallenge.TurnOffImmediate();
		challengeWon.TurnOffImmediate();
		challengeLost.TurnOffImmediate();
		gachaOpen.TurnOffImmediate();
	}
}
