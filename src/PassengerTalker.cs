/*
 * Shows paged tutorial text through the TextMeshPro text and the animator's TurnOn bool, once for
 * each tutorial number as recorded in the player save. On the first sessions of a player with no
 * age set, tutorial 0 starts either at once or after the age gate menu closes. StartTutorial
 * raises OnStart, shows page 0, marks the tutorial as performed and logs an analytics event.
 * NextPage then steps through the pages, and Close hides the text and raises OnEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PassengerTalker : MonoBehaviour
{
	public delegate void VoidDelegate ();
	public event VoidDelegate OnStart;
	public event VoidDelegate OnEnd;

	/// <summary>
	/// Named tutorial numbers, each within the 0 to 8 range that StartTutorial accepts.
	/// </summary>
	public static class PassengerResponses
	{
		public const int FirstPowerup = 1;
		public const int FirstMegaChallengeUnlocked = 4;
		public const int FirstMegaChallengeViewed = 5;
	}

	/// <summary>
	/// Singleton: Awake keeps the first instance and destroys the game object of any later one.
	/// </summary>
	public static PassengerTalker Instance;
	public Animator anim;
	public TextMeshProUGUI text;

	private AgeGateMenuUI ageGate;
	private int currentTutorial;
	private int currentPage;
	private bool isAgeGateClosed;

	private string[] tutorial0 = {
		"Hi, I\u2019m NASCAR driver, and host of the TV show Fast Lane Fun, Rex Dalton!",
		"Fasten your seat belts because you\u2019re about to engage in a series of super fast super fun mini games.",
		"They\u2019ll come one after another with only a moment to figure out what\u2019s going on and what you need to do to beat it!",
		"Try tapping, holding, dragging, and tilting your device.",
		"Whenever you\u2019re ready to start playing, tap the Normal Challenge button!"
	};
	private string[] tutorial1 = {
		"Choosing a challenge lets you see some info about what you\u2019ll be up against.",
		"If you think a challenge will be a bit tough, you can use a power-up to improve your odds.",
		"Once you\u2019re ready to go, just hit the start button, and we\u2019ll get rolling!"
	};
	private string[] tutorial2 = {
		"After a challenge, you can see how well you did!",
		"You\u2019ll earn coins for finishing the set, for each game you beat, and for each life you have left!",
		"Use your coins to buy power-ups that help you beat challenges, or car trunks that contain cool items!"
	};
	private string[] tutorial3 = {
		"The Car Lot lets you buy and open car trunks with the coins you collect from challenges.",
		"Car trunks are full of awesome prizes, including power-ups, and even new games!",
		"Each car trunk has different sets of items, so give them all a shot!"
	};
	private string[] tutorial4 = {
		"Hey look! Because you finished those other challenges, a Mega Challenge opened up!",
		"Just tap on the arrow to check it out if you\u2019re feeling brave!"
	};
	private string[] tutorial5 = {
		"Mega Challenges are tougher and longer challenges that have a boss level at the end, but give you a big coin bonus. Are you up for it?"
	};
	private string[] tutorial6 = {
		"The Passenger mode lets you create your very own passenger to take on the road with you!",
		"You\u2019ll need to take a normal, happy, and sad photo to make sure your passenger is ready to roll.",
		"Go ahead, have some fun with it! Take pictures of yourself, or your friends and family."
	};
	private string[] tutorial7 = {
		"Hey look! Because you played enough games, the Endless Challenge opened up!",
		"Tap on the left arrow to check it out."
	};
	private string[] tutorial8 = {
		"The Endless Challenge goes on and on, faster and faster, until you run out of lives."
	};
	/// <summary>
	/// Holds the nine page arrays by tutorial number. Awake fills it, so StartTutorial and NextPage
	/// rely on Awake having run.
	/// </summary>
	private string[][] tutorials = new string[9][];

	void Awake()
	{
		if (Instance == null) {
			Instance = this;
		} else if(Instance !=  this) {
			Destroy (gameObject);
		}
			
		tutorials [0] = tutorial0;
		tutorials [1] = tutorial1;
		tutorials [2] = tutorial2;
		tutorials [3] = tutorial3;
		tutorials [4] = tutorial4;
		tutorials [5] = tutorial5;
		tutorials [6] = tutorial6;
		tutorials [7] = tutorial7;
		tutorials [8] = tutorial8;
	}

	void Start ()
	{
		// Tutorial 0 only starts on its own when the saved age is zero or below and fewer than 2
		// sessions have been played. A saved age skips it entirely.
		if (GameSave.Instance != null && GameSave.Instance.Data.PlayerSave.PlayerAge <= 0) {
			if (ageGate == null) {
				ageGate = FindObjectOfType<AgeGateMenuUI> ();
			}
			// With an age gate in the scene, the tutorial waits until its OnMenuClosed event sets
			// isAgeGateClosed.
			if (ageGate != null && GameSave.Instance.Data.PlayerSave.SessionsPlayed < 2) {
				ageGate.OnMenuClosed += HandleOnAgeGateClosed;
				StartCoroutine (WaitForAgeGate ());
			} else if (GameSave.Instance.Data.PlayerSave.SessionsPlayed < 2) {
				StartTutorial (0);
			}
		}
	}

	void OnDisable ()
	{
		if (ageGate != null) {
			ageGate.OnMenuClosed -= HandleOnAgeGateClosed;
		}
	}

	void HandleOnAgeGateClosed ()
	{
		isAgeGateClosed = true;
	}

	IEnumerator WaitForAgeGate ()
	{
		// Checks the flag each frame, so if the gate never closes, tutorial 0 never starts.
		yield return new WaitUntil (() => isAgeGateClosed);
		StartTutorial (0);
	}

	public void StartTutorial (int tutorialNum)
	{
		if (tutorialNum < 0 || tutorialNum >= tutorials.Length) {
			Debug.Log ("This tutorial number is out of range. The tutorial will not play.");
			return;
		}
		if (GameSave.Instance != null) {
			// A tutorial already in TutorialsPerformed returns before OnStart, so it plays only
			// once however often it is requested. Without a GameSave nothing is recorded, and the
			// tutorial can repeat.
			if (GameSave.Instance.Data.PlayerSave.TutorialsPerformed.Contains (tutorialNum)) {
				return;
			}
		}

		if (OnStart != null) {
			OnStart ();
		}

		currentTutorial = tutorialNum;
		currentPage = 0;
		// Every tutorial opens on page 0, and currentTutorial and currentPage are the values
		// NextPage later advances.
		text.text = tutorials [currentTutorial] [currentPage];
		anim.SetBool ("TurnOn", true);
		if (GameSave.Instance != null) {
			if (!GameSave.Instance.Data.PlayerSave.TutorialsPerformed.Contains (tutorialNum)) {
				// The tutorial is recorded as soon as its first page shows, so closing it early
				// still counts it as done.
				GameSave.Instance.Data.PlayerSave.TutorialsPerformed.Add (tutorialNum);
			}
		}

		if (GameSave.Instance != null && AmplitudeWrapper.Instance != null) {
			Dictionary<string, object> eventProperties = new Dictionary<string, object> ();
			// The count is read after the Add above, so when no tutorial was recorded before, the
			// logged count is 1.
			eventProperties.Add ("Tutorial Actions Performed", GameSave.Instance.Data.PlayerSave.TutorialsPerformed.Count);

			switch (tutorialNum) {
			case 0:
				AmplitudeWrapper.Instance.LogEvent ("T1 - Challenge Menu", eventProperties);
				break;
			case 1:
				AmplitudeWrapper.Instance.LogEvent ("T2 - Power-up Menu", eventProperties);
				break;
			case 2:
				AmplitudeWrapper.Instance.LogEvent ("T3 - Results Menu", eventProperties);
				break;
			case 3:
				AmplitudeWrapper.Instance.LogEvent ("T4 - Gacha Menu", eventProperties);
				break;
			case 4:
				AmplitudeWrapper.Instance.LogEvent ("T5 - Mega Challenge Unlocked", eventProperties);
				break;
			case 5:
				AmplitudeWrapper.Instance.LogEvent ("T6 - Mega Challenge Viewed", eventProperties);
				break;
			case 6:
				AmplitudeWrapper.Instance.LogEvent ("T7 - Avatar Creator Viewed", eventProperties);
				break;
			case 7:
				AmplitudeWrapper.Instance.LogEvent ("T8 - Endless Challenge Unlocked", eventProperties);
				break;
			case 8:
				AmplitudeWrapper.Instance.LogEvent ("T9 - Endless Challenge Viewed", eventProperties);
				break;
			default:
				break;
			}
		}
	}

	public void NextPage ()
	{
		// On the last page, a further call closes instead. For the 2-page tutorial 4, the first
		// call shows page 1 and the second closes.
		if (currentPage < tutorials[currentTutorial].Length - 1) {
			currentPage++;
			text.text = tutorials [currentTutorial] [currentPage];
		} else {
			Close ();
		}
	}

	public void Close ()
	{
		// Close leaves currentPage as it is; the next StartTutorial resets it.
		anim.SetBool ("TurnOn", false);
		if (OnEnd != null) {
			OnEnd ();
		}
	}
}
