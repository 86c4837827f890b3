/*
 * At Start, picks one random sprite and applies that same choice to whichever of the
 * SpriteRenderer and the Image is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomizeSprite : MonoBehaviour {
    public SpriteRenderer spriteRenderer;
    public Image image;
    public Sprite[] sprites;

    void Start() {
        // The integer overload of Random.Range excludes its maximum, so with 4 sprites the index
        // is 0 to 3.
        int randomSpriteIndex = Random.Range(0, sprites.Length);

        if (spriteRenderer != null) {
            spriteRenderer.sprite = sprites[randomSpriteIndex];
        }
        if (image != null) {
            image.sprite = sprites[randomSpriteIndex];
        }
    }
}
