/*
 * On each click, swaps the button's Image between paired sprites: sprites1[i] and sprites2[i] form
 * a pair, and each click replaces one with the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSpriteOnButtonPress : MonoBehaviour {
    public Sprite[] sprites1;
    public Sprite[] sprites2;

    private Button myButton;
    private Image myImage;

    void Start() {
        myButton = GetComponent<Button>();
        myImage = GetComponent<Image>();

        if (myButton != null) {
            // Without a Button component no listener is added, and the class never changes
            // anything.
            myButton.onClick.AddListener(() => HandleOnClick());
        }
    }

    void HandleOnClick() {
        if (myImage == null) {
            Debug.Log("No Image to change sprite on.");
            return;
        }

        // -1 means not found. The loop does not break, so if a sprite appears twice, the later
        // index is kept.
        int sprites1Index = -1;

        for (int i = 0, l = sprites1.Length; i < l; ++i) {
            if (myImage.sprite == sprites1[i]) {
                sprites1Index = i;
            }
        }

        int sprites2Index = -1;

        for (int i = 0, l = sprites2.Length; i < l; ++i) {
            if (myImage.sprite == sprites2[i]) {
                sprites2Index = i;
            }
        }

        // A match in sprites1 takes priority: sprites1[2] becomes sprites2[2], and the next click
        // turns it back. A sprite in neither array is left unchanged, and the other array must be
        // at least as long as the matched index.
        if (sprites1Index >= 0) {
            myImage.sprite = sprites2[sprites1Index];
        }
        else if (sprites2Index >= 0) {
            myImage.sprite = sprites1[sprites2Index];
        }
    }
}
