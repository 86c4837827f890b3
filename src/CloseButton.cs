/*
 * Deactivates the toBeClosed object when the attached Button is clicked. The listener is added
 * once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CloseButton : MonoBehaviour {

  public GameObject toBeClosed;
    Button myButton;

  // Use this for initialization
  void Start () {
            myButton = GetComponent<Button>();
		myButton.onClick.AddListener(() => { HandleOnButtonClickCondition(); });
	}


  void HandleOnButtonClickCondition() {
            toBeClosed.SetActive(false);
  }
}
