/*
 * At Start, gives each listed UI Image a colour drawn at random from colours; several images may
 * get the same colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomColourUIImages : MonoBehaviour {
    public Color[] colours;
    public Image[] images;

    private void Start() {
        for (int i = 0, j = images.Length; i < j; i++) {

            images[i].color = colours[Random.Range(0, colours.Length)];
        }
    }
}
