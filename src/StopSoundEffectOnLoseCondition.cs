/*
 * Stops its audio sources delayTime seconds after the scene's MicrogamePlayer reports a failure.
 */
using UnityEngine;

public class StopSoundEffectOnLoseCondition : MonoBehaviour {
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
    /// On first activation mp is still null here, so Start makes the initial subscription. This one
    /// restores it after OnDisable has run.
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
            // The string must match stopSounds, because Invoke looks the method up by name.
            Invoke("stopSounds", delayTime);
        }
    }

    void stopSounds() {
        for (int i = 0; i < soundEffects.Length; ++i) {
            // No active check is made before stopping; Stop on a source that is not playing has no
            // effect.
            soundEffects[i].Stop();
        }
    }
}
