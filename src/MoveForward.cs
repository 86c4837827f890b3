/*
 * Moves the object along forwardDirection in local space each frame; the vector is not normalized,
 * so (0,0,2) at speed 3 covers 6 units a second.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour, IMicrogameDisableable
{
	public float speed;
	
	private Transform myTransform;
	public Vector3 forwardDirection = Vector3.forward;
	
	void Start()
	{
		myTransform = transform;
	}

	// Update is called once per frame
	void Update ()
	{
		myTransform.localPosition += forwardDirection * speed * Time.deltaTime;
	}

	public void EnableComponent(bool state)
	{
		this.enabled = state;
	}
}
