using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rate the app UI.  This covers first time rating validation, rate, and timer to pop up again
/// This will also pop up again on a per app version basis
/// If the rating request is to pop up, all values get reset to zero.  
/// </summary>
public class RateTheAppMenuUI : MonoBehaviour {

	// Variables
	public Button noButton;
	public Button yesButton;
	public Button laterButton;

	/// <summary>
	/// Built in Start before the listeners are attached, so any click finds the store link already
	/// set.
	/// </summary>
	private string link;

	/// <summary>
	/// When you change the app ID in itunes connect, you need to update it here.
	/// </summary>
	/* HOW TO FIND Apple app ID:
	 * 1.  Go to itunes connect, My Apps.
	 * 2.  Select your game.
	 * 3.  Go to Apple Information
	 * 4.  The apple ID will be listed under General Information.
	 * */
	public string appleStoreID = "YOUR_APPLE_STORE_ID";
	public string googlePlayBundle = "com.fenvenix.drivingmecrazy";

	// Use this for initialization
	void Start () {

		// Links and values
		link = "http://play.google.com/store/apps/details?id=" + googlePlayBundle;

		// Add listeners
		noButton.onClick.AddListener(() => 
		                             {
			HandleOnClickButtonNo();
		});

		// If the player is cool enough to give us a rating
		yesButton.onClick.AddListener(() => 
		                              {
			HandleOnClickButtonYes();
		});
		
		// If they want more time...HAVE MORE TIME!!! hahahahha
		laterButton.onClick.AddListener(() => 
		                                {
			HandleOnClickButtonLater();
		});

	}

	/// <summary>
	/// Counts every time the prompt is shown; this file only writes the count to disk when a button
	/// press reaches ResetValues.
	/// </summary>
	void OnEnable() {

		if (GameSave.Instance != null) {
			GameSave.Instance.Data.PlayerSave.NumOfRatingPromptsThisVersion += 1;
		}

	}
	
	/// <summary>
	/// Yes opens the store page even when no save exists; only the save updates are skipped in that
	/// case.
	/// </summary>
	void HandleOnClickButtonYes() {

		// Check to start the rate again after version number update.
		if (GameSave.Instance != null) {
			// Stop showing the player until we say so
			GameSave.Instance.Data.PlayerSave.NoMoreRate = true;

			// Save the players rating 
			if (!GameSave.Instance.Data.PlayerSave.HasPlayerSelectedYesToRateThisVersion) {
				// The flag makes this count rise at most once per version, however many times Yes
				// is pressed.
				GameSave.Instance.Data.PlayerSave.NumOfVersionsPlayerRatedAppOn += 1;
				GameSave.Instance.Data.PlayerSave.HasPlayerSelectedYesToRateThisVersion = true;
			}
			
			// Reset values
			ResetValues();
		}

		// Logged after ResetValues, so Versions Prompt Seen already includes the current version
		// on its first dismissal there.
		if (AmplitudeWrapper.Instance != null) {
			var eventProperties = new System.Collections.Generic.Dictionary<string, object>();
			eventProperties.Add("Response", "Yes");
			eventProperties.Add("Prompts Displayed", GameSave.Instance.Data.PlayerSave.NumOfRatingPromptsThisVersion);
			eventProperties.Add("Versions Prompt Seen", GameSave.Instance.Data.PlayerSave.NumOfVersionsRatingPromptSeenOn);
			eventProperties.Add("Versions Rating Selected", GameSave.Instance.Data.PlayerSave.NumOfVersionsPlayerRatedAppOn);
			AmplitudeWrapper.Instance.LogEvent("Rating Displayed", eventProperties);
		}

		// Using rate its own link
		Application.OpenURL(link);

	}

	/// <summary>
	/// No stops further prompts through NoMoreRate but leaves the per-version Yes tally unchanged.
	/// </summary>
	void HandleOnClickButtonNo() {

		// Check to start the rate again after version number update.
		if (GameSave.Instance != null) {
			// DO not bother with further popup for the version
			GameSave.Instance.Data.PlayerSave.NoMoreRate = true;

			// Reset all values
			ResetValues();
		}

		if (AmplitudeWrapper.Instance != null) {
			var eventProperties = new System.Collections.Generic.Dictionary<string, object>();
			eventProperties.Add("Response", "Do Not Ask");
			eventProperties.Add("Prompts Displayed", GameSave.Instance.Data.PlayerSave.NumOfRatingPromptsThisVersion);
			eventProperties.Add("Versions Prompt Seen", GameSave.Instance.Data.PlayerSave.NumOfVersionsRatingPromptSeenOn);
			eventProperties.Add("Versions Rating Selected", GameSave.Instance.Data.PlayerSave.NumOfVersionsPlayerRatedAppOn);
			AmplitudeWrapper.Instance.LogEvent("Rating Displayed", eventProperties);
		}

	}

	/// <summary>
	/// Later clears NoMoreRate so the prompt may return; ResetValues zeroes the trigger counters
	/// and restarts the wait from now.
	/// </summary>
	void HandleOnClickButtonLater() {

		// Check to start the rate again after version number update.
		if (GameSave.Instance != null) {
			// Set back to false just in case.
			GameSave.Instance.Data.PlayerSave.NoMoreRate = false;

			// Reset all values
			ResetValues();
		}

		if (AmplitudeWrapper.Instance != null) {
			var eventProperties = new System.Collections.Generic.Dictionary<string, object>();
			eventProperties.Add("Response", "Later");
			eventProperties.Add("Prompts Displayed", GameSave.Instance.Data.PlayerSave.NumOfRatingPromptsThisVersion);
			eventProperties.Add("Versions Prompt Seen", GameSave.Instance.Data.PlayerSave.NumOfVersionsRatingPromptSeenOn);
			eventProperties.Add("Versions Rating Selected", GameSave.Instance.Data.PlayerSave.NumOfVersionsPlayerRatedAppOn);
			AmplitudeWrapper.Instance.LogEvent("Rating Displayed", eventProperties);
		}

	}

	/// <summary>
	/// Reset the player save values
	/// </summary>
	void ResetValues () {

		// Reset pop up trigger number values back to zero
		GameSave.Instance.Data.PlayerSave.NumOfSessionSinceLastRate = 0;
		// All three responses share this reset. The version check below must read
		// VersionNumberOfLastRate before it is overwritten: last rate on version A, now on B, adds
		// one and stores B, so a later dismissal on B adds nothing.
		GameSave.Instance.Data.PlayerSave.NumOfChallengeSinceLastRate = 0;
		GameSave.Instance.Data.PlayerSave.NumOfChallengesWonSinceLastRate = 0;
		
		// Set the time that they dismissed the pop up.
		GameSave.Instance.Data.PlayerSave.LastRatePopUpDissmissTime = UnbiasedTime.Instance.Now();
		
		// See if they are going into a newer version of the game
		if (!GameSave.Instance.Data.PlayerSave.VersionNumberOfLastRate.Equals(Application.version)) {
			// Add to the versions that the prompt has been seen
			GameSave.Instance.Data.PlayerSave.NumOfVersionsRatingPromptSeenOn += 1;
		}
		
		// Update game save file with current version number
		GameSave.Instance.Data.PlayerSave.VersionNumberOfLastRate = Application.version;
		
		// Save player data
		GameSave.Instance.Save();
	}

}
