/*
 * Each frame, turns the object's forward axis toward the first touch, or toward the mouse while
 * the left button is held, flattened into the object's own z plane. invertUp reverses the
 * direction. Touch input wins whenever any touch exists.
 */
using UnityEngine;

public class RotateToFaceTouch : MonoBehaviour, IMicrogameDisableable
{
    public bool invertUp = false;
    private Transform myTransform;
    private Vector3 target;

    // Use this for initialization
    void Start()
    {
        myTransform = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            target = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            // Matching the object's z keeps the offset in the xy plane. For example, point
            // (3,4,-10) minus position (1,1,0) gives (2,3,0).
            target.z = myTransform.position.z;
            target = target - myTransform.position;
            if (invertUp)
                target = -target;
            myTransform.rotation = Quaternion.LookRotation(target);
        }
        else if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // On the press frame only the world point is stored. Rotation starts on the next
                // frame the button stays held.
                target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                target.z = myTransform.position.z;
                target = target - myTransform.position;
                
                if (invertUp)
                    target = -target;
                
                myTransform.rotation = Quaternion.LookRotation(target);
            }
            else if (Input.GetMouseButtonUp(0))
            { }
        }




    }

    public void EnableComponent(bool state)
    {
        // Setting enabled to false stops Update, which leaves the last rotation in place.
        enabled = state;
    }
}
