/*
 * At Start, adds to the current local position a random shift on each axis, between the matching
 * min and max components.
 */
using UnityEngine;

public class RandomOffsetLocalPosition : MonoBehaviour {
    public Vector3 minPosition;
    public Vector3 maxPosition;

    private void Start() {
        // Float Random.Range includes both ends, so min 0 and max 2 on x gives a shift from 0 to
        // 2.
        transform.localPosition += new Vector3(Random.Range(minPosition.x, maxPosition.x),
            Random.Range(minPosition.y, maxPosition.y),
            Random.Range(minPosition.z, maxPosition.z));
    }
}
