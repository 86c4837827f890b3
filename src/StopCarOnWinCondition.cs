/*
 * Freezes a car on microgame success by disabling the TouchAndHoldToRotate and
 * MoveForwardLocalSpace on the same object. Start finds the MicrogamePlayer and subscribes there,
 * because OnEnable on first activation runs while mp is still null. Later enables and disables
 * subscribe and unsubscribe again.
 */
using UnityEngine;

/// <summary>
/// stop car when player touches the screen in condition check microgames
/// </summary>
public class StopCarOnWinCondition : MonoBehaviour {
    private TouchAndHoldToRotate rotate;
    private MoveForwardLocalSpace move;
    
    private MicrogamePlayer mp;
	// Use this for initialization
	void Start () {

        rotate = GetComponent<TouchAndHoldToRotate>();
        move = GetComponent<MoveForwardLocalSpace>();
        mp = FindObjectOfType<MicrogamePlayer>();
        
        if (mp) {
            mp.OnMicrogameSuccess += StopCarOnSuccess;
        }
	}

    void OnEnable() {
        if (mp) {
            mp.OnMicrogameSuccess += StopCarOnSuccess;
        }
    }

    void OnDisable() {
        if (mp) {
            mp.OnMicrogameSuccess -= StopCarOnSuccess;
        }
    }

    void StopCarOnSuccess() {
        if (mp) {
            rotate.enabled = false;
            move.enabled = false;
        }
    }
}
