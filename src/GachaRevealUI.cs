/*
 * Plays the timed reveal of one gacha item. It resets the results popup, fills in the label, image
 * and rarity tag, decides whether the item is new, tells the matching car to open, and then steps
 * through audio cues and the popup scale-up on fixed waits in a coroutine. OnGachaRevealStarted
 * fires at the start, and OnGachaRevealStateChanged(true) fires after the popup has grown. Hide
 * stops the coroutine, shrinks the popup and fires the state event with false. isNewItem links the
 * setup to the later steps, deciding whether the unlock banner shows and when the rarity sound
 * plays.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;

public class GachaRevealUI : MonoBehaviour {

	public FakeScrollerCar lowrider;
	public FakeScrollerCar convertible;
	public FakeScrollerCar sportscar;

	public AnimatedRectTransform resultsPopup;

	public TextMeshProUGUI newLabelText;
	public GameObject uncommonLabel;
	public GameObject rareLabel;
	public GameObject veryRareLabel;
	public GameObject legendaryLabel;

	public TextMeshProUGUI itemLabel;
	public Image itemImage;
	public MicrogameLevelMeterUI levelMeter;

	public GameObject sunBurst;
	public GameObject unlock;

	public AudioSource myAudioSource;
	public AudioSource myAudioSource2;
	public AudioClip carRumblingAudio;
	public AudioClip trunkOpenAudio;
	public AudioClip presentOpenAudio;
	public AudioClip commonItemAudio;
	public AudioClip uncommonItemAudio;
	public AudioClip rareItemAudio;
	public AudioClip veryRareAudio;
	public AudioClip legendaryAudio;
	public AudioClip itemLevelUpAudio;

	/// <summary>
	/// Set only for microgames found in the save and for powerups. For any other item it keeps the
	/// value from the previous reveal.
	/// </summary>
	private bool isNewItem;

	public delegate void BoolDelegate(bool isActive);
	public event BoolDelegate OnGachaRevealStateChanged;

	public delegate void VoidDelegate();
	public event VoidDelegate OnGachaRevealStarted;


	private void OnEnable() {
		// levelMeter is used without a null check, so it must be assigned.
		levelMeter.OnLevelUp += HandleOnLevelUp;
	}

	private void OnDisable() {
		levelMeter.OnLevelUp -= HandleOnLevelUp;
	}

	public void Show(GachaItem item, GachaUI.GachaCarType carType) {
		StartCoroutine(DoShow(item, carType));
	}

	IEnumerator DoShow(GachaItem item, GachaUI.GachaCarType carType) {

		if(OnGachaRevealStarted != null) {
			OnGachaRevealStarted();
		}

		if(AudioManager.Instance != null)
		{
			AudioManager.Instance.LowerMusicVolume(true, 0.5f);
		}
		Microgame currentMicrogame = null;

		// A zero-duration restore and scale put the popup at its home position with zero size at
		// once, so a reveal stopped mid-tween does not leak into the next one.
		resultsPopup.Restore(AnimatedRectTransform.AnimationDirection.Left, 0f, 0f, LeanTweenType.linear);
		resultsPopup.Scale(Vector3.zero, 0f, 0f, LeanTweenType.linear);

		if(BackgroundTransitioner.Instance != null)
		{
			BackgroundTransitioner.Instance.TransitionTo(BackgroundTransitioner.BackgroundType.GachaOpen, 0.3f, 1f);
		}

		unlock.SetActive(false);

		if(GameSave.Instance != null) {
			if(item.Asset.Type == GachaAsset.GachaAssetType.Microgame)
			{

				MicrogameDefinition md = item.Asset as MicrogameDefinition;

				// Matches on ScenePath. If no entry matches, currentMicrogame stays null and
				// isNewItem keeps its earlier value.
				int foundIndex = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames.FindIndex(
					delegate(Microgame x) { return x.ScenePath == md.ScenePath; });

				if(foundIndex >= 0)
				{

					currentMicrogame = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames[foundIndex];

					// A count of 1 is treated as a first unlock: the meter is hidden and the
					// unlock banner shows later. Any other count sets up the meter for this
					// microgame.
					if(currentMicrogame.NumberOfTimesUnlocked == 1)
					{
						isNewItem = true;
						levelMeter.Enable(false);
					}
					else
					{
						isNewItem = false;
						levelMeter.Enable(true);
						levelMeter.SetUp(currentMicrogame);
					}

				}

				newLabelText.text = "GAME";

			} else if (item.Asset.Type == GachaAsset.GachaAssetType.Powerup) {
				isNewItem = false;
				levelMeter.Enable(false);
				newLabelText.text = "POWER";
			}
		}

		itemImage.sprite = item.Asset.GachaSprite;
		itemLabel.text = item.Asset.UnlocalizedName;

		// At most one rarity tag is switched on. Common, or any rarity not listed, shows none.
		if(item.Asset.RarityLabel == GachaAsset.Rarity.Uncommon) {
			uncommonLabel.SetActive(true);
			rareLabel.SetActive(false);
			veryRareLabel.SetActive(false);
			legendaryLabel.SetActive(false);
		} else if(item.Asset.RarityLabel == GachaAsset.Rarity.Rare) {
			uncommonLabel.SetActive(false);
			rareLabel.SetActive(true);
			veryRareLabel.SetActive(false);
			legendaryLabel.SetActive(false);
		}  else if(item.Asset.RarityLabel == GachaAsset.Rarity.VeryRare) {
			uncommonLabel.SetActive(false);
			rareLabel.SetActive(false);
			veryRareLabel.SetActive(true);
			legendaryLabel.SetActive(false);
		}  else if(item.Asset.RarityLabel == GachaAsset.Rarity.Legendary) {
			uncommonLabel.SetActive(false);
			rareLabel.SetActive(false);
			veryRareLabel.SetActive(false);
			legendaryLabel.SetActive(true);
		} else {
			uncommonLabel.SetActive(false);
			rareLabel.SetActive(false);
			veryRareLabel.SetActive(false);
			legendaryLabel.SetActive(false);
		}

		if(carType == GachaUI.GachaCarType.LowRider) {
			lowrider.Open(item.Asset.RarityLabel);
		}
		else if(carType == GachaUI.GachaCarType.Convertible) {
			convertible.Open(item.Asset.RarityLabel);
		}
		else if(carType == GachaUI.GachaCarType.SportsCar) {
			sportscar.Open(item.Asset.RarityLabel);
		}

		// Timeline: rumble at 0.3 s, trunk sound at 1.5 s, sunburst and present sound at 2.2 s,
		// then at 3.0 s the rarity sound or unlock banner and the popup scale-up.
		yield return Yielders.Get(0.3f);

		myAudioSource.clip = carRumblingAudio;
		myAudioSource.Play();

		yield return Yielders.Get(1.2f);

		myAudioSource2.clip = trunkOpenAudio;
		myAudioSource2.Play();

		yield return Yielders.Get(0.7f);

		sunBurst.SetActive(true);

		myAudioSource2.clip = presentOpenAudio;
		myAudioSource2.Play();

		yield return Yielders.Get(0.8f);

		// Wait after the popup before the meter animates. Rare waits 1.5 s, VeryRare 1.1 s and
		// Legendary 2.1 s. New items always wait 0.7 s, because the branch that changes the wait
		// is skipped for them.
		float raritySoundDelayAmount = 0.7f;

		if(isNewItem) {
			unlock.SetActive(true);
		} else {

			if(item.Asset.RarityLabel == GachaAsset.Rarity.Uncommon) {
				myAudioSource.clip = uncommonItemAudio;
			} else if(item.Asset.RarityLabel == GachaAsset.Rarity.Rare) {
				myAudioSource.clip = rareItemAudio;
				raritySoundDelayAmount = 1.5f;
			} else if(item.Asset.RarityLabel == GachaAsset.Rarity.VeryRare) {
				myAudioSource.clip = veryRareAudio;
				raritySoundDelayAmount = 1.1f;
			} else if(item.Asset.RarityLabel == GachaAsset.Rarity.Legendary) {
				myAudioSource.clip = legendaryAudio;
				raritySoundDelayAmount = 2.1f;
			} else {
				myAudioSource.clip = commonItemAudio;
			}

			myAudioSource.Play();

		}

		resultsPopup.ScaleRestore(0.3f, 0f, LeanTweenType.easeOutBack);

		yield return Yielders.Get(0.3f);

		if(OnGachaRevealStateChanged != null) {
			OnGachaRevealStateChanged(true);
		}

		yield return Yielders.Get(raritySoundDelayAmount);

		// Only repeat microgame unlocks animate the meter; the meter's level-up event then plays
		// itemLevelUpAudio.
		if(item.Asset.Type == GachaAsset.GachaAssetType.Microgame && !isNewItem) {
			levelMeter.Animate(currentMicrogame);
		}

		yield return Yielders.Get(0.7f);

		// For new items the rarity sound plays here, 1.7 s after the popup scale-up begins: the
		// 0.3, 0.7 and 0.7 s waits.
		if(isNewItem) {

			if(item.Asset.RarityLabel == GachaAsset.Rarity.Uncommon) {
				myAudioSource.clip = uncommonItemAudio;
			} else if(item.Asset.RarityLabel == GachaAsset.Rarity.Rare) {
				myAudioSource.clip = rareItemAudio;
			} else if(item.Asset.RarityLabel == GachaAsset.Rarity.VeryRare) {
				myAudioSource.clip = veryRareAudio;
			} else if(item.Asset.RarityLabel == GachaAsset.Rarity.Legendary) {
				myAudioSource.clip = legendaryAudio;
			} else {
				myAudioSource.clip = commonItemAudio;
			}

			myAudioSource.Play();

		}
	}

	private void HandleOnLevelUp() {
		myAudioSource.clip = itemLevelUpAudio;
		myAudioSource.Play();
	}

	public void Hide() {

		// Stops DoShow at whatever wait it has reached, so its remaining sounds and events do not
		// fire after closing.
		StopAllCoroutines();

		resultsPopup.Scale(Vector3.zero, 0.1f, 0f, LeanTweenType.linear);

		levelMeter.Enable(false);

		if(OnGachaRevealStateChanged != null) {
			OnGachaRevealStateChanged(false);
		}

		// Submitted with 100f on every Hide once all three trunk-open counts are above zero.
		if(LeaderboardManager.Instance != null && GameSave.Instance != null &&
			GameSave.Instance.Data.PlayerSave.NumOfLowRiderTrunksOpened > 0 &&
			GameSave.Instance.Data.PlayerSave.NumOfConvertibleTrunksOpened > 0 &&
			GameSave.Instance.Data.PlayerSave.NumOfSportsCarTrunksOpened > 0)
		{
			LeaderboardManager.Instance.SubmitAchievement(LeaderboardManager.AchievementName.OpenEachCarTrunk, 100f);
		}

	}


}
