/*
 * At Start, gives each SpriteRenderer and each Image a random sprite, running the same procedure
 * separately for the two arrays. Targets whose index is below the sprite count get distinct
 * sprites; later targets may repeat any sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandomizeSprites : MonoBehaviour {
    public SpriteRenderer[] spriteRenderers;
    public Image[] images;
    public Sprite[] sprites;

    void Start() {
        if (spriteRenderers.Length > 0) {
            // indexLog holds the sprite indices already handed out in this pass.
            List<int> indexLog = new List<int>();

            for (int i = 0, l = spriteRenderers.Length; i < l; ++i) {
                int randomSpriteIndex = Random.Range(0, sprites.Length);

                // Distinct sprites are required only while unused ones remain. With 3 sprites and
                // 5 renderers, renderers 0 to 2 get a permutation of the three, and renderers 3
                // and 4 take any sprite.
                if (i < sprites.Length) {
                    if (!indexLog.Contains(randomSpriteIndex)) {
                        spriteRenderers[i].sprite = sprites[randomSpriteIndex];
                        indexLog.Add(randomSpriteIndex);
                    }
                    else {
                        // Decrementing i makes the loop retry the same slot with a new random
                        // index until an unused one comes up.
                        --i;
                    }
                }
                else {
                    spriteRenderers[i].sprite = sprites[randomSpriteIndex];
                }
            }
        }

        if (images.Length > 0) {
            // A fresh log, so images may reuse sprites already given to renderers.
            List<int> indexLog = new List<int>();

            for (int i = 0, l = images.Length; i < l; ++i) {
                int randomSpriteIndex = Random.Range(0, sprites.Length);

                if (i < sprites.Length) {
                    if (!indexLog.Contains(randomSpriteIndex)) {
                        images[i].sprite = sprites[randomSpriteIndex];
                        indexLog.Add(randomSpriteIndex);
                    }
                    else {
                        --i;
                    }
                }
                else {
                    images[i].sprite = sprites[randomSpriteIndex];
                }
            }
        }
    }
}
