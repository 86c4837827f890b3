/*
 * Plays its audio sources delayTime seconds after the scene's MicrogamePlayer reports a failure,
 * skipping any that are disabled or inactive by then.
 */
using UnityEngine;

public class PlaySoundEffectOnLoseCondition : MonoBehaviour {
    public AudioSource[] soundEffects;
    public float delayTime;

    private MicrogamePlayer mp;

    void Start() {
        mp = FindObjectOfType<MicrogamePlayer>();

        if (mp) {
            mp.OnMicrogameFail += HandleOnMicrogameFail;
        }
    }

    /// <summary>
    /// On first activation mp is still null here because OnEnable precedes Start, so Start makes
    /// the first subscription. This one re-adds the handler only after OnDisable has removed it.
    /// </summary>
    void OnEnable() {
        if (mp) {
            mp.OnMicrogameFail += HandleOnMicrogameFail;
        }
    }

    void OnDisable() {
        if (mp) {
            mp.OnMicrogameFail -= HandleOnMicrogameFail;
        }
    }

    void HandleOnMicrogameFail() {
        if (mp) {
            // The method is invoked by name, so the string must match playSounds.
            Invoke("playSounds", delayTime);
        }
    }

    void playSounds() {
        for (int i = 0; i < soundEffects.Length; ++i) {
            if (soundEffects[i].isActiveAndEnabled) {
                soundEffects[i].Play();
            }
        }
    }
}
