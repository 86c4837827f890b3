using UnityEngine;

/// <summary>
/// Moves this object, or myObject when one is assigned, toward one of nine screen anchors and pulls
/// it one world unit in toward the screen centre.
/// </summary>
public class PositionObjectRelativeToCamera : MonoBehaviour {
    public enum ScreenPosition {
        TopLeft,
        Top,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        Bottom,
        BottomRight
    }
    public Camera myCamera; //This is the camera
    public GameObject myObject; //If no object is assigned in the inspector, the object this script is attached to will be positioned instead
    public float cameraSmoothTime = 1; //This is how smooth the object moves

    private ScreenPosition position; //This is the position
    public ScreenPosition Position { //This makes it so the position can be set from other scripts
        get { return position; }
        set
        {
            position = value;
            FindTargetPosition();
        }
    }
    public float offsetTowardsCenter;
    public Vector3 offset; //Offset from the specified position, for pixel perfection
    private Transform myTransform; //The transform of the object
    private Vector3 curVel = new Vector3(); //The Vector3 used in the SmoothDamp
    private Vector3 targetPosition; //The final target position of the object
    private ScreenPosition lastScreenPosition; //The last screen position seen before
    private void Awake() { //Find the initial target position
        FindTargetPosition();
        // This replaces the computed target with the current position, so the object stays where
        // it is until Position is set.
        targetPosition = myTransform.position;
    }
    private void Update() {
        // curVel has to persist between frames for SmoothDamp, and cameraSmoothTime is roughly how
        // many seconds the move takes.
        myTransform.position = Vector3.SmoothDamp(myTransform.position, targetPosition, ref curVel, cameraSmoothTime); //Slowly move towards the target position

        if (position != lastScreenPosition) { //This is used to update the position in game, if a change occurs
            FindTargetPosition();
        }
    }
    private void FindTargetPosition() { //This finds the position based on the enum position value
        if (!myCamera) { //If there is no main camera set, set the main camera
            myCamera = Camera.main;
        }
        if (!myObject) { //If there is no object set, set this object
            myTransform = gameObject.transform;
        }
        else { //Otherwise, set the one set
            myTransform = myObject.transform;
        }

        if (position == ScreenPosition.TopLeft) {
            // ScreenToWorldPoint reads z as distance from the camera, so a camera at z -10 gives a
            // depth of 10 and the point lands on world z 0.
            targetPosition = new Vector3(0, Screen.height, -myCamera.transform.position.z); //As the camera's z position, use the camrera's position
        }
        else if (position == ScreenPosition.Top) {
            // This is integer division, so an odd width like 1081 gives 540.
            targetPosition = new Vector3(Screen.width / 2, Screen.height, -myCamera.transform.position.z);	
        }
        else if (position == ScreenPosition.TopRight) {
            targetPosition = new Vector3(Screen.width, Screen.height, -myCamera.transform.position.z);
        }
        else if (position == ScreenPosition.CenterLeft) {
            targetPosition = new Vector3(0, Screen.height / 2, -myCamera.transform.position.z);
        }
        else if (position == ScreenPosition.Center) {
            targetPosition = new Vector3(Screen.width / 2, Screen.height / 2, -myCamera.transform.position.z);
        }
        else if (position == ScreenPosition.CenterRight) {
            targetPosition = new Vector3(Screen.width, Screen.height / 2, -myCamera.transform.position.z);
        }
        else if (position == ScreenPosition.BottomLeft) {
            targetPosition = new Vector3(0, 0, -myCamera.transform.position.z);
        }
        else if (position == ScreenPosition.Bottom) {
            targetPosition = new Vector3(Screen.width / 2, 0, -myCamera.transform.position.z);	
        }
        else if (position == ScreenPosition.BottomRight) {
            targetPosition = new Vector3(Screen.width, 0, -myCamera.transform.position.z);
        }

        targetPosition = myCamera.ScreenToWorldPoint(targetPosition); //First, get the position from screen position, in z 0 unit. Then, convert it to world point
        Vector3 centerPos = myCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, -myCamera.transform.position.z)); //Get the center x and y position in z 0
        // The normalized vector is one unit long whatever the screen size. With the corner at (-8,
        // 5) and the centre at (0, 0), the target becomes about (-7.15, 4.47) before offset. For
        // Center the difference is zero, so only offset applies.
        targetPosition += (centerPos - targetPosition).normalized + offset; //Set the target position to the target position + difference between points normalized. In simpler terms: push the x and y in

        lastScreenPosition = position; //Set the last screen position
    }
}
