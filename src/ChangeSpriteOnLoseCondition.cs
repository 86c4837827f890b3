/*
 * Swaps this object's sprite, showTimeDelay seconds after the scene's MicrogamePlayer reports a
 * failure, on a SpriteRenderer or, when isUI is set, on a UI Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSpriteOnLoseCondition : MonoBehaviour {
    public Sprite spriteToChange;
    public float showTimeDelay;
    public bool isUI;

    private MicrogamePlayer mp;

    void Start() {
        mp = FindObjectOfType<MicrogamePlayer>();

        if (mp) {
            mp.OnMicrogameFail += HandleOnMicrogameFail;
        }
    }

    /// <summary>
    /// On first activation OnEnable runs before Start while mp is still null, so Start makes the
    /// first subscription. This one re-adds the handler only after OnDisable has removed it.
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
            // Invoke finds the method by name, so the string must match changeSpriteOnFail
            // exactly.
            Invoke("changeSpriteOnFail", showTimeDelay);
        }
    }

    void changeSpriteOnFail() {
        if (!isUI) {
            transform.GetComponent<SpriteRenderer>().sprite = spriteToChange;
        }
        else {
            GetComponent<Image>().sprite = spriteToChange;
        }
    }
}
