/*
 * Switches the challenge screen between the challenge-type menu and the challenge start menu.
 * Choosing a normal, mega or endless challenge slides the type menu down and out and the start
 * menu in. It also sets the play button's mode flags, shows or hides the power-up panels, and
 * raises OnInfoViewStateChanged so other menu parts can react; the back button reverses this.
 * Event subscriptions to QuickNavUI, MainMenuHeaderUI and FakeScroller are made in OnEnable and
 * removed in OnDisable. Whether mega challenges are locked comes from GameSave's
 * ChallengeSetsUntilUnlock, and PassengerTalker tutorials are guarded by flags on this instance.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChallengeMenuUI : MonoBehaviour {
  /// <summary>
  /// The bool says whether the start (info) view is now open; the type says which challenge opened
  /// it, or None when it closes.
  /// </summary>
  public delegate void BoolDelegate(bool isInfoViewVisible, ChallengeManager.ChallengeType challengeType);
  public event BoolDelegate OnInfoViewStateChanged;
  public Button startChallengeSetButton;
  public Button startMegaChallengeSetButton;
  public Button megaChallengeLockedButton;
  public Button startEndlessChallengeSetButton;
  public GameObject megaChallengeLockedDisplay;
  public TextMeshProUGUI popupGamesUntilUnlocked;
  public AnimatedRectTransform selectChallengeTypeMenu;
  public AnimatedRectTransform challengeStartMenu;
  public GameObject megaChallengeLockedPopup;
  public PlayChallengeSetOnClick playButton;
  public FakeScroller fakeScroller;
  public GameObject powerUpGameTrimmerUI;
  public GameObject powerUpTopScoreUI;
  public GameObject powerUpTopScoreUIAndroid;
  QuickNavUI navUI;
  MainMenuHeaderUI headerUI;
  /// <summary>
  /// These flags are private and not serialized, so each tutorial shows at most once per component
  /// instance, not once per saved game.
  /// </summary>
  bool powerUpTutorialShown;
  bool megaChallengeTutorialShown;
  bool megaChallengeViewedTutorialShown;
  /// <summary>
  /// Set only after the mega-unlock tutorial has started, so the "mega challenge viewed" tutorial
  /// can follow it but never come first.
  /// </summary>
  private bool checkForScroll;

  void Start() {
    // Both mega buttons share one handler, which checks the lock again on every click.
    startChallengeSetButton.onClick.AddListener(() => { HandleOnClickChallenge(); });
    startMegaChallengeSetButton.onClick.AddListener(() => { HandleOnClickMegaChallenge(); });
    megaChallengeLockedButton.onClick.AddListener(() => { HandleOnClickMegaChallenge(); });
    startEndlessChallengeSetButton.onClick.AddListener(() => { HandleOnClickEndlessChallenge(); });
    megaChallengeLockedPopup.SetActive(false);
  }

  void OnEnable() {
    // Runs on both enable and disable, so the lock overlay and the remaining count match the save
    // whenever the menu is shown again.
    DetermineMegaChallengeLocked();

    if (navUI == null) {
      // The lookup result is kept. If no QuickNavUI is in the scene, it is searched for again on
      // the next enable.
      navUI = FindObjectOfType<QuickNavUI>();
    }
    if (navUI != null) {
      navUI.OnShowChallengeMenu += HandleOnShowChallengeMenu;
      navUI.OnShowGachaMenu += HandleOnHideChallengeMenu;
      navUI.OnShowPassengerMenu += HandleOnHideChallengeMenu;
    }

    if (headerUI == null) {
      headerUI = FindObjectOfType<MainMenuHeaderUI>();
    }
    if (headerUI != null) {
      headerUI.OnChallengeDetailsButtonClicked += HandleOnClickBackButton;
    }

    if(fakeScroller != null) {
      fakeScroller.OnNewObjectInFocus += HandleOnFakeScrollerScrolled;
    }
  }

  void OnDisable() {
    DetermineMegaChallengeLocked();

    if (navUI != null) {
      navUI.OnShowChallengeMenu -= HandleOnShowChallengeMenu;
      navUI.OnShowGachaMenu -= HandleOnHideChallengeMenu;
      navUI.OnShowPassengerMenu -= HandleOnHideChallengeMenu;
    }

    if (headerUI != null) {
      headerUI.OnChallengeDetailsButtonClicked -= HandleOnClickBackButton;
    }

    if(fakeScroller != null) {
      fakeScroller.OnNewObjectInFocus -= HandleOnFakeScrollerScrolled;
    }
  }

  void HandleOnShowChallengeMenu() {
    // The 0.5 s delay lets the 0.3 s slide-out of another panel finish before this one enters.
    selectChallengeTypeMenu.Restore(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0.5f, LeanTweenType.easeOutBack);
  }

  void HandleOnHideChallengeMenu() {
    selectChallengeTypeMenu.Move(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0f, LeanTweenType.easeInBack);
  }

  void HandleOnClickChallenge() {
    //Animate Challenge Type Menu out
    selectChallengeTypeMenu.Move(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0f, LeanTweenType.easeInBack);
    //Animate Start Menu in
    challengeStartMenu.Restore(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0.5f, LeanTweenType.easeOutBack);
    //Turn on Power Up UI
    powerUpGameTrimmerUI.SetActive(true);
    // Top-score power-ups are hidden for normal challenges; only the trimmer panel is shown.
    powerUpTopScoreUI.SetActive(false);
    powerUpTopScoreUIAndroid.SetActive(false);
    //Set Mega Challenge Or Endless
    playButton.isMegaChallenge = false;
    playButton.isEndlessChallenge = false;

    //Trigger First Powerup tutorial
    if (GameSave.Instance != null && GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsPlayed < 1 && !powerUpTutorialShown) {
			if(PassengerTalker.Instance != null) {
        PassengerTalker.Instance.StartTutorial(PassengerTalker.PassengerResponses.FirstPowerup);
        powerUpTutorialShown = true;
      }
    }
    //Tell Main Menu Sphere and Background to Move
    if (OnInfoViewStateChanged != null) {
      OnInfoViewStateChanged(true, ChallengeManager.ChallengeType.Normal);
    }
  }

  void HandleOnClickMegaChallenge() {
    if (GameSave.Instance != null) {
      // Zero or less means unlocked. Otherwise only the locked popup opens, and if there is no
      // GameSave the click does nothing.
      if (GameSave.Instance.Data.MegaChallengeSetSave.ChallengeSetsUntilUnlock <= 0) {
        //Animate Challenge Type Menu out
        selectChallengeTypeMenu.Move(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0f, LeanTweenType.easeInBack);
        //Animate Start Menu in
        challengeStartMenu.Restore(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0.5f, LeanTweenType.easeOutBack);
        //Turn on Power Up UI
        powerUpGameTrimmerUI.SetActive(true);
        powerUpTopScoreUI.SetActive(false);
        powerUpTopScoreUIAndroid.SetActive(false);
        //SetMegaChallenge
        playButton.isMegaChallenge = true;
        playButton.isEndlessChallenge = false;

        //Tell Main Menu Sphere and Background to Move
        if (OnInfoViewStateChanged != null) {
          OnInfoViewStateChanged(true, ChallengeManager.ChallengeType.Mega);
        }
      } else {
        megaChallengeLockedPopup.SetActive(true);
      }
    }
  }

  void HandleOnClickEndlessChallenge() {
    //Animate Challenge Type Menu out
    selectChallengeTypeMenu.Move(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0f, LeanTweenType.easeInBack);
    //Animate Start Menu in
    challengeStartMenu.Restore(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0.5f, LeanTweenType.easeOutBack);
    //Turn off Trimmer Power Up
    powerUpGameTrimmerUI.SetActive(false);
    powerUpTopScoreUIAndroid.SetActive(true);

    //Set Endless Challenge
    playButton.isMegaChallenge = false;
    playButton.isEndlessChallenge = true;
    //Tell Main Menu Sphere and Background to Move
    if (OnInfoViewStateChanged != null) {
      OnInfoViewStateChanged(true, ChallengeManager.ChallengeType.Endless);
    }
  }

  void HandleOnClickBackButton() {
    //Animate Challenge Start Menu Out
    challengeStartMenu.Move(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0f, LeanTweenType.easeInBack);
    //Animate Back in Challenge Type Menu
    selectChallengeTypeMenu.Restore(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0.5f, LeanTweenType.easeOutBack);
    //Tell Main Menu Sphere and Background to Move
    if (OnInfoViewStateChanged != null) {
      // False with None tells listeners the start view has closed and no challenge type is
      // selected.
      OnInfoViewStateChanged(false, ChallengeManager.ChallengeType.None);
    }
  }

  void HandleOnFakeScrollerScrolled(GameObject focusObj) {
    // The focused object is matched by its GameObject name, so renaming that button in the scene
    // would stop this tutorial from firing.
    if (checkForScroll && PassengerTalker.Instance != null &&
      focusObj != null && focusObj.name.Equals("Start Mega Challenge Set") && !megaChallengeViewedTutorialShown) {
      PassengerTalker.Instance.StartTutorial(PassengerTalker.PassengerResponses.FirstMegaChallengeViewed);
      megaChallengeViewedTutorialShown = true;
      checkForScroll = false;
    }
  }

  /// <summary>
  /// When unlocked, hides the lock overlay and, before any mega set has been played, starts the
  /// unlock tutorial. When locked, shows the count; for example, 3 sets remaining shows "3".
  /// </summary>
  void DetermineMegaChallengeLocked() {
    if (GameSave.Instance != null) {
      if (GameSave.Instance.Data.MegaChallengeSetSave.ChallengeSetsUntilUnlock <= 0) {
        megaChallengeLockedDisplay.SetActive(false);
        if (GameSave.Instance.Data.MegaChallengeSetSave.TotalNumberOfMegaChallengeSetsPlayed < 1 && !megaChallengeTutorialShown) {
          if (PassengerTalker.Instance != null) {
            PassengerTalker.Instance.StartTutorial(PassengerTalker.PassengerResponses.FirstMegaChallengeUnlocked);
            megaChallengeTutorialShown = true;
            checkForScroll = true;
          }
        }
      } else {
        megaChallengeLockedDisplay.SetActive(true);
        popupGamesUntilUnlocked.text = GameSave.Instance.Data.MegaChallengeSetSave.ChallengeSetsUntilUnlock.ToString();
      }
    }
  }
}
