/*
 * Stops one sound effect delayTime seconds after any of several MicrogameConditions is met,
 * listening only while the component is enabled.
 */
using UnityEngine;

public class StopSoundEffectWhenConditionMet : MonoBehaviour, IMicrogameDisableable {
    public MicrogameCondition[] conditions;
    public AudioSource soundEffect;
    public float delayTime;

    void OnEnable() {
        // Each array entry must be assigned, because it is dereferenced without a check.
        for (int i = 0; i < conditions.Length; ++i) {
            conditions[i].OnConditionMet += HandleOnConditionMet;
        }
    }

    void OnDisable() {
        for (int i = 0; i < conditions.Length; ++i) {
            conditions[i].OnConditionMet -= HandleOnConditionMet;
        }
    }

    void HandleOnConditionMet(MicrogameCondition mc) {
        // The condition argument is ignored. Every met condition schedules its own delayed stop.
        Invoke("stopSound", delayTime);
    }

    void stopSound() {
        soundEffect.Stop();
    }

    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
