/*
 * Lets the player drag a hook by touch. A touch whose ray hits the hook enables the hook and pivot
 * movement components, and releasing it glides the hook back to where it started. Once
 * hookAttachCondition fires, the hook stays put and cannot be grabbed again.
 */
using UnityEngine;
using System.Collections;

public class HookMoveWithTouch : MonoBehaviour, IMicrogameDisableable {

    public RotateToFaceTouch pivot;
    public MoveWithTouch hook;

    public CollideWithObjCondition hookAttachCondition;

    public LayerMask layerMask;
    public float raycastLength = 20f;

    private RaycastHit myDownHit;
    private bool gotDown;

    private Vector3 hookStartPos;
    private Vector3 curVel;

    private bool isAttached;

    // Use this for initialization
    void Start () {
        // Captured once, so every glide returns to the hook's position at Start.
        hookStartPos = hook.transform.localPosition;
    }

    void OnEnable()
    {
        hookAttachCondition.OnConditionMet += HandleOnAttach;
        hook.enabled = false;
        pivot.enabled = false;
    }

    void OnDisable()
    {
        hookAttachCondition.OnConditionMet -= HandleOnAttach;
    }

    // Update is called once per frame
    void Update () {
	    // Only a new touch on an unattached hook can start a drag. Nothing in this class clears
	    // isAttached.
	    if ( Input.touchCount > 0 && !gotDown && !isAttached )
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

            if (Physics.Raycast(ray, out myDownHit, raycastLength, layerMask))
            {
                if (myDownHit.transform.gameObject == hook.gameObject)
                {
                    // Stops a glide still in progress so it does not pull against the drag.
                    StopAllCoroutines();
                    gotDown = true;
                    EnableMovement(true);
                }
            }
            else
            {
                gotDown = false;
            }
        }
        else if( Input.touchCount == 0 && gotDown )
        {
            if(!isAttached)
            {
                StartCoroutine(ReturnToStartPos());
            }

            EnableMovement(false);
            gotDown = false;
        }
    }

    IEnumerator ReturnToStartPos()
    {
        while(hook.transform.localPosition != hookStartPos)
        {
            // curVel carries SmoothDamp's velocity between frames. The loop ends when Unity's
            // approximate Vector3 comparison finds the hook at its start.
            hook.transform.localPosition = Vector3.SmoothDamp(hook.transform.localPosition, hookStartPos, ref curVel, 0.1f);
            yield return null;
        }
    }

    void HandleOnAttach(MicrogameCondition mc)
    {
        isAttached = true;
        EnableMovement(false);
    }

    void EnableMovement(bool state)
    {
        pivot.enabled = state;
        hook.enabled = state;
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
