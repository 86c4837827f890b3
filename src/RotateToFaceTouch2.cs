/*
 * Turns the object's forward axis toward the first touch, or toward the held mouse point in the
 * object's own z plane, with invertUp reversing it. Unlike RotateToFaceTouch, it has no method for
 * a microgame to switch it off.
 */
using UnityEngine;

public class RotateToFaceTouch2 : MonoBehaviour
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
            // Giving the point the object's z makes the offset lie flat in xy, so LookRotation
            // aims within that plane.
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
                // The press frame only stores the point and does not rotate. Turning begins on the
                // next held frame.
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
}
