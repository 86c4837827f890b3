/*
 * Keeps a red rope sprite stretched between two transforms. OnEnable records the rest distance and
 * the current Y scale. maintainRopeScale then places the rope at the midpoint, turns it along the
 * line and scales Y by the distance ratio. Update redraws it each frame while hook 2 or 3 of
 * ClampMoveGroup is the last hook grabbed.
 */
using UnityEngine;


public class RedRopeScale : MonoBehaviour, IMicrogameDisableable
{
    public Transform redRope1,redRope2;
    Transform startTransformPosition, endTransformPosition;
    ClampMoveGroup clamp;
    float startLength;
    public float initialScale=1f;

    Vector3 startPoint, endPoint;
    Transform myTransform;

	// Use this for initialization
	void OnEnable () 
    {
        myTransform = transform;

        // Overrides whatever initialScale was set in the inspector.
        initialScale = myTransform.localScale.y;
        float lengthX = redRope1.position.x - redRope2.position.x;
        float lengthY = redRope1.position.y - redRope2.position.y;
        startLength = Mathf.Sqrt(lengthX * lengthX + lengthY * lengthY);

        clamp = FindObjectOfType<ClampMoveGroup>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        //Distincnt which rope will pull
        if (clamp.HookCurrentNum == 2)
        {
            maintainRopeScale(redRope1, redRope2);
        }
        else if (clamp.HookCurrentNum == 3)
        {
            // Swapping the ends keeps the midpoint and length the same; only the angle turns by
            // 180 degrees.
            maintainRopeScale(redRope2, redRope1);
        }
        
	}

    public void maintainRopeScale(Transform start, Transform end)
    {
        startPoint = start.position;
        endPoint = end.position;
        float lengthX = endPoint.x - startPoint.x;
        float lengthY = endPoint.y - startPoint.y;
        float length = Mathf.Sqrt(lengthX * lengthX + lengthY * lengthY);
        float posX = startPoint.x + lengthX / 2;
        float posY = startPoint.y + lengthY / 2;
        float angle = Mathf.Atan2(lengthY, lengthX) * Mathf.Rad2Deg + 90f;

        myTransform.position = new Vector3(posX, posY, 0);
        myTransform.rotation = Quaternion.Euler(0, 0, angle);
        // For example, an initialScale of 0.8 with the ends now 1.5 times the rest distance apart
        // gives a Y scale of 1.2.
        myTransform.localScale = new Vector3(1, (length / startLength) * initialScale, 1);
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
