using UnityEngine;

public class ScaleToRemainInMiddleOfObjects : MonoBehaviour {
    public Transform object1;
    public Transform object2;
    public float distance1;
    public float scale1;
    public float distance2;
    public float scale2;
    private Transform myTransform;
    private float m;
    private float b;
    private float currentDistance;
	// Use this for initialization
	void Start () {
        myTransform = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
        // determine current position of this object based on the position of two other objects
        myTransform.position = ((object2.position - object1.position) / 2) + object1.position;
        // Keeps only the midpoint's local y; local x and z become 0.
        myTransform.localPosition = new Vector3(0, myTransform.localPosition.y);

        // determine scale of this object
        m = (scale2 - scale1) / (distance2 - distance1);
        b = scale1 - m * distance1;

        currentDistance = (object2.position - object1.position).magnitude;
        myTransform.localScale = new Vector3(myTransform.localScale.x, m * currentDistance + b);
        
        

        
	}
}
