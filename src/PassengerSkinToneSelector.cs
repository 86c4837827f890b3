/*
 * Builds one PassengerSkinToneButton for each normal skin tone of the scene's Passenger. The
 * template itself becomes the first button and clones of it make the rest. Clicks go through
 * HandleOnClick, which applies the tone to the passenger and highlights the matching button, and
 * Init restores the saved highlight at startup. While the preview UI is active, a shake from
 * shakeCheat switches every button between the normal tones and the bonus tones stored from
 * bonusSkinTonesStartIndex on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PassengerSkinToneSelector : MonoBehaviour
{
	public PassengerSkinToneButton buttonTemplate;
	public DetectShake shakeCheat;

	private List<PassengerSkinToneButton> buttons;
	private Passenger myPassenger;
	private PassengerPictureAndPreviewUI pictureAndPreviewUI;
	private float shakeStartTime;
	private bool isNormalPalette = true;

	// Initialize
	void Start ()
	{
		pictureAndPreviewUI = FindObjectOfType<PassengerPictureAndPreviewUI>();
		myPassenger = FindObjectOfType<Passenger> ();
		if (myPassenger != null) {
			buttons = new List<PassengerSkinToneButton>();
			// Only tones before bonusSkinTonesStartIndex get buttons. With 10 tones and a start
			// index of 6, this builds 4 buttons for indices 0 to 3.
			for (int i = 0, iLen = myPassenger.skinTones.Length - myPassenger.bonusSkinTonesStartIndex; i < iLen; i++) {
				if (i == 0) {
					buttonTemplate.mySkinImage.color = myPassenger.skinTones[i];
					buttonTemplate.skinToneIndex = i;
					buttonTemplate.OnClicked += HandleOnClick;
					buttons.Add (buttonTemplate);
				} else {
					PassengerSkinToneButton newButton = Instantiate (buttonTemplate);
					// Passing false for worldPositionStays keeps the clone's local layout values
					// under the template's parent.
					newButton.transform.SetParent (buttonTemplate.transform.parent, false);
					newButton.name = buttonTemplate.name + i.ToString ();
					newButton.mySkinImage.color = myPassenger.skinTones [i];
					newButton.skinToneIndex = i;
					newButton.OnClicked += HandleOnClick;
					buttons.Add (newButton);
				}
			}
			Init ();
		}
	}

	// Add event listeners
	void OnEnable ()
	{
		if (shakeCheat != null) {
			shakeCheat.OnShake += HandleOnShake;
		}
	}

	// Cleanup
	void OnDisable ()
	{
		if (shakeCheat != null) {
			shakeCheat.OnShake -= HandleOnShake;
		}
	}

	void Init ()
	{
		// Selection matches on skinToneIndex, so a saved index that no button holds leaves every
		// button unselected.
		if(GameSave.Instance != null && GameSave.Instance.Data.PassengerSave.IsPassengerCreated) {
			int skinToneIndex = GameSave.Instance.Data.PassengerSave.SkinToneIndex;
			for (int i = 0, iLen = buttons.Count; i < iLen; i++) {
				if (buttons [i].skinToneIndex == skinToneIndex) {
					buttons [i].Select (true);
				} else {
					buttons [i].Select (false);
				}
			}
		}
	}

	void HandleOnClick (int skinIndex)
	{
		if (myPassenger != null) {
			myPassenger.UpdateSkinTone (skinIndex);
			for (int i = 0, iLen = buttons.Count; i < iLen; i++) {
				if (buttons [i].skinToneIndex == skinIndex) {
					buttons [i].Select (true);
				} else  {
					buttons [i].Select (false);
				}
			}
		}
	}

	void HandleOnShake ()
	{
		if (pictureAndPreviewUI != null && pictureAndPreviewUI.isPreviewUIActive) {
			// Shakes less than 1.5 seconds apart are ignored, so one long shake toggles the
			// palette only once.
			if (Time.time - shakeStartTime > 1.5f) {
				shakeStartTime = Time.time;
				// isNormalPalette records which palette applied last. When it is true the normal
				// one is showing, so the toggle shows the hidden one.
				if(isNormalPalette) {
					SetHiddenPalette ();
				} else {
					SetNormalPalette ();
				}
				isNormalPalette = !isNormalPalette;
			}
		}
	}
	
	void SetNormalPalette ()
	{
		for (int i = 0, iLen = buttons.Count; i < iLen; i++) {
			buttons [i].mySkinImage.color = myPassenger.skinTones [i];
			buttons [i].skinToneIndex = i;
		}
	}

	void SetHiddenPalette ()
	{
		int offset = myPassenger.bonusSkinTonesStartIndex;
		for (int i = 0, iLen = buttons.Count; i < iLen; i++) {
			// Button i shows tone i + offset. In the 10-tone example, the 4 buttons map to indices
			// 6 to 9, the last entries of skinTones.
			buttons [i].mySkinImage.color = myPassenger.skinTones [i + offset];
			buttons [i].skinToneIndex = i + offset;
		} 
	}
}
