/*
 * Two-state button that swaps its Image sprite and shows one of two objects to match ON or OFF.
 * Start wires the click handler and forces OFF, and clicks flip the state unless shutOffToggle is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonState : MonoBehaviour {
	
	public Sprite spriteOn;
	public Sprite spriteOff;
	public GameObject objectOn;
	public GameObject objectOff;

	private ToggleState eToggleState;

	public bool shutOffToggle;

	private Button				myButton;

	public ToggleState toggleState
	{
		get
		{
			return eToggleState;
		}
		set
		{
			eToggleState = value;

			if (eToggleState == ToggleState.OFF)
			{
				// Each sprite and object is optional; a null one is left as it was.
				if (spriteOff != null)
				{
					gameObject.GetComponent<Image>().sprite = spriteOff;
				}
				if (objectOn != null)
				{
					objectOn.SetActive(false);
				}
				if (objectOff != null)
				{
					objectOff.SetActive(true);
				}
			}
			else if (eToggleState == ToggleState.ON)
			{
				if (spriteOn != null)
				{
					gameObject.GetComponent<Image>().sprite = spriteOn;
				}
				if (objectOn != null)
				{
					objectOn.SetActive(true);
				}
				if (objectOff != null)
				{
					objectOff.SetActive(false);
				}
			}
		}
	}

	// Use this for initialization
	void Start () {
		myButton = this.GetComponent<Button> ();

		// Add listeners to handle the buttton
		myButton.onClick.AddListener(() => {
			HandleOnButtonClickCondition();
		});

		// Assigning through the property rather than the field applies the OFF visuals at start.
		toggleState = ToggleState.OFF;
	}

	void HandleOnButtonClickCondition () {
		
		// shutOffToggle only blocks clicks; code can still set toggleState directly.
		if (!shutOffToggle)
		{
			if (toggleState == ToggleState.ON)
			{
				toggleState = ToggleState.OFF;
			}
			else if (toggleState == ToggleState.OFF)
			{
				toggleState = ToggleState.ON;
			}
		}

	}
	
}
