/*
 * Spins the object each frame by rotateDirection scaled by speed, in degrees per second.
 */
using UnityEngine;

public class RotateUI : MonoBehaviour 
{	
	public float speed;
	public Vector3 rotateDirection;
	
	Transform myTransform;
	
	void Start()
	{
		myTransform = transform;
	}
	
	void Update()
	{
		myTransform.Rotate(rotateDirection * speed * Time.deltaTime);
	}
}
