/*
 * At Start, shuffles where the listed UI elements appear by swapping anchored positions and
 * rotations between random pairs; the list order itself stays unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShuffleUIElements : MonoBehaviour
{

    public List<RectTransform> elements;

    private void Start()
    {
        for (int i = 0, j = elements.Count; i < j; i++)
        {
            // Each element may swap with any index, itself included, in which case the swap does
            // nothing.
            int index = Random.Range(0, elements.Count);
            // anchoredPosition is a Vector2; it is widened to Vector3 here and narrowed back on
            // assignment.
            Vector3 originalPos = elements[i].anchoredPosition;
            Quaternion originalRot = elements[i].rotation;
            elements[i].anchoredPosition = elements[index].anchoredPosition;
            elements[i].rotation = elements[index].rotation;
            elements[index].anchoredPosition = originalPos;
            elements[index].rotation = originalRot;
        }
    }
}
