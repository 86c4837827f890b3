/*
 * Moves an object one lane at a time toward whichever side of a boundary the mouse is on, or
 * through MoveLeft/MoveRight calls when it is AI-controlled. Update and the public moves share
 * reachedTarget as a lock. It is cleared before a move starts and set again only when the DoMove
 * coroutine ends or the move is refused, so only one lane change runs at once. Lanes are counted
 * from 1 to totalNumOfLanes.
 */
using UnityEngine;
using System.Collections;

public class FollowMouseToMoveLeftRight : MonoBehaviour, IMicrogameDisableable
{
	
	
	public string leftTriggerName = string.Empty;
	
	public string rightTriggerName = string.Empty;
	
	public float moveTime = 0.2f;
	
	public int totalNumOfLanes = 1;
	public int startingLane = 1;
	private int currentLane;
	
	public Vector3 moveAmount;
	
	public float touchOffset = 0.8f;
	public Transform boundary;
	
	public Animator animator;
	
	private Transform myTransform;
	
	private bool reachedTarget = true;


    public bool isAIControlled;
	
	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
		currentLane = startingLane;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (reachedTarget && !isAIControlled)
		{
			reachedTarget = false;

            // The depth is the negated camera local z, which ScreenToWorldPoint uses as the
            // distance from the camera.
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.localPosition.z);

            float mousePosX = Camera.main.ScreenToWorldPoint(mousePos).x;

			// The band within touchOffset of the boundary on either side is a dead zone. For
			// example, with the boundary at x = 0 and an offset of 0.8, a mouse x of 0.5 triggers
			// no move.
			if(mousePosX < boundary.position.x - touchOffset)
			{
				moveToLeftLane();
			}
			else if(mousePosX > boundary.position.x + touchOffset)
			{
				moveToRightLane();
			}
			else
			{
				reachedTarget = true;
			}
			
			
		}
	}
	
	void moveToLeftLane()
	{
		if(currentLane > 1)
		{
			animator.SetTrigger(leftTriggerName);
			DoLeftMove();
		}
		else
		{
			reachedTarget = true;
		}
		
	}
	
	void moveToRightLane()
	{
		if(currentLane < totalNumOfLanes)
		{
			animator.SetTrigger(rightTriggerName);
			DoRightMove();
		}
		else
		{
		reachedTarget = true;
		}
		
	}
	
	
  	void DoLeftMove()
	{
		StartCoroutine(DoMove(myTransform.localPosition - moveAmount));
		currentLane -= 1;
		if(currentLane < 1)
		{
			currentLane = 1;
		}
		
	}
	
	void DoRightMove()
	{
		StartCoroutine(DoMove(myTransform.localPosition + moveAmount));
		currentLane += 1;
		if(currentLane > totalNumOfLanes)
		{
			currentLane = totalNumOfLanes;
		}
	}
	
	IEnumerator DoMove(Vector3 target)
	{
		Vector3 moveDirection = (target - myTransform.localPosition).normalized;
			
		float moveDistance = (target - myTransform.localPosition).magnitude;
		
		float startTime = Time.time;
		
		//go to the new position in the specified move time.
		while((Time.time - startTime) < moveTime)
		{
			// Each frame advances at moveDistance / moveTime times deltaTime. For example, a
			// 2-unit move over 0.2 s travels at 10 units per second.
			myTransform.localPosition += moveDirection * ((moveDistance / moveTime) * Time.deltaTime);
			
			//wait till the next frame;
			yield return null;
		}
		
		// Snaps to the exact target because the per-frame steps can overshoot it or fall short.
		myTransform.localPosition = target;
		reachedTarget = true;
	}

    public void MoveLeft()
    {
        if (reachedTarget)
        {
            reachedTarget = false;
            moveToLeftLane();
        }
    }

    public void MoveRight()
    {
        if (reachedTarget)
        {
            reachedTarget = false;
            moveToRightLane();
        }
    }

    public void EnableComponent(bool state)
    {
        this.enabled = state;
    }
}
