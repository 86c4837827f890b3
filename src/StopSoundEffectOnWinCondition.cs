/*
 * Stops its audio sources delayTime seconds after the scene's MicrogamePlayer reports a success.
 */
using UnityEngine;

public class StopSoundEffectOnWinCondition : MonoBehaviour {
    public AudioSource[] soundEffects;
    public float delayTime;

    private MicrogamePlayer mp;

    void Start() {
        mp = FindObjectOfType<MicrogamePlayer>();

        if (mp) {
            mp.OnMicrogameSuccess += HandleOnMicrogameSuccess;
        }
    }

    /// <summary>
    /// OnEnable runs before Start on first activation, so mp is null and the subscription comes
    /// from Start. Later re-enables restore the handler removed by OnDisable.
    /// </summary>
    void OnEnable() {
        if (mp) {
            mp.OnMicrogameSuccess += HandleOnMicrogameSuccess;
        }
    }

    void OnDisable() {
        if (mp) {
            mp.OnMicrogameSuccess -= HandleOnMicrogameSuccess;
        }
    }

    void HandleOnMicrogameSuccess() {
        if (mp) {
            // The method is invoked by name, so the string must match stopSounds.
            Invoke("stopSounds", delayTime);
        }
    }

    void stopSounds() {
        for (int i = 0; i < soundEffects.Length; ++i) {
            soundEffects[i].Stop();
        }
    }
}
