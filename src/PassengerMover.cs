/*
 * Single instance that places the passenger relative to the camera for each menu state and
 * switches its animation mode. Each public Position method writes an offset, a smoothing time and
 * a screen anchor into PositionObjectRelativeToCamera and records the new state. Tutorial start
 * moves the passenger to the talking spot, then raises its camera only after the age gate and the
 * loading screen have both gone. Tutorial end returns it to the state it held before talking. A
 * completed challenge set sends it back to the main menu.
 */
using UnityEngine;
using System.Collections;

public class PassengerMover : MonoBehaviour {
	public static PassengerMover Instance;
	public Passenger passenger;
	public PositionObjectRelativeToCamera passengerPosition;

	public Vector3 mainMenuOffset;
	public Vector3 prePostOffset;
	public Vector3 resultsOffset;
	public Vector3 offScreenMenuOffset;
	public Vector3 talkingOffset;
	public Vector3 passengerPreviewOffset;

	private GenericLoadingScreenUI genericLoadUI;
	private AgeGateMenuUI ageGateUI;
	/// <summary>
	/// Camera depth captured in Start; every position except talking and preview writes it back.
	/// </summary>
	private float startingDepth;
	private bool isGenericLoadShowing;
	/// <summary>
	/// Starts raised, so WaitForUI waits unless Awake finds a saved age or the gate reports that it
	/// closed.
	/// </summary>
	private bool isAgeGateShowing = true;

	public bool isTutorialActive { get; private set; }

	private Position lastPosition;
	private Position currentPosition;
	/// <summary>
	/// The setter remembers the previous state so HandleOnTutorialEnd can return to it.
	/// </summary>
	private Position CurrentPosition {
		get {
			return currentPosition;
		}
		set {
			// The getter is read before the overwrite, so lastPosition holds the state just left;
			// setting the same state twice makes both equal.
			lastPosition = CurrentPosition;
			currentPosition = value;
		}
	}

	private enum Position {
		MainMenu, PrePost, Results, Offscreen, Talking, PassengerPreview,
	}

	private void Awake() {
		if (Instance == null) {
			Instance = this;
		}
		else if ( Instance != this ) {
			Destroy( gameObject );
		}

		if (GameSave.Instance != null) {
			// A stored age of zero or less keeps the gate flag raised, and any positive age clears
			// it.
			if (GameSave.Instance.Data.PlayerSave.PlayerAge <= 0) {
				isAgeGateShowing = true;
			}
			else {
				isAgeGateShowing = false;
			}
		}
	}

	private void Start() {
		// Depth must be captured before MainMenuPosition, which writes startingDepth back to the
		// camera.
		startingDepth = passengerPosition.myCamera.depth;

		MainMenuPosition(0.1f);
	}

	private void OnEnable() {
		if (ChallengeManager.Instance) {
			ChallengeManager.Instance.OnChallengeSetComplete+= HandleOnChallengeSetComplete;
		}

		if ( PassengerTalker.Instance !=null) {
			PassengerTalker.Instance.OnStart += HandleOnTutorialStart;
			PassengerTalker.Instance.OnEnd += HandleOnTutorialEnd;
		}

		// Both screens are found once by search; OnDisable clears only the loading screen
		// reference, so only that one is searched for again on re-enable.
		if (genericLoadUI == null) {
			genericLoadUI = FindObjectOfType<GenericLoadingScreenUI>();
		}
		if (genericLoadUI != null ) {
			genericLoadUI.OnStateChanged += HandleOnGenericLoadUIShowing;
		}

		if (ageGateUI == null) {
			ageGateUI = FindObjectOfType<AgeGateMenuUI>();
		}
		if (ageGateUI != null) {
			ageGateUI.OnMenuClosed += HandleOnAgeGateClosed;
		}
	}

	private void OnDisable() {
		if (ChallengeManager.Instance) {
			ChallengeManager.Instance.OnChallengeSetComplete-= HandleOnChallengeSetComplete;
		}

		if ( PassengerTalker.Instance !=null) {
			PassengerTalker.Instance.OnStart -= HandleOnTutorialStart;
			PassengerTalker.Instance.OnEnd -= HandleOnTutorialEnd;
		}

		if (genericLoadUI != null ) {
			genericLoadUI.OnStateChanged -= HandleOnGenericLoadUIShowing;
			genericLoadUI = null;
		}

		if (ageGateUI != null) {
			ageGateUI.OnMenuClosed -= HandleOnAgeGateClosed;
		}
	}

	private void HandleOnChallengeSetComplete(bool wasSuccessful) {
		MainMenuPosition(1f);
	}

	private void HandleOnTutorialStart() {
		isTutorialActive = true;
		TalkingPosition(0.3f);

		// The camera raise is deferred until both blocking flags are false.
		StartCoroutine(WaitForUI());
	}

	private IEnumerator WaitForUI() {
		if (isAgeGateShowing) {
			// The age gate is waited out first and the loading screen second, so a loading screen
			// shown during the first wait is still waited for.
			yield return new WaitWhile(() => isAgeGateShowing);
		}
		if (isGenericLoadShowing) {
			yield return new WaitWhile(() => isGenericLoadShowing);
		}
		// If another position was chosen while waiting, the raise is skipped and that position's
		// depth stands.
		if (CurrentPosition == Position.Talking) {
			passengerPosition.myCamera.depth = 16f;
		}
	}

	private void HandleOnTutorialEnd() {
		// lastPosition is the state before TalkingPosition; if that state was talking or preview,
		// the passenger falls back to offscreen.
		if ( lastPosition == Position.MainMenu ) { MainMenuPosition(0.2f); }
		else if ( lastPosition== Position.PrePost ) { PrePostPosition(0.2f); }
		else if ( lastPosition== Position.Results ) { ResultsPosition(0.2f); }
		else { OffScreenMenuPosition(0.2f); }
		passengerPosition.myCamera.depth = startingDepth;
		isTutorialActive = false;
	}

	private void HandleOnGenericLoadUIShowing(bool isShowing) {
		isGenericLoadShowing = isShowing;
	}

	private void HandleOnAgeGateClosed () {
		isAgeGateShowing = false;
	}

	/// <summary>
	/// Each position method takes a smoothing time that defaults to 1; tutorial start uses 0.3 and
	/// tutorial end uses 0.2.
	/// </summary>
	public void MainMenuPosition(float smoothTime = 1f ) {
		passengerPosition.offset = mainMenuOffset;
		passengerPosition.cameraSmoothTime = smoothTime;
		passengerPosition.Position = PositionObjectRelativeToCamera.ScreenPosition.Bottom;

		CurrentPosition = Position.MainMenu;
		passengerPosition.myCamera.depth = startingDepth;
		passenger.IdleMode(true);
	}

	public void OffScreenMenuPosition(float smoothTime = 1f ) {
		passengerPosition.offset = offScreenMenuOffset;
		passengerPosition.cameraSmoothTime = smoothTime;
		passengerPosition.Position = PositionObjectRelativeToCamera.ScreenPosition.Bottom;

		CurrentPosition = Position.Offscreen;
		passengerPosition.myCamera.depth = startingDepth;
		passenger.DemoMode(false);
	}

	public void PrePostPosition(float smoothTime = 1f) {
		passengerPosition.offset = prePostOffset;
		passengerPosition.cameraSmoothTime = smoothTime;
		passengerPosition.Position = PositionObjectRelativeToCamera.ScreenPosition.Bottom;

		CurrentPosition = Position.PrePost;
		passengerPosition.myCamera.depth = startingDepth;
		passenger.DemoMode(false);
	}
	public void ResultsPosition(float smoothTime = 1f) {
		passengerPosition.offset = resultsOffset;
		passengerPosition.cameraSmoothTime = smoothTime;
		passengerPosition.Position = PositionObjectRelativeToCamera.ScreenPosition.Bottom;

		CurrentPosition = Position.Results;
		passengerPosition.myCamera.depth = startingDepth;
		passenger.PlayAnimation(Passenger.PassengerAnimation.Excited);
		passenger.DemoMode(false);
	}

	public void TalkingPosition(float smoothTime = 1f) {
		passengerPosition.offset = talkingOffset;
		passengerPosition.cameraSmoothTime = smoothTime;
		passengerPosition.Position = PositionObjectRelativeToCamera.ScreenPosition.Bottom;

		// Depth is left unchanged here; WaitForUI raises it to 16 later.
		CurrentPosition = Position.Talking;
		passenger.IdleMode(true);
	}

	public void PassengerPreviewPosition(float smoothTime = 1f) {
		passengerPosition.offset = passengerPreviewOffset;
		passengerPosition.cameraSmoothTime = smoothTime;
		passengerPosition.Position = PositionObjectRelativeToCamera.ScreenPosition.Bottom;

		CurrentPosition = Position.PassengerPreview;
		// Preview raises the camera to 16 at once, without waiting for the age gate or the loading
		// screen.
		passengerPosition.myCamera.depth = 16f;
		passenger.DemoMode(true);
	}
}
