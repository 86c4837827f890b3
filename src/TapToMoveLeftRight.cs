using UnityEngine;
using System.Collections;

public class TapToMoveLeftRight : MonoBehaviour, IMicrogameDisableable
{
	
	public int moveableSpacesLeftRight = -1;
	public int offsetFromCenter = 0;

    private int currentMoveableSpace;
	
	
	public Vector3 moveAmount;
	
	public float moveTime;
	
	
	private Transform myTransform;
	
	private bool reachedTarget = true;
	private bool gotFingerUp = true;


    public bool isAIControlled = false;
	
	// Use this for initialization
	void Start ()
	{
		myTransform = transform;

        currentMoveableSpace = currentMoveableSpace + offsetFromCenter;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if ((Input.touchCount > 0 && reachedTarget && gotFingerUp) && !isAIControlled)
		{
            reachedTarget = false;
            gotFingerUp = false;

            if (Input.GetTouch(0).position.x < Screen.width / 2f)
            {
                if (currentMoveableSpace > -moveableSpacesLeftRight || moveableSpacesLeftRight == -1)
                {
                    StartCoroutine(DoMove(myTransform.localPosition - moveAmount));
                    currentMoveableSpace--;
                }
                else
                {
                    reachedTarget = true;
                }
            }
            else
            {
                if (currentMoveableSpace < moveableSpacesLeftRight || moveableSpacesLeftRight == -1)
                {
                    StartCoroutine(DoMove(myTransform.localPosition + moveAmount));
                    currentMoveableSpace++;
                }
                else
                {
                    reachedTarget = true;
                }
            }
		}

        else if (Input.touchCount == 0)
		{
            gotFingerUp = true;
		}

        #if UNITY_EDITOR
        else if (Input.GetMouseButtonDown(0) && reachedTarget)
        {
            reachedTarget = false;

            if (Input.mousePosition.x < Screen.width / 2f)
            {
                if (currentMoveableSpace > -moveableSpacesLeftRight || moveableSpacesLeftRight == -1)
                {
                    StartCoroutine(DoMove(myTransform.localPosition - moveAmount));
                    currentMoveableSpace--;
                }
                else
                {
                    reachedTarget = true;
                }
            }
            else
            {
                if (currentMoveableSpace < moveableSpacesLeftRight || moveableSpacesLeftRight == -1)
                {
                    StartCoroutine(DoMove(myTransform.localPosition + moveAmount));
                    currentMoveableSpace++;
                }
                else
                {
                    reachedTarget = true;
                }
            }
        }
    #endif
		
		
	}

    public void MoveLeft()
    {
        if (reachedTarget)
        {
            reachedTarget = false;
            if (currentMoveableSpace > -moveableSpacesLeftRight || moveableSpacesLeftRight == -1)
            {
                StartCoroutine(DoMove(myTransform.localPosition - moveAmount));
                currentMoveableSpace--;
            }
            else
            {
                reachedTarget = true;
            }
        }
    }

    public void MoveRight()
    {
        if (reachedTarget)
        {
            reachedTarget = false;
            if (currentMoveableSpace < moveableSpacesLeftRight || moveableSpacesLeftRight == -1)
            {
                StartCoroutine(DoMove(myTransform.localPosition + moveAmount));
                currentMoveableSpace++;
            }
            else
            {
                reachedTarget = true;
            }
        }
    }

    IEnumerator DoMove(Vector3 target)
    {
        Vector3 moveDirection = (target - myTransform.localPosition).normalized;

		float moveDistance = (target - myTransform.localPosition).magnitude;
		
		float startTime = Time.time;

        //go to the new position in the specified move time.
        while ((Time.time - startTime) < moveTime)
        {
            myTransform.localPosition += moveDirection * ((moveDistance / moveTime) * Time.deltaTime);
            //wait till the next frame;
            yield return null;
        }

        myTransform.localPosition = target;
        reachedTarget = true;
    }

    public void EnableComponent(bool state)
    {
        this.enabled = state;
    }
}
