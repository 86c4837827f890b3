/*
 * Moves the object each frame along forwardDirection in local space at a speed drawn once in Start
 * between minSpeed and maxSpeed, both inclusive for float Random.Range.
 */
using UnityEngine;

public class MoveForwardRandomSpeed : MonoBehaviour, IMicrogameDisableable
{
	public float minSpeed;
	public float maxSpeed;
	
	private float speed;
	
	private Transform myTransform;
	public Vector3 forwardDirection = Vector3.forward;
	
	void Start()
	{
		myTransform = transform;
		speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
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
