/*
 * Tints this button's Image to match a frame colour. On click, it flips Grey and Green unless
 * shutOffToggle is set. Red and other values don't change on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonFrameColour : MonoBehaviour {

	private FrameColor eFrameColor;

	public bool shutOffToggle;

	private Button				myButton;


	// Use this for initialization
	void Start () {
		myButton = this.GetComponent<Button> ();
		
		// Add listeners to handle the buttton
		myButton.onClick.AddListener(() => {
			HandleOnButtonClickCondition();
		});
	}

	public FrameColor frameColor
	{
		get
		{
			return eFrameColor;
		}
		set
		{
			eFrameColor = value;
			
			if (eFrameColor == FrameColor.Grey)
			{
				// Each channel is divided by 255 because Color takes components from 0 to 1.
				this.GetComponent<Image>().color = new Color(230.0f/255.0f, 217.0f/255.0f, 192.0f/255.0f);
			}
			else if (eFrameColor == FrameColor.Green)
			{
				this.GetComponent<Image>().color = new Color(30.0f/255.0f, 173.0f/255.0f, 38.0f/255.0f);
			}
			else if (eFrameColor == FrameColor.Red)
			{
				this.GetComponent<Image>().color = new Color(247.0f/255.0f, 33.0f/255.0f, 78.0f/255.0f);
			}
			else
			{
				// Any colour without its own case shows as plain white.
				this.GetComponent<Image>().color = Color.white;
			}
			
		}
	}

	void HandleOnButtonClickCondition () {

		// shutOffToggle only blocks clicks; code can still set frameColor directly.
		if (!shutOffToggle)
		{
			if (frameColor == FrameColor.Grey)
			{
				frameColor = FrameColor.Green;
			}
			else if (frameColor == FrameColor.Green)
			{
				frameColor = FrameColor.Grey;
			}
		}
		
	}
}
