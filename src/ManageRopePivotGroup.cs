/*
 * Lets the player pull one of three rope hooks at a time by touch or mouse. The ray cast where the
 * press began picks the hook. Grabbing a hook turns off its animator and enables only its movement
 * components, and letting go glides it back and turns the animator back on. Each hook keeps its
 * own grabbed and attached flags and its own start position, while all three glides share one
 * SmoothDamp velocity field. Once a hook's attach condition fires, it is not grabbed or moved back
 * again.
 */
using UnityEngine;
using System.Collections;

public class ManageRopePivotGroup : MonoBehaviour, IMicrogameDisableable
{
    public LayerMask layerMask;
    public float raycastLength = 20f;
    /// <summary>
    /// Roughly the seconds SmoothDamp takes to bring a released hook back.
    /// </summary>
    private float smoothTime = 0.1f;

    public RotateToFaceTouch2 pivot1;
    public RotateToFaceTouch2 pivot2;
    public RotateToFaceTouch2 pivot3;

    public MoveWithTouch2 hook1;
    public MoveWithTouch2 hook2;
    public MoveWithTouch2 hook3;

    public CollideWithObjCondition hookAttachCondition1;
    public CollideWithObjCondition hookAttachCondition2;
    public CollideWithObjCondition hookAttachCondition3;

    public Animator animator1;
    public Animator animator2;
    public Animator animator3;

    public AudioSource stretchCordSound;
    public AudioSource springRecoilSound;

    /// <summary>
    /// Built when the press starts and reused on every later frame of that press, so the hook under
    /// the first contact point is the one tested, not whatever is under the finger now.
    /// </summary>
    private Ray myRay;
    private RaycastHit myDownHit;

    private Vector3 hookStartPos1, hookStartPos2, hookStartPos3;
    private Vector3 curVel;

    private bool gotDown1;
    private bool gotDown2;
    private bool gotDown3;

    private bool isAttached1;
    private bool isAttached2;
    private bool isAttached3;

    /**
     * MonoBehaviour BEGIN
     */
    void OnEnable()
    {
        hookAttachCondition1.OnConditionMet += HandleOnAttach1;
        hookAttachCondition2.OnConditionMet += HandleOnAttach2;
        hookAttachCondition3.OnConditionMet += HandleOnAttach3;
        // All hooks start frozen until one is grabbed.
        EnableMovement(0, false);
    }

    void OnDisable()
    {
        hookAttachCondition1.OnConditionMet -= HandleOnAttach1;
        hookAttachCondition2.OnConditionMet -= HandleOnAttach2;
        hookAttachCondition3.OnConditionMet -= HandleOnAttach3;
    }

    // Update is called once per frame
    void Update ()
    {
        if ( Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            // A touch grabs only on a Moved frame. Began only aims the ray, and a Stationary touch
            // does nothing.
            if(touch.phase == TouchPhase.Began)
            {
                myRay = Camera.main.ScreenPointToRay(touch.position);
            }
            else if(touch.phase == TouchPhase.Moved)
            {
                useRayToDetectInput();
            }
            else if( touch.phase == TouchPhase.Ended )
            {
                backToStartPoint();
            }
        }
        else if( Input.touchCount == 0 )
        {
            // Mouse input is read only when no touch is present.
            if(Input.GetMouseButtonDown(0))
            {
                myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            }
            else if(Input.GetMouseButton(0))
            {
                useRayToDetectInput();

            }
            else if(Input.GetMouseButtonUp(0))
            {
                backToStartPoint();
            }
            else
            {
                // With no press at all, every hook is frozen each frame.
                EnableMovement(0, false);
            }
        }
    }

    void useRayToDetectInput()
    {
        // A drag casts again every frame, but the !gotDown tests keep a grabbed hook from being
        // grabbed again, so its sounds and start position are set once per grab.
        if (Physics.Raycast(myRay, out myDownHit, raycastLength, layerMask))
        {
            if (myDownHit.transform.gameObject == hook1.gameObject && !isAttached1 && !gotDown1)
            {
                // The animator stays off for the whole drag, and backToStartPoint turns it on
                // again.
                animator1.enabled = false;
                // Each hook keeps its own start position, so a hook still gliding back keeps its
                // target when another hook is grabbed.
                hookStartPos1 = hook1.transform.localPosition;
                gotDown1 = true;
                EnableMovement(1, true);
                EnableMovement(2, false);
                EnableMovement(3, false);
                // The stretch sound plays during a pull and the recoil sound during the return,
                // and each pauses the other.
                stretchCordSound.Play();
                springRecoilSound.Pause();
            }
            else if( myDownHit.transform.gameObject == hook2.gameObject && !isAttached2 && !gotDown2 )
            {
                animator2.enabled = false;
                hookStartPos2 = hook2.transform.localPosition;
                gotDown2 = true;
                EnableMovement(2, true);
                EnableMovement(1, false);
                EnableMovement(3, false);
                stretchCordSound.Play();
                springRecoilSound.Pause();
            }
            else if( myDownHit.transform.gameObject == hook3.gameObject && !isAttached3 && !gotDown3)
            {
                animator3.enabled = false;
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
    {
        // Movement for all hooks stops first. Then only the first grabbed, unattached hook in 1,
        // 2, 3 order is sent back and has its animator and recoil sound restored.
        EnableMovement(0, false);
        if( !isAttached1 && gotDown1 )
        {
            StartCoroutine(ReturnToStartPos1());
            gotDown1 = false;
            animator1.enabled = true;
            stretchCordSound.Pause();
            springRecoilSound.Play();
        }
        else if(!isAttached2 && gotDown2)
        {
            StartCoroutine(ReturnToStartPos2());
            gotDown2 = false;
            animator2.enabled = true;
            stretchCordSound.Pause();
            springRecoilSound.Play();
        }
        else if(!isAttached3 && gotDown3)
        {
            StartCoroutine(ReturnToStartPos3());
            gotDown3 = false;
            animator3.enabled = true;
            stretchCordSound.Pause();
            springRecoilSound.Play();
        }
    }
    
    IEnumerator ReturnToStartPos1()
    {
        // The glide also ends as soon as the hook attaches, leaving it where it caught.
        while(hook1.transform.localPosition != hookStartPos1 && !isAttached1)
        {
            hook1.transform.localPosition = Vector3.SmoothDamp(hook1.transform.localPosition, hookStartPos1, ref curVel, smoothTime);
            yield return null;
        }
    }

    IEnumerator ReturnToStartPos2()
    {
        while(hook2.transform.localPosition != hookStartPos2 && !isAttached2)
        {
            hook2.transform.localPosition = Vector3.SmoothDamp(hook2.transform.localPosition, hookStartPos2, ref curVel, smoothTime);
            yield return null;
        }
    }

    IEnumerator ReturnToStartPos3()
    {
        while(hook3.transform.localPosition != hookStartPos3 && !isAttached3)
        {
            hook3.transform.localPosition = Vector3.SmoothDamp(hook3.transform.localPosition, hookStartPos3, ref curVel, smoothTime);
            yield return null;
        }
    }

    void HandleOnAttach1(MicrogameCondition mc)
    {
        // The flag both ends any running glide and blocks later grabs of this hook.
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
    /// hookNumber is 1, 2 or 3 for one hook and 0 for all of them; any other value does nothing.
    /// </summary>
    void EnableMovement(int hookNumber, bool state)
    {
        if( hookNumber == 1 )
        {
            pivot1.enabled = state;
            hook1.enabled = state;
        }
        else if(hookNumber == 2)
        {
            pivot2.enabled = state;
            hook2.enabled = state;
        }
        else if( hookNumber == 3 )
        {
            pivot3.enabled = state;
            hook3.enabled = state;
        }
        else if( hookNumber == 0 )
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
