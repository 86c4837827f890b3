/*
 * Slows a MoveForwardLocalSpace while the screen is touched or the left mouse button is held, and
 * restores the speed captured at Start once both are released.
 */
using UnityEngine;

public class AdjustMoveLocalSpeedWhenRotate : MonoBehaviour, IMicrogameDisableable
{
	public TouchAndHoldToRotate rotate;
	public MoveForwardLocalSpace moveLocal;
	private float initSpeed;
	public float adjustRatio = 0.5f;

	void Start ()
	{
		initSpeed = moveLocal.speed;
	}
	
	void Update ()
	{
		if( Input.touchCount > 0 || Input.GetMouseButton(0))
		{
			moveLocal.speed = adjustRatio * initSpeed;
		}
		else if( Input.touchCount == 0)
		{
			moveLocal.speed = initSpeed;
		}

	}

	public void EnableComponent(bool state)
	{
		this.enabled = state;
	}
}
