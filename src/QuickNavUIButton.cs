/*
 * Swaps this object's Image between a selected and an unselected sprite; Awake picks the starting
 * look from startSelected.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickNavUIButton : MonoBehaviour {

	public bool startSelected;
	public Sprite selectedSprite;
	public Sprite unselectedSprite;
	
	private Image myImage;


	void Awake() {
		myImage = this.GetComponent<Image>();
		if (startSelected) {
			Select (true);
		}
		else {
			Select (false);
		}
	}

	public void Select(bool isSelected) {
		if (isSelected) {
			myImage.sprite = selectedSprite;
		}
		else {
			myImage.sprite = unselectedSprite;
		}
	}
}
