/*
 * Stretches and rotates this object so it spans from a fixed start point to a moving end
 * transform, like a rope drawn between two points. Start records the start point and the rest
 * length once. Each Update re-reads only the end point, places the object at the midpoint, turns
 * it along the line and scales its Y by the length ratio.
 */
using UnityEngine;


public class BlackRopeScale : MonoBehaviour, IMicrogameDisableable
{
    public Transform startTransformPosition,endTransformPosition;
    float startLength;
    Vector3 startPoint, endPoint;
    Transform myTransform;

	// Use this for initialization
	void Start () 
    {
        myTransform = transform;

        startPoint = startTransformPosition.position;
        endPoint = endTransformPosition.position;
        float lengthX = endPoint.x - startPoint.x;
        float lengthY = endPoint.y - startPoint.y;
        // This is a 2D distance only: z is ignored here, and Update keeps the object at z 0.
        startLength = Mathf.Sqrt(lengthX * lengthX + lengthY * lengthY);
	}
	
	// Update is called once per frame
	void Update () 
    {
        //Get the points
        endPoint = endTransformPosition.position;
        float lengthX = endPoint.x - startPoint.x;
        float lengthY = endPoint.y - startPoint.y;
        float length = Mathf.Sqrt(lengthX * lengthX + lengthY * lengthY);
        float posX = startPoint.x + lengthX / 2;
        float posY = startPoint.y + lengthY / 2;
        float angle = Mathf.Atan2(lengthY,lengthX) * Mathf.Rad2Deg + 90f;

        myTransform.position = new Vector3(posX,posY,0);
        myTransform.rotation = Quaternion.Euler(0,0,angle);
        // Adds 0.25 on top of the ratio, so at the rest length the Y scale is 1.25, and when the
        // end moves to double the distance it becomes 2.25.
        myTransform.localScale = new Vector3(1,length / startLength + 0.25f,1);
	}

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
