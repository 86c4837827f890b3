/*
 * Drives a three-hook drag puzzle. The player grabs one hook at a time and drags it through its
 * pivot and move components; on release it springs back to where it was grabbed unless it has been
 * attached. A press records a ray, holding or moving re-casts that same ray, and release starts
 * the spring-back. Attach conditions set per-hook flags, and the win condition fires once all
 * three are set. isAttached2/3 and HookCurrentNum are public so other scripts can pre-mark hooks
 * as done and see which hook was grabbed.
 */
using UnityEngine;
using System.Collections;

public class ClampMoveGroup : MonoBehaviour, IMicrogameDisableable
{
    public ManuallyTriggeredCondition winCondition;
    public LayerMask layerMask;
    public float raycastLength = 20f;
    public RotateToFaceTouch2 pivot1, pivot2, pivot3;
    public MoveWithTouch2 hook1, hook2, hook3;
    Ray myRay;
    RaycastHit myDownHit;
    public CollideWithObjCondition hookAttachCondition1, hookAttachCondition2, hookAttachCondition3;
    Vector3 hookStartPos1, hookStartPos2, hookStartPos3;
    Vector3 curVel;
    float smoothTime = 0.1f;
    /// <summary>
    /// Guards the win so ConditionMet is raised only once.
    /// </summary>
    bool isGameOver = false;
    public AudioSource  stretchCordSound,springRecoilSound;

    bool gotDown1, gotDown2, gotDown3;
    bool isAttached1;
    /// <summary>
    /// Setting these from outside before play treats a hook as already attached: it cannot be
    /// grabbed, and it counts toward the win.
    /// </summary>
    public bool isAttached2,isAttached3;
    /// <summary>
    /// Holds the last hook grabbed (1 to 3) and keeps that value after release. RedRopeScale reads
    /// it to choose the order of its rope ends.
    /// </summary>
    public int HookCurrentNum;

    void OnEnable()
    {
        hookAttachCondition1.OnConditionMet += HandleOnAttach1;
        hookAttachCondition2.OnConditionMet += HandleOnAttach2;
        hookAttachCondition3.OnConditionMet += HandleOnAttach3;

        // Every hook starts with movement off; only grabbing one turns its movement on.
        EnableMovement(0, false);
    }

    void OnDisable()
    {
        hookAttachCondition1.OnConditionMet -= HandleOnAttach1;
        hookAttachCondition2.OnConditionMet -= HandleOnAttach2;
        hookAttachCondition3.OnConditionMet -= HandleOnAttach3;
    }

    void Update()
    {
        //If the user have multitouch || one touch
        if (Input.touchCount > 0)
        {
            // Only the first touch is used, and Stationary frames do nothing.
            Touch touch = Input.touches[0];

            if (touch.phase == TouchPhase.Began)
            {
                // The ray is captured only at the press. Later frames re-cast this same ray, so
                // the hit test is always against the point first pressed.
                myRay = Camera.main.ScreenPointToRay(touch.position);
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                useRayToDetectInput();
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                backToStartPoint();
            }
        }
        //No Multitouch
        else if (Input.touchCount == 0)
        {
            // If the phone is touch
            if (Input.GetMouseButtonDown(0))
            {
                myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                useRayToDetectInput();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                backToStartPoint();
            }
            else
            {

                // With no mouse input this frame, all hooks stay frozen.
                EnableMovement(0, false);
            }
        }

        //Test Win Condition
        if (isAttached1&&isAttached2&&isAttached3&& !isGameOver)
        {
            winCondition.ConditionMet();
            isGameOver = true;
        }
    }


    //Raycast funtion
    void useRayToDetectInput()
    {
        if (Physics.Raycast(myRay, out myDownHit, raycastLength, layerMask))
        {
            // gotDown keeps a held grab from re-entering this branch each frame, which would
            // overwrite the saved start position with the dragged one. The checks run in order 1,
            // 2, 3, so at most one hook is taken per cast.
            if (myDownHit.transform.gameObject == this.hook1.gameObject && isAttached1 == false&& gotDown1==false)
            {
                HookCurrentNum = 1;
                hookStartPos1 = hook1.transform.localPosition;

                gotDown1 = true;
                // Only the grabbed hook is enabled, so a drag cannot move the others.
                EnableMovement(1, true);
                EnableMovement(2, false);
                EnableMovement(3, false);

                stretchCordSound.Play();
                springRecoilSound.Pause();
            }
            else if (myDownHit.transform.gameObject == this.hook2.gameObject && isAttached2 == false&& gotDown2==false)
            {
                HookCurrentNum = 2;
                hookStartPos2 = hook2.transform.localPosition;

                gotDown2 = true;
                EnableMovement(2, true);
                EnableMovement(1, false);
                EnableMovement(3, false);

                stretchCordSound.Play();
                springRecoilSound.Pause();

            }
            else if (myDownHit.transform.gameObject == this.hook3.gameObject && isAttached3 == false && gotDown3==false)
            {
                HookCurrentNum = 3;
                hookStartPos3 = hook3.transform.localPosition;

                gotDown3 = true;
                EnableMovement(3, true);
                EnableMovement(1, false);
                EnableMovement(2, false);

                stretchCordSound.Play();
                springRecoilSound.Pause();
            }
        }
    }

    void backToStartPoint()
    {        //!!!UP!!!
        // Release always freezes every hook before deciding which one springs back.
        EnableMovement(0, false);
        // Only the first match in order 1, 2, 3 is sent back per release. Its gotDown flag is
        // cleared so it can be grabbed again.
        if (isAttached1==false && gotDown1==true)
        {
            StartCoroutine(ReturnToStartPos1());
            gotDown1 = false;

            stretchCordSound.Pause();
            springRecoilSound.Play();
        }
        else if (isAttached2==false && gotDown2==true)
        {
            StartCoroutine(ReturnToStartPos2());
            gotDown2 = false;

            stretchCordSound.Pause();
            springRecoilSound.Play();
        }
        else if (isAttached3==false && gotDown3==true)
        {
            StartCoroutine(ReturnToStartPos3());
            gotDown3 = false;

            stretchCordSound.Pause();
            springRecoilSound.Play();
        }
    }


    IEnumerator ReturnToStartPos1()
    {
        // Unity's Vector3 != compares approximately, so SmoothDamp can end this loop. The loop
        // also stops at once if the hook gets attached mid-return. curVel is one field shared by
        // all three return coroutines.
        while (hook1.transform.localPosition != hookStartPos1 && isAttached1 == false)
        {
            hook1.transform.localPosition = Vector3.SmoothDamp(hook1.transform.localPosition, hookStartPos1, ref curVel, smoothTime);
            yield return null;
        }
    }
    IEnumerator ReturnToStartPos2()
    {
        while (hook2.transform.localPosition != hookStartPos2 && isAttached2 == false)
        {
            hook2.transform.localPosition = Vector3.SmoothDamp(hook2.transform.localPosition, hookStartPos2, ref curVel, smoothTime);
            yield return null;
        }
    }
    IEnumerator ReturnToStartPos3()
    {
        while (hook3.transform.localPosition != hookStartPos3 && isAttached3 == false)
        {
            hook3.transform.localPosition = Vector3.SmoothDamp(hook3.transform.localPosition, hookStartPos3, ref curVel, smoothTime);
            yield return null;
        }
    }

    void HandleOnAttach1(MicrogameCondition mc)
    {
        // Nothing here clears these flags once set, and movement for that hook is turned off.
        isAttached1 = true;
        EnableMovement(1, false);
    }
    
    void HandleOnAttach2(MicrogameCondition mc)
    {
        isAttached2 = true;
        EnableMovement(2, false);
    }
    
    void HandleOnAttach3(MicrogameCondition mc)
    {
        isAttached3 = true;   
        EnableMovement(3, false);
    }

    /// <summary>
    /// hookNumber 0 means all three hooks; any value other than 0 to 3 does nothing.
    /// </summary>
    void EnableMovement(int hookNumber, bool state)
    {
        if (hookNumber == 1)
        {
            pivot1.enabled = state;
            hook1.enabled = state;
        }
        else if (hookNumber == 2)
        {
            pivot2.enabled = state;
            hook2.enabled = state;
        }
        else if (hookNumber == 3)
        {
            pivot3.enabled = state;
            hook3.enabled = state;
        }
        else if (hookNumber == 0)
        {
            pivot1.enabled = state;
            hook1.enabled = state;
            pivot2.enabled = state;
            hook2.enabled = state;
            pivot3.enabled = state;
            hook3.enabled = state;
        }
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
