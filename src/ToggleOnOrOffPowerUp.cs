using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The toggle of a game trimmer, speed down or coin doubler on the challenge info view: flips its flag
/// on the play button while the player holds one, and otherwise opens the power-up store.
/// </summary>
public class ToggleOnOrOffPowerUp : MonoBehaviour {

	public PlayChallengeSetOnClick startChallenge;
	public PowerupDefinition.PowerupType powerUpType;

	public TextMeshProUGUI powerUpCount;
	public GameObject	IAPPowerUps;
	public GameObject countBG;
	public GameObject shopLabel;

	// All variable we need
	private ToggleButtonState colorToggle;
	private ToggleButtonFrameColour frameToggle;
	private ChallengeMenuUI challengeMenu;

	// Use this for initialization
	void Start () {
		// Add listeners to handle the buttton
		this.GetComponent<Button> ().onClick.AddListener(() => {
			HandleOnButtonClickCondition();
		});

		colorToggle = this.GetComponent<ToggleButtonState> ();
		frameToggle = this.GetComponent<ToggleButtonFrameColour> ();

		// Call once to get correct amount
		HandleOnMyPurchaseSuccess ();

		// Set the challenge menu variable to know when the menu shuts off and turns on.
		challengeMenu = FindObjectOfType<ChallengeMenuUI> ();
		if (challengeMenu) {
			challengeMenu.OnInfoViewStateChanged += HandleOnChallengeInfoMenuStateChanged;
		}
	}

	void OnEnable () {
		// Listeners for when power-ups are bought with coins.
		if (PowerUpStoreUsingCoins.Instance != null) {
			PowerUpStoreUsingCoins.Instance.OnGameTrimmerPurchaseSuccess += HandleOnMyPurchaseSuccess;
			PowerUpStoreUsingCoins.Instance.OnSpeedDownPurchaseSuccess += HandleOnMyPurchaseSuccess;
		}

		if (challengeMenu) {
			challengeMenu.OnInfoViewStateChanged += HandleOnChallengeInfoMenuStateChanged;
		}
	}

	void OnDisable () {
		//need to do this to avoid callback errors that will occur even when the object is not around anymore
		if (PowerUpStoreUsingCoins.Instance != null) {
			PowerUpStoreUsingCoins.Instance.OnGameTrimmerPurchaseSuccess -= HandleOnMyPurchaseSuccess;
			PowerUpStoreUsingCoins.Instance.OnSpeedDownPurchaseSuccess -= HandleOnMyPurchaseSuccess;
		}

		if (challengeMenu) {
			challengeMenu.OnInfoViewStateChanged -= HandleOnChallengeInfoMenuStateChanged;
		}
	}

	int Count () {
		PlayerData player = GameSave.Instance.Data.PlayerSave;
		if (powerUpType == PowerupDefinition.PowerupType.GameTrimmer) {
			return player.GameTrimmers;
		}
		else if (powerUpType == PowerupDefinition.PowerupType.SpeedDown) {
			return player.SpeedDowns;
		}
		return player.CoinDoublers;
	}

	void HandleOnButtonClickCondition () {

		if (Count () > 0) {
			// If they hold one - we toggle
			if (powerUpType == PowerupDefinition.PowerupType.GameTrimmer) {
				startChallenge.isPowerGameTrimmerActive = !startChallenge.isPowerGameTrimmerActive;
			}
			else if (powerUpType == PowerupDefinition.PowerupType.SpeedDown) {
				startChallenge.isPowerSpeedDownActive = !startChallenge.isPowerSpeedDownActive;
			}
			else {
				startChallenge.isPowerCoinDoublerActive = !startChallenge.isPowerCoinDoublerActive;
			}
		}
		else {
			IAPPowerUps.SetActive(true);
		}
	}

	void HandleOnMyPurchaseSuccess () {

		// Get the count of this power-up
		if (GameSave.Instance != null) {
			int count = Count ();
			bool held = count > 0;
			countBG.SetActive (held);
			shopLabel.SetActive (!held);
			powerUpCount.text = count.ToString ();

			// With none held the toggle stops flipping, since the same click opens the shop instead.
			colorToggle.shutOffToggle = !held;
			frameToggle.shutOffToggle = !held;
		}
	}

	void HandleOnChallengeInfoMenuStateChanged (bool state, ChallengeManager.ChallengeType challengeType) {
		// Refreshes only when the info view opens.
		if (state == true) {
			HandleOnMyPurchaseSuccess();
		}
	}
}
