/*
 * Each time IMicrogameDisableable enables this component, it plays a set of audio sources after
 * delayTime seconds.
 */
using UnityEngine;

public class PlayAudioWhenGameStart : MonoBehaviour, IMicrogameDisableable {
    public AudioSource[] audios;
    public float delayTime;

    void playAudio() {
        for (int i = 0; i < audios.Length; ++i) {
            // Sources that are disabled or sit on inactive objects when the delay ends are
            // skipped.
            if (audios[i].isActiveAndEnabled) {
                audios[i].Play();
            }
        }
    }

    public void EnableComponent(bool state) {
        this.enabled = state;

        if (state) {
            Invoke("playAudio", delayTime);
        }
    }
}
