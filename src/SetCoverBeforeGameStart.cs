/*
 * When enabled through EnableComponent(true), also hides its whole GameObject; passing false only
 * turns the component off.
 */
using UnityEngine;

public class SetCoverBeforeGameStart : MonoBehaviour, IMicrogameDisableable {
    public void EnableComponent(bool state) {
        enabled = state;
        if (state) {
            gameObject.SetActive(false);
        }
    }
}
