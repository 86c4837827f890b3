/*
 * Hooks the Button on this object at Start; on each click, unless shutOffToggle is set, flips
 * every object in toggleObjects between active and inactive after delayTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ToggleOnOrOffObjectWhenOnButtonClick : MonoBehaviour {	
	public GameObject[] toggleObjects;
	public float delayTime;
	public bool shutOffToggle;

	private Button myButton;

	void Start () {		
		myButton = GetComponent<Button> ();

		myButton.onClick.AddListener (() => 
        {
			HandleOnButtonClickCondition ();
		});
	}

	void HandleOnButtonClickCondition ()
	{
		// With shutOffToggle set, clicks are ignored.
		if (!shutOffToggle){
			// Each click during the delay schedules another flip, so two quick clicks bring back
			// the original states.
			Invoke("toggleGameObject",delayTime);
		}else{			
		}
	}

	void toggleGameObject(){
        for (int i = 0; i < toggleObjects.Length; i++)
        {
            // Each object's own activeSelf is flipped, so a mixed set stays mixed, only inverted.
            if (toggleObjects[i].activeSelf)
            {
                toggleObjects[i].SetActive(false);
            }
            else if (!toggleObjects[i].activeSelf)
            {
                toggleObjects[i].SetActive(true);
            }
        }
	}
}
