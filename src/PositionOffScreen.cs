using UnityEngine;

/// <summary>
/// Puts the object on one of the four camera corners at random. bottomLeftOffset is mirrored for
/// each corner.
/// </summary>
public class PositionOffScreen : MonoBehaviour {
    public Vector3 bottomLeftOffset;
    private Vector3 targetPos;

    private void Start() {
        // The integer Range excludes the maximum, so this gives 0 to 3.
        int rand = Random.Range(0, 4); //get random number to select the position

        if (rand == 0) //select position based on the random number. Then, apply the offset (for pixel perfection)
        {
            //bottom-left
            targetPos = Camera.main.ViewportToWorldPoint(Vector3.zero);
            targetPos += bottomLeftOffset;
        }
        else if (rand == 1) {
            //top-left
            targetPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 1));
            // The signs flip so that a positive offset always points inward from the chosen
            // corner: right and down from the top left.
            targetPos += new Vector3(bottomLeftOffset.x, -bottomLeftOffset.y);
        }
        else if (rand == 2) {
            //bottom-right
            targetPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 0));
            targetPos += new Vector3(-bottomLeftOffset.x, bottomLeftOffset.y);
        }
        else if (rand == 3) {
            //top-right
            targetPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1));
            targetPos += new Vector3(-bottomLeftOffset.x, -bottomLeftOffset.y);
        }

        // ViewportToWorldPoint with z 0 returns a point on the camera plane, so the object keeps
        // its own depth.
        targetPos.z = transform.position.z;
        transform.position = targetPos; //change the position of this object to the calculated position


    }
}
