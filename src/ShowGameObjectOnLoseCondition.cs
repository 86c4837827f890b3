/*
 * After the MicrogamePlayer reports a fail, waits showTimeDelay seconds and sets every object in
 * showObjects to state, which is active by default.
 */
using UnityEngine;

public class ShowGameObjectOnLoseCondition : MonoBehaviour {

    public GameObject[] showObjects;

    public float showTimeDelay;

    public bool state = true;

    private MicrogamePlayer mp;

    void Start () {
		mp = FindObjectOfType<MicrogamePlayer>();
		// Subscribes here because mp is found only in Start, after the first OnEnable has already
		// run with it null.
		if (mp) {
			mp.OnMicrogameFail += HandleOnMicrogameFail;	
		}			
	}

	void OnEnable(){
		if (mp) {
			mp.OnMicrogameFail += HandleOnMicrogameFail;	
		}
	}

	void OnDisable(){
		if (mp) {
			mp.OnMicrogameFail -= HandleOnMicrogameFail;
		}
	}

	void HandleOnMicrogameFail ()
	{	
		if (mp) {			
			// Calls showObjectsOnFail by name once the delay has passed.
			Invoke ("showObjectsOnFail", showTimeDelay);
		}
	}

	void showObjectsOnFail(){
        for (int i = 0; i < showObjects.Length; i++)
        {
            showObjects[i].SetActive(state);
        }			
	}
}
