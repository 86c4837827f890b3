/*
 * Changes a sprite delayTime seconds after the assigned MicrogameCondition is met, on a
 * SpriteRenderer or, when isUI is set, on a UI Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSpriteWhenConditionMet : MonoBehaviour {
    public Sprite sprite;
    public MicrogameCondition condition;
    public float delayTime;
    public bool isUI;

    /// <summary>
    /// condition must be assigned before the component is enabled, because it is dereferenced here
    /// without a check.
    /// </summary>
    void OnEnable() {
        condition.OnConditionMet += HandleOnConditionMet;
    }

    void OnDisable() {
        condition.OnConditionMet -= HandleOnConditionMet;
    }

    void HandleOnConditionMet(MicrogameCondition mc) {
        // The event's argument is ignored, and the string must match changeSprite exactly.
        Invoke("changeSprite", delayTime);
    }

    void changeSprite() {
        if (!isUI) {
            transform.GetComponent<SpriteRenderer>().sprite = sprite;
        }
        else {
            GetComponent<Image>().sprite = sprite;
        }
    }
}
