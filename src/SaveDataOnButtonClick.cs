/*
 * Writes the save file whenever the button on the same object is clicked; RequireComponent
 * guarantees that Start finds a Button.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SaveDataOnButtonClick : MonoBehaviour {
	private Button myButton;

	private void Start() {
		myButton = GetComponent<Button>();
		myButton.onClick.AddListener( () => HandleOnButtonClickCondition() );
	}

	private void HandleOnButtonClickCondition() {
		if ( GameSave.Instance != null ) {
			GameSave.Instance.Save();
		}
	}
}
