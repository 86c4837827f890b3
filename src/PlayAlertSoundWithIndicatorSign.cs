/*
 * Plays the alert sound every time this object becomes enabled.
 */
using UnityEngine;

public class PlayAlertSoundWithIndicatorSign : MonoBehaviour {
    public AudioSource alertSound;

    void OnEnable() {
        alertSound.Play();
    }
}
