/*
 * Finds the scene's MicrogamePlayer at Start and listens for its success and fail events, setting
 * myGameObject to the chosen active state for whichever outcome is switched on. OnDestroy removes
 * both handlers.
 */
using UnityEngine;

public class SetGameObjectOnMicrogameSuccessOrFail : MonoBehaviour {
    public GameObject myGameObject;

    public bool setOnSuccess;
    public bool successState;
    public bool setOnFail;
    public bool failState;

    private MicrogamePlayer mp;

    private void Start() {
        mp = FindObjectOfType<MicrogamePlayer>();
        // With no MicrogamePlayer in the scene, nothing is subscribed and the component stays
        // idle.
        if (mp != null) {
            mp.OnMicrogameSuccess += HandleOnSuccess;
            mp.OnMicrogameFail += HandleOnFail;
        }
        // With no object assigned, the handlers act on this GameObject.
        if (myGameObject == null) {
            myGameObject = gameObject;
        }
    }

    private void OnDestroy() {
        if (mp != null) {
            mp.OnMicrogameSuccess -= HandleOnSuccess;
            mp.OnMicrogameFail -= HandleOnFail;
        }
    }

    private void HandleOnSuccess() {
        if (setOnSuccess) {
            myGameObject.SetActive(successState);
        }
    }

    private void HandleOnFail() {
        if (setOnFail) {
            myGameObject.SetActive(failState);
        }
    }
}
