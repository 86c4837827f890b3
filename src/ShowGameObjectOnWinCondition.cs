/*
 * After the MicrogamePlayer reports a success, waits showTimeDelay seconds and sets every object
 * in showObjects to state, which is active by default.
 */
using UnityEngine;

public class ShowGameObjectOnWinCondition : MonoBehaviour {
    public GameObject[] showObjects;

    public float showTimeDelay;

    public bool state = true;

    private MicrogamePlayer mp;

    // Use this for initialization
    void Start () {
		mp = FindObjectOfType<MicrogamePlayer>();
		if (mp) {
			mp.OnMicrogameSuccess += HandleOnMicrogameSuccess;	
		}			
	}

	/// <summary>
	/// Skipped on the first enable, when mp is not yet found; later enables subscribe again, and
	/// OnDisable removes the handler so it runs once per success.
	/// </summary>
	void OnEnable(){
		if (mp) {
			mp.OnMicrogameSuccess += HandleOnMicrogameSuccess;	
		}
	}

	void OnDisable(){
		if (mp) {
			mp.OnMicrogameSuccess -= HandleOnMicrogameSuccess;
		}
	}

	void HandleOnMicrogameSuccess ()
	{	
		if (mp) {			
			// Calls showObjectsOnWin by name once the delay has passed.
			Invoke ("showObjectsOnWin", showTimeDelay);
		}
	}

	void showObjectsOnWin(){
        for (int i = 0; i < showObjects.Length; i++)
        {
            showObjects[i].SetActive(state);
        }			
	}
}
