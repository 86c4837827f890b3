/*
 * Runs the gacha screen. It slides the trunk display in or out as QuickNavUI switches menus, and
 * turns a click on one of the three car buttons into a draw from that car's trunk. A non-null draw
 * starts GachaRevealUI.Show, saves the game and raises OnItemReveal; a null draw shows the
 * IAPcoins panel instead. Closing the reveal restores the background and music, hides the reveal
 * and raises OnReturnFromReveal. Hide raises OnClosed 0.3 s after the slide-out begins, matching
 * that tween's length.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;


public class GachaUI : MonoBehaviour {


	public AnimatedRectTransform trunkDisplay;

	public Button lowRiderCar;
	public Button convertibleCar;
	public Button sportsCar;

	public GachaTrunk lowRiderCarTrunk;
	public GachaTrunk convertibleCarTrunk;
	public GachaTrunk sportsCarTrunk;

	public GachaRevealUI gachaRevealView;
	public Button gachaRevealCloseButton;

	public GameObject sunBurst;

	public GameObject IAPcoins;

	public delegate void VoidDelegate();
	public event VoidDelegate OnClosed;
	public event VoidDelegate OnItemReveal;
	public event VoidDelegate OnReturnFromReveal;

	public enum GachaCarType { LowRider, Convertible, SportsCar };

	/// <summary>
	/// Limits the tutorial to once per instance. It also needs fewer than 1 trunk opened and a
	/// PassengerTalker present.
	/// </summary>
	private bool gachaTutorialShown;

	private QuickNavUI navUI;

	private void Start() {
		lowRiderCar.onClick.AddListener(() => { HandleOnClickLowriderCar(); });
		convertibleCar.onClick.AddListener(() => { HandleOnClickConvertibleCar(); });
		sportsCar.onClick.AddListener(() => { HandleOnClickSportsCar(); });

		gachaRevealCloseButton.onClick.AddListener(() => { HandleOnClickGachaRevealClose(); });
	}

	private void OnEnable() {
		if(navUI == null) {
			navUI = FindObjectOfType<QuickNavUI>();
		}
		if(navUI != null) {
			navUI.OnShowChallengeMenu += Hide;
			navUI.OnShowGachaMenu += Show;
			navUI.OnShowPassengerMenu += Hide;
		}
	}

	private void OnDisable() {
		if(navUI != null) {
			navUI.OnShowChallengeMenu -= Hide;
			navUI.OnShowGachaMenu -= Show;
			navUI.OnShowPassengerMenu -= Hide;
		}
	}

	private void Show() {
		// Slides in after a 0.3 s delay.
		trunkDisplay.Restore(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0.3f, LeanTweenType.easeOutBack);
		if(GameSave.Instance != null && GameSave.Instance.Data.PlayerSave.NumOfTrunksOpened < 1 && !gachaTutorialShown) {
			if(PassengerTalker.Instance != null) {
				PassengerTalker.Instance.StartTutorial(3);
				gachaTutorialShown = true;
			}
		}
	}

	public void Hide() {
		StartCoroutine(DoHide());
	}

	IEnumerator DoHide() {
		trunkDisplay.Move(AnimatedRectTransform.AnimationDirection.Down, 0.3f, 0f, LeanTweenType.easeInBack);
		yield return Yielders.Get(0.3f);
		if(OnClosed != null) {
			OnClosed();
		}
	}


	private void HandleOnClickLowriderCar() {

		GachaItem item = lowRiderCarTrunk.GetItem(GachaCarType.LowRider);

		if(item != null) {
            gachaRevealView.Show(item, GachaCarType.LowRider);
			// Save runs right after the draw and before OnItemReveal, while the reveal coroutine
			// is still at its first wait.
			GameSave.Instance.Save();

			if(OnItemReveal != null) {
				OnItemReveal();
			}
		} else {
			IAPcoins.SetActive(true);
		}
	}

	private void HandleOnClickConvertibleCar() {

		GachaItem item = convertibleCarTrunk.GetItem(GachaCarType.Convertible);

		if(item != null) {
            gachaRevealView.Show(item, GachaCarType.Convertible);
			GameSave.Instance.Save();

			if(OnItemReveal != null) {
				OnItemReveal();
			}
		} else {
			IAPcoins.SetActive(true);
		}
	}

	private void HandleOnClickSportsCar() {

		GachaItem item = sportsCarTrunk.GetItem(GachaCarType.SportsCar);

		if(item != null) {
            gachaRevealView.Show(item, GachaCarType.SportsCar);
			GameSave.Instance.Save();

			if(OnItemReveal != null) {
				OnItemReveal();
			}
		} else {
			IAPcoins.SetActive(true);
		}
	}

	/// <summary>
	/// Order matters to listeners: gachaRevealView.Hide raises OnGachaRevealStateChanged(false), so
	/// the cars peek and re-enable their buttons, before OnReturnFromReveal lets the footer, the
	/// background strip and the unlock counts update.
	/// </summary>
	private void HandleOnClickGachaRevealClose() {

		if(BackgroundTransitioner.Instance != null)
		{
			BackgroundTransitioner.Instance.TransitionTo(BackgroundTransitioner.BackgroundType.MainMenu, 1f, 1f);
		}

		if(AudioManager.Instance != null)
		{
			AudioManager.Instance.LowerMusicVolume(false, 1f);
		}

		gachaRevealView.Hide();
		sunBurst.SetActive(false);
		if(OnReturnFromReveal != null) {
			OnReturnFromReveal();
		}
	}

}
