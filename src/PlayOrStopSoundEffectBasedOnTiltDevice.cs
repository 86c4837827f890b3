/*
 * While enabled, plays one list of audio sources and stops another when the device tilts sideways
 * past threshold, firing once per tilt.
 */
using UnityEngine;

public class PlayOrStopSoundEffectBasedOnTiltDevice : MonoBehaviour, IMicrogameDisableable {
    public AudioSource[] soundToPlay;
    public AudioSource[] soundToStop;
    public float threshold = 0.2f;

    /// <summary>
    /// Latched while the device is tilted either way, and cleared only when x is back within plus
    /// or minus threshold.
    /// </summary>
    private bool isTilting;

    void Update() {
        // With threshold 0.2, x = -0.3 or 0.3 fires once, and it fires again only after x has
        // returned between -0.2 and 0.2. A swing from -0.3 to 0.3 with no frame inside that band
        // does not fire again.
        if (Input.acceleration.x < -threshold) {
            if (!isTilting) {
                isTilting = true;
                // Play runs before stop, so a source in both lists is left stopped.
                playSounds();
                stopSounds();
            }
        }
        else if (Input.acceleration.x > threshold) {
            if (!isTilting) {
                isTilting = true;
                playSounds();
                stopSounds();
            }
        }
        else {
            isTilting = false;
        }
    }

    void playSounds() {
        for (int i = 0; i < soundToPlay.Length; ++i) {
            if (soundToPlay[i].isActiveAndEnabled) {
                soundToPlay[i].Play();
            }
        }
    }

    void stopSounds() {
        for (int i = 0; i < soundToStop.Length; ++i) {
            soundToStop[i].Stop();
        }
    }

    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
