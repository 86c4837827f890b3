/*
 * Runs the navigation bar that switches between the challenge, gacha and passenger menus. The
 * State setter is the one place that maps a NavBarState to button interactability, highlights and
 * the OnStateChanged event. Button clicks, gacha reveal events, the challenge info view and
 * FakeScroller focus changes all go through it. Clicks are throttled by IsTimeBlocked, and a
 * scroller animation sets QuietDisabled for its duration, then restores the state saved on entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickNavUI : MonoBehaviour
{
	public delegate void VoidDelegate();
	public event VoidDelegate OnShowChallengeMenu;
	public event VoidDelegate OnShowGachaMenu;
	public event VoidDelegate OnShowPassengerMenu;
	public delegate void StateDelegate (NavBarState state);
	public event StateDelegate OnStateChanged;

	/// <summary>
	/// QuietDisabled blocks the buttons but keeps the current highlight, while Disabled also clears
	/// every highlight.
	/// </summary>
	public enum NavBarState
	{
		GachaMenuOn,
		ChallengeMenuOn,
		PassengerMenuOn,
		Disabled,
		QuietDisabled
	}

	public AnimatedRectTransform navMenu;
	public Button challengeMenuButton;
	public Button gachaMenuButton;
	public Button passengerMenuButton;
	public QuickNavUIButton challengeNav;
	public QuickNavUIButton gachaNav;
	public QuickNavUIButton passengerNav;

	public float timeOutTime = 0.4f;

	private ChallengeMenuUI challengeMenuUI;
	private GachaUI gachaUI;
	private FakeScroller[] fakeScrollers;
	private float timeOutStartTime;
	private NavBarState state;
	private NavBarState lastNonQuietDisabledState;

	NavBarState State {
		get {
			return state;
		}
		set {
			// The previous state is saved only when entering QuietDisabled. If scroll events nest,
			// the second QuietDisabled keeps the state saved by the first.
			if (value == NavBarState.QuietDisabled && state != NavBarState.QuietDisabled) {
				lastNonQuietDisabledState = state;
			}
			state = value;
			// The open menu's own button is made non-interactable, so it cannot be selected again.
			if (state == NavBarState.ChallengeMenuOn) {
				challengeMenuButton.interactable = false;
				gachaMenuButton.interactable = true;
				passengerMenuButton.interactable = true;
				challengeNav.Select (true);
				gachaNav.Select (false);
				passengerNav.Select (false);
			} else if (state == NavBarState.GachaMenuOn) {
				challengeMenuButton.interactable = true;
				gachaMenuButton.interactable = false;
				passengerMenuButton.interactable = true;
				challengeNav.Select (false);
				gachaNav.Select (true);
				passengerNav.Select (false);
			} else if (state == NavBarState.PassengerMenuOn) {
				challengeMenuButton.interactable = true;
				gachaMenuButton.interactable = true;
				passengerMenuButton.interactable = false;
				challengeNav.Select (false);
				gachaNav.Select (false);
				passengerNav.Select (true);
			} else if (state == NavBarState.Disabled) {
				challengeMenuButton.interactable = false;
				gachaMenuButton.interactable = false;
				passengerMenuButton.interactable = false;
				challengeNav.Select (false);
				gachaNav.Select (false);
				passengerNav.Select (false);
			} else if (state == NavBarState.QuietDisabled) {
				challengeMenuButton.interactable = false;
				gachaMenuButton.interactable = false;
				passengerMenuButton.interactable = false;
			}
			if (OnStateChanged != null) {
				OnStateChanged (state);
			}
		}
	}

	void Start ()
	{
		challengeMenuButton.onClick.AddListener (() => {
			ChallengeMenuButtonClicked ();
		});
		gachaMenuButton.onClick.AddListener (() => {
			GachaMenuButtonClicked ();
		});
		passengerMenuButton.onClick.AddListener (() => {
			PassengerMenuButtonClicked ();
		});
		// Seeding lastNonQuietDisabledState means a scroller that finishes before any
		// QuietDisabled restores ChallengeMenuOn.
		State = NavBarState.ChallengeMenuOn;
		lastNonQuietDisabledState = State;
	}

	void OnEnable ()
	{
		if (challengeMenuUI == null) {
			challengeMenuUI = FindObjectOfType<ChallengeMenuUI> ();
		}
		if (challengeMenuUI != null) {
			challengeMenuUI.OnInfoViewStateChanged += HandleOnChallengeInfoMenuStateChanged;
		}
		if (gachaUI == null) {
			gachaUI = FindObjectOfType<GachaUI> ();
		}
		if (gachaUI != null) {
			gachaUI.OnItemReveal += HandleOnGachaItemReveal;
			gachaUI.OnReturnFromReveal += HandleOnReturnFromGachaReveal;
		}
		// The lookups run only while the references are null, so later enables reuse the objects
		// found the first time.
		if (fakeScrollers == null) {
			fakeScrollers = FindObjectsOfType<FakeScroller> ();
		}
		if (fakeScrollers.Length > 0) {
			for (int i = 0; i < fakeScrollers.Length; i++) {
				fakeScrollers [i].OnObjectLostFocus += HandleOnFakeScrollerAnimate;
				fakeScrollers [i].OnNewObjectInFocus += HandleOnFakeScrollerDoneAnimating;
			}
		}
	}

	void OnDisable ()
	{
		if (challengeMenuUI != null) {
			challengeMenuUI.OnInfoViewStateChanged -= HandleOnChallengeInfoMenuStateChanged;
		}
		if (gachaUI != null) {
			gachaUI.OnItemReveal -= HandleOnGachaItemReveal;
			gachaUI.OnReturnFromReveal -= HandleOnReturnFromGachaReveal;
		}
		if (fakeScrollers != null) {
			for (int i = 0; i < fakeScrollers.Length; i++) {
				fakeScrollers [i].OnObjectLostFocus -= HandleOnFakeScrollerAnimate;
				fakeScrollers [i].OnNewObjectInFocus -= HandleOnFakeScrollerDoneAnimating;
			}
		}
	}

	void HandleOnFakeScrollerAnimate (GameObject go)
	{
		// The matching OnNewObjectInFocus restores the state saved on entering QuietDisabled.
		State = NavBarState.QuietDisabled;
	}

	void HandleOnFakeScrollerDoneAnimating (GameObject go)
	{
		// If the bar was Disabled when scrolling began, this restores Disabled rather than a menu
		// state.
		State = lastNonQuietDisabledState;
	}

	void ChallengeMenuButtonClicked ()
	{
		if (!IsTimeBlocked ()) {
			// The state changes before the event fires, so OnShowChallengeMenu handlers see the
			// new state already applied.
			State = NavBarState.ChallengeMenuOn;
			if (OnShowChallengeMenu != null) {
				OnShowChallengeMenu ();
			}
		}
	}

	void GachaMenuButtonClicked ()
	{
		if (!IsTimeBlocked ()) {
			State = NavBarState.GachaMenuOn;

			if (OnShowGachaMenu != null) {
				OnShowGachaMenu ();
			}
		}
	}

	void PassengerMenuButtonClicked ()
	{
		if (!IsTimeBlocked ()) {
			State = NavBarState.PassengerMenuOn;
			if (OnShowPassengerMenu != null) {
				OnShowPassengerMenu ();
			}
		}
	}

	void HandleOnGachaItemReveal () 
	{
		HideSelf ();
	}

	void HandleOnReturnFromGachaReveal ()
	{
		// Returning from a reveal always lands on the gacha state.
		ShowSelf (NavBarState.GachaMenuOn);
	}

	void HandleOnChallengeInfoMenuStateChanged (bool state, ChallengeManager.ChallengeType challengeType)
	{
		if (state) {
			HideSelf ();
		} else {
			// Closing the info view returns to ChallengeMenuOn whatever the state was before it
			// opened.
			ShowSelf (NavBarState.ChallengeMenuOn);
		}
	}

	void HideSelf ()
	{
		// Hiding slides the bar down over 1.5 seconds, but disables every button at once rather
		// than after the slide.
		navMenu.Move (AnimatedRectTransform.AnimationDirection.Down, 1.5f, 0.0f, LeanTweenType.linear);
		State = NavBarState.Disabled;
	}

	void ShowSelf (NavBarState newState)
	{
		navMenu.Restore (AnimatedRectTransform.AnimationDirection.Down, 0.6f, 0.0f, LeanTweenType.linear);
		State = newState;
	}

	bool IsTimeBlocked ()
	{
		// Only an accepted click restarts the window. With timeOutTime 0.4, clicks at 1.0, 1.3 and
		// 1.5 seconds are accepted, blocked and accepted. Because timeOutStartTime begins at zero,
		// clicks in the first 0.4 seconds of play are blocked too.
		if ((Time.time - timeOutStartTime) < timeOutTime) {
			return true;
		} else {
			timeOutStartTime = Time.time;
		}
		return false;
	}
}
