using UnityEngine;

/// <summary>
/// Moves in a straight line toward targetPoint's direction once Begin is called, then keeps going
/// past it.
/// </summary>
public class MoveForwardThroughPoint : MonoBehaviour, IMicrogameDisableable
{
	public float speed;
	public Transform targetPoint;
	public bool autoStart = false;

	private Transform myTransform;
	private Vector3 forwardDirection;
	private bool isStarted = false;

	void Start()
	{
		myTransform = transform;
		if (autoStart)
		{
			Begin();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isStarted)
		{
			myTransform.position += forwardDirection * speed * Time.deltaTime;
		}
	}

	public void Begin()
	{
		// The direction is fixed here, so later moves of the target are ignored.
		forwardDirection = (targetPoint.position - myTransform.position);
		forwardDirection.z = 0f; // Set the target's z to be same as the player.
		// Normalising makes speed the units per second regardless of distance; a target at the
		// same XY gives a zero vector.
		forwardDirection = forwardDirection.normalized; // Normalize the direction vector.
		isStarted = true;
	}

	public void EnableComponent(bool state)
	{
		this.enabled = state;
	}
}
