using UnityEngine;

/// <summary>
/// Moves at a constant speed along forwardDirection, which is in this object's own local space, so
/// the path turns as the object rotates.
/// </summary>
public class MoveForwardLocalSpace : MonoBehaviour, IMicrogameDisableable
{
	public float speed;

	private Transform myTransform;
	public Vector3 forwardDirection = Vector3.forward;

	void Start()
	{
		myTransform = transform;
	}

	void Update()
	{
		// The local rotation turns forwardDirection into parent-local space, where localPosition is.
		Vector3 direction = myTransform.localRotation * forwardDirection;
		myTransform.localPosition += direction * speed * Time.deltaTime;
	}

	public void EnableComponent(bool state)
	{
		this.enabled = state;
	}
}
