/*
 * Plays one sound effect delayTime seconds after any of several MicrogameConditions is met,
 * listening only while the component is enabled.
 */
using UnityEngine;

public class PlaySoundEffectWhenConditionMet : MonoBehaviour, IMicrogameDisableable {
    public MicrogameCondition[] conditions;
    public AudioSource soundEffect;
    public float delayTime;

    void OnEnable() {
        for (int i = 0; i < conditions.Length; ++i) {
            // Every entry must be assigned, because each is dereferenced without a check.
            conditions[i].OnConditionMet += HandleOnConditionMet;
        }
    }

    void OnDisable() {
        for (int i = 0; i < conditions.Length; ++i) {
            conditions[i].OnConditionMet -= HandleOnConditionMet;
        }
    }

    void HandleOnConditionMet(MicrogameCondition mc) {
        // Each met condition queues its own Invoke. Two conditions met together play the sound
        // twice, and the second Play restarts it.
        Invoke("playSound", delayTime);
    }

    void playSound() {
        // The sound is skipped if its source was disabled during the delay.
        if (soundEffect.isActiveAndEnabled) {
            soundEffect.Play();
        }
    }

    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
