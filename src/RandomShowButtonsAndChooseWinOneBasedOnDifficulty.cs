/*
 * Shows a difficulty-dependent number of buttons in random slots, and the shown set always
 * includes one win button that is picked once and tagged. On first use, each slot's first child is
 * taken as its button and parked, hidden, under objectPool. Each adjustment draws the win button
 * plus randomly paired buttons and slots from the pools into the show lists.
 * arrangeButtonsInScreen then reparents each button into its slot and returns every pair to the
 * pools, so a later call can draw again.
 */
using UnityEngine;
using System.Collections;

public class RandomShowButtonsAndChooseWinOneBasedOnDifficulty : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable {

	public RectTransform objectPool;
	public GameObject[] buttonsGroup;
	private GameObject winButton;
    /// <summary>
    /// Holds each slot's original first child and is used to hide and re-park every button before a
    /// new layout.
    /// </summary>
    private GameObject[] buttonsShuffle;     // buttons as shown, and will move.

    /// <summary>
    /// AllOfButtons and AllOfPosition are the pools; buttonsToBeShown and ShowPosition hold the
    /// current draw, where the button and the slot at the same index belong together.
    /// </summary>
    private ArrayList AllOfButtons;
    public ArrayList buttonsToBeShown;
    private ArrayList AllOfPosition;
    private ArrayList ShowPosition;

	public int activeObjectsOnEasy = 3;
	public int activeObjectsOnMedium = 6;
	public int activeObjectsOnHard = 9;
    public string winButtonName = string.Empty;
	public string winButtonTag = string.Empty;


    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
	{
		if (difficulty == Microgame.Difficulty.Medium)
		{
			chooseShowButtonRandom (activeObjectsOnMedium);

		} else if (difficulty == Microgame.Difficulty.Hard)
		{
			chooseShowButtonRandom (activeObjectsOnHard);

		} else
		{
			chooseShowButtonRandom (activeObjectsOnEasy);
		}
	}

	private void arrangeButtonsInScreen(ArrayList showButtons, ArrayList showPositions, int numOfObjects) {

		for (int i=0; i<buttonsShuffle.Length; ++i) {
			buttonsShuffle [i].GetComponent<RectTransform> ().SetParent (objectPool);
			buttonsShuffle [i].SetActive (false);
		}

		for (int i = 0; i < numOfObjects; ++i) {
			
			// One index picks from both lists, so a button always lands in the slot it was drawn
			// with; removing both by value keeps the lists aligned because each entry appears
			// once.
			int pickIndex = Random.Range (0, showButtons.Count);
			GameObject showPosition = (GameObject)showPositions [pickIndex];
			GameObject showButton = (GameObject)showButtons [pickIndex];

            showButton.GetComponent<RectTransform>().SetParent(showPosition.GetComponent<RectTransform>());
            showButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            showButton.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
            showButton.SetActive(true);

			showButtons.Remove (showButton);
			showPositions.Remove (showPosition);

			AllOfButtons.Add (showButton);
			AllOfPosition.Add (showPosition);
		}

		showButtons.Clear ();
		showPositions.Clear ();
	}

	private void chooseShowButtonRandom(int numOfObjects) {

		storeWinButton ();

		// Runs n-1 times because storeWinButton has already drawn one pair; on Medium with 6, the
		// win button plus 5 others are shown. Asking for more than the slot count empties a pool
		// and the indexing fails.
		for (int i = 0; i < numOfObjects - 1; ++i) {
			
			int indexBtn = Random.Range (0, AllOfButtons.Count);
			GameObject showButton = (GameObject)AllOfButtons [indexBtn];
			int indexPos = Random.Range (0, AllOfPosition.Count);
			GameObject showPosition = (GameObject)AllOfPosition [indexPos];

			AllOfButtons.Remove (showButton);
			AllOfPosition.Remove (showPosition);

			buttonsToBeShown.Add (showButton);
			ShowPosition.Add (showPosition);
		}

		arrangeButtonsInScreen (buttonsToBeShown, ShowPosition, numOfObjects);
	}

	private void storeWinButton() {
		chooseWinButton();

		int indexPos = Random.Range (0, AllOfPosition.Count);
		GameObject showPosition = (GameObject)AllOfPosition [indexPos];

		AllOfButtons.Remove (winButton);
		AllOfPosition.RemoveAt (indexPos);

		buttonsToBeShown.Add (winButton);
		ShowPosition.Add (showPosition);
	}

	private void chooseWinButton() {
        initialButton();
		// The win button is drawn only on the first call and kept, so every later layout shows the
		// same winner.
		if (winButton == null) {

			int index = Random.Range (0, AllOfButtons.Count);
			winButton = (GameObject)AllOfButtons [index];
            winButtonName = winButton.name;
            winButton.tag = winButtonTag;
		}
	}

	private void initialButton() {
	
		// Guards the one-time setup; later calls reuse the pools that arrangeButtonsInScreen
		// refills.
		if (AllOfButtons != null)
			return;

		buttonsShuffle = new GameObject[buttonsGroup.Length];
		AllOfButtons = new ArrayList ();
		buttonsToBeShown = new ArrayList ();
		AllOfPosition = new ArrayList ();
		ShowPosition = new ArrayList();

		for (int i = 0; i < buttonsGroup.Length; i++) {
            buttonsShuffle[i] = (buttonsGroup[i].GetComponent<RectTransform>().GetChild(0)).gameObject;
		    buttonsShuffle[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
	        buttonsShuffle[i].GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
            buttonsShuffle[i].SetActive (false);
			buttonsShuffle [i].GetComponent<RectTransform> ().SetParent (objectPool);

			AllOfButtons.Add(buttonsShuffle[i]);
			AllOfPosition.Add (buttonsGroup [i]);
		}

	}

	public void EnableComponent(bool state){
		this.enabled = state;
	}


}
