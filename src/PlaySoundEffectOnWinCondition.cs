/*
 * Plays its audio sources delayTime seconds after the scene's MicrogamePlayer reports a success,
 * skipping any that are disabled or inactive when the delay ends.
 */
using UnityEngine;

public class PlaySoundEffectOnWinCondition : MonoBehaviour {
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
    /// OnEnable precedes Start on first activation, so mp is null and nothing is added here then.
    /// Later re-enables restore the handler that OnDisable removed.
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
            // Invoke finds the method by name, so the string must match playSounds.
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
