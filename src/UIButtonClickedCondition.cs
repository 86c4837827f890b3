/*
 * Counts clicks on the Button on this object. On exactly the numOfClicks-th click it records the
 * button's name, raises the condition and makes the button non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;		// [Required] for button.

[RequireComponent(typeof(Button))]
public class UIButtonClickedCondition : MicrogameCondition {

	public string NameOfButtonClicked = string.Empty;


	private Button myButton;
	public int numOfClicks = 1;
	private int currentNumOfClicks = 0;

	// Use this for initialization
	void Start () {
		myButton = GetComponent<Button> ();
		myButton.onClick.AddListener( () => { HandleOnButtonClickCondition(); });
	}
		
	private void HandleOnButtonClickCondition() {

		currentNumOfClicks++;

		// The test is equality, so a numOfClicks of 0 or less never fires, and clicks after the
		// target do nothing more.
		if (currentNumOfClicks == numOfClicks) {
			NameOfButtonClicked = myButton.gameObject.name;

			ConditionMet();
			// if the button finished, disable it.
			myButton.interactable = false;

		}
	}
		
	public override void ConditionMet() {
		TriggerConditionMet();
	}

}
