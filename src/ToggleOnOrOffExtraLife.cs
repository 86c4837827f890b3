using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ToggleOnOrOffExtraLife : MonoBehaviour {

	public PlayChallengeSetOnClick startChallenge;

	public TextMeshProUGUI powerUpCount;
	public GameObject	IAPPowerUps;
	public GameObject countBG;
	public GameObject shopLabel;

	public Image[] lifeImages;

	public Sprite livesOffSprite;
	public Sprite livesOnSprite;
	public Sprite addLivesSprite;

	// All variable we need
	private ToggleButtonState colorToggle;
	private ChallengeMenuUI challengeMenu;
	private Button myButton;

	// Use this for initialization
	void Start () {
		myButton = this.GetComponent<Button> ();

		// Add listeners to handle the buttton
		myButton.onClick.AddListener(() => {
			HandleOnButtonClickCondition();
		});

		colorToggle = this.GetComponent<ToggleButtonState> ();

		// Call once to get correct amount
		HandleOnMyPurchaseSuccess ();

		// Set the challenge menu variable to know when the menu shuts off and turns on.
		challengeMenu = FindObjectOfType<ChallengeMenuUI> ();
		if (challengeMenu) {
			challengeMenu.OnInfoViewStateChanged += new ChallengeMenuUI.BoolDelegate (HandleOnChallengeInfoMenuStateChanged);
		}
	}

	void OnEnable () {
		// Listener for when the coins are entered and updated.
		if (PowerUpStoreUsingCoins.Instance != null) { 
			PowerUpStoreUsingCoins.Instance.OnExtraLifePurchaseSuccess += HandleOnMyPurchaseSuccess;
		}

		// Set the challenge menu variable to know when the menu shuts off and turns on.
		if (challengeMenu) {
			// OnEnable runs before Start, so on the first enable challengeMenu is null and Start
			// subscribes; later re-enables subscribe here after OnDisable removed it.
			challengeMenu.OnInfoViewStateChanged += new ChallengeMenuUI.BoolDelegate (HandleOnChallengeInfoMenuStateChanged);
		}
	}

	void OnDisable () {
		//need to do this to avoid callback errors that will occur even when the object is not around anymore
		if (PowerUpStoreUsingCoins.Instance != null) {
			PowerUpStoreUsingCoins.Instance.OnExtraLifePurchaseSuccess -= HandleOnMyPurchaseSuccess;
		}

		// Set the challenge menu variable to know when the menu shuts off and turns on.
		if (challengeMenu) {
			// Removing a new delegate instance works because delegates compare equal by target and
			// method.
			challengeMenu.OnInfoViewStateChanged -= new ChallengeMenuUI.BoolDelegate (HandleOnChallengeInfoMenuStateChanged);
		}
	}

	void HandleOnButtonClickCondition () {

		if (GameSave.Instance.Data.PlayerSave.ExtraLives > 0) {
			// If They have extra lives - we toggle
			startChallenge.isPowerExtraLifeActive = !startChallenge.isPowerExtraLifeActive;
			// Turn on the Extra Lives 
			if (startChallenge.isPowerExtraLifeActive) {
				SetLifeImages (true);
			}
			else {
				SetLifeImages (false);
			}
		}
		else {
			IAPPowerUps.SetActive(true);
		}
	}
 
	void HandleOnMyPurchaseSuccess () {

		// Get the count of extra lives
		if (GameSave.Instance != null) {
			if (GameSave.Instance.Data.PlayerSave.ExtraLives > 0) {
				countBG.SetActive (true);
				shopLabel.SetActive (false);
				powerUpCount.text = GameSave.Instance.Data.PlayerSave.ExtraLives.ToString ();
			
				// Turn Toggle ON
				colorToggle.shutOffToggle = false;
			} else {
				// With no lives the ToggleButtonState on this object stops flipping, since the
				// same click opens the shop instead.
				countBG.SetActive (false);
				shopLabel.SetActive (true);

				// Turn toggle OFF
				colorToggle.shutOffToggle = true;
			}

			// Set life images
			SetLifeImages (false);
		}
	}

	void SetLifeImages(bool onClick) {

		// Find out which challenge - regular/mega
		int lives = 0;
		// Without a current regular set, lives stays 0 even for mega or endless.
		if (GameSave.Instance != null && GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet != null)
		{
			if (startChallenge.isMegaChallenge) {
				lives = GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet.PlayerStartingLives;
			}
			else if (startChallenge.isEndlessChallenge) {
				lives = ChallengeManager.Instance.EndlessStartingLives;
			}
			else{
				lives = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet.PlayerStartingLives;
			}
		}

		// Checked against starting lives before the click bonus; exactly 5 disables the button,
		// any other count, including 0 with no current set, leaves it enabled.
		if (lives == 5) {
			myButton.interactable = false;
		}
		else {
			myButton.interactable = true;
		}

		// If we click on this toggle...add 1 life
		if (onClick) {
			lives++;
		}

		// Set the life images
		for (int i=0; i<lifeImages.Length; i++) {
			if ( i<lives ) {
				lifeImages[i].sprite = livesOnSprite;
				lifeImages[i].gameObject.SetActive(true);
			}
			else if (i == lives && !onClick) {
				lifeImages[i].sprite = addLivesSprite;
				lifeImages[i].gameObject.SetActive(true);
			}
			else {
				lifeImages[i].sprite = livesOffSprite;
				lifeImages[i].gameObject.SetActive(false);
			}
		}
	}

	void HandleOnChallengeInfoMenuStateChanged (bool state, ChallengeManager.ChallengeType challengeType) {
		// Refreshes only when the info view opens.
		if (state == true) {
			HandleOnMyPurchaseSuccess();
		}
	}
}
