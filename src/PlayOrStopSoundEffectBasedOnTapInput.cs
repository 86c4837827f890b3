/*
 * While enabled, plays one list of audio sources and stops another on the first touch or mouse
 * press.
 */
using UnityEngine;

public class PlayOrStopSoundEffectBasedOnTapInput : MonoBehaviour, IMicrogameDisableable {
    public AudioSource[] soundToPlay;
    public AudioSource[] soundToStop;

    /// <summary>
    /// gotDown is set on the first press and never cleared in this class, so the sounds fire once
    /// per component instance.
    /// </summary>
    private bool gotDown;

    void Update() {
        // Any ongoing touch counts, while the mouse needs a fresh press in this frame.
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
            if (!gotDown) {
                gotDown = true;
                // Play runs before Stop, so a source listed in both arrays ends up stopped.
                PlaySounds();
                StopSounds();
            }
        }
    }

    void PlaySounds() {
        for (int i = 0; i < soundToPlay.Length; ++i) {
            if (soundToPlay[i].isActiveAndEnabled) {
                soundToPlay[i].Play();
            }
        }
    }

    void StopSounds() {
        for (int i = 0; i < soundToStop.Length; ++i) {
            soundToStop[i].Stop();
        }
    }

    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
