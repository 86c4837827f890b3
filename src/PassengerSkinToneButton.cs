/*
 * Represents one skin-tone swatch. A click on myButton raises OnClicked with this button's
 * skinToneIndex, and Select swaps myImage between the selected and unselected sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassengerSkinToneButton : MonoBehaviour
{
	public delegate void IntDelegate (int skinToneIndex);
	public event IntDelegate OnClicked;

	public Button myButton;
	public Image myImage;
	public Image mySkinImage;
	public int skinToneIndex;
	public Sprite selected;
	public Sprite unselected;

	void Start ()
	{
		if (myButton != null) {
			myButton.onClick.AddListener (() => {
				HandleOnClick ();
			});
		}
	}

	public void Select (bool doSelect)
	{
		if (doSelect) {
			myImage.sprite = selected;
		} else {
			myImage.sprite = unselected;
		}
	}
	
	void HandleOnClick ()
	{
		// With no subscribers, a click does nothing.
		if (OnClicked != null) {
			OnClicked (skinToneIndex);
		}
	}
}
