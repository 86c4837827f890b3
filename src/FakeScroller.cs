/*
 * Runs a touch-driven carousel over the objects array, keeping one active object centred on
 * scrollBoundary. Update reads the first touch each frame. A press that starts inside touchZone
 * can drag the active object sideways, and a fast flick or a drag past the boundary's edges calls
 * SwipeLeft or SwipeRight. These animate the old object out, wrap activeIndex, animate the next
 * object in, and raise the focus and rotation events. Gacha reveals, disableOnAnimate's animation
 * and presses of disableOnDrag buttons set disableDrag, which suspends all of Update's input
 * handling until they end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FakeScroller : MonoBehaviour 
{
    /// <summary>
    /// Masks are renderer only, colliders are not based on a mask - they extend off the screen for some reason.
    /// </summary>
    public RectTransform[] objects;
    /// <summary>
    /// Its screen-space left and right edges are where a drag turns into a swipe, and its position
    /// is where the active object settles.
    /// </summary>
    public RectTransform scrollBoundary;
    public RectTransform touchZone;

    public Button scrollLeftButton;
    public Button scrollRightButton;
    public Button[] disableOnDrag;
    public AnimatedRectTransform disableOnAnimate;

    /// <summary>
    /// UI camera required to be on if placed in a gameobject with the canvas
    /// </summary>
    public Camera uiCamera;

    /// <summary>
    /// If assigned to a picture select that uses the gachaUI controller, it 
    /// will turn off the transition buttons on the reveal screen
    /// </summary>
    public bool hideOnGachaReveal;

    /// <summary>
    /// Index into objects and objectAnimatedRects of the centred object; activeObject always holds
    /// objects[activeIndex].
    /// </summary>
    private int activeIndex = 0;
    private RectTransform activeObject;
    private Vector3 currentVel = Vector3.zero;
    /// <summary>
    /// World-space gap between the touch point and the active object at press start, subtracted
    /// while dragging so the object does not jump to the finger.
    /// </summary>
    private Vector3 touchOffset;
    private Vector2 touchStartPos;
    private Vector2 lastFrameTouchPos;
    private AnimatedRectTransform[] objectAnimatedRects;
    private AnimatedRectTransform scrollLeftButAnim;
    private AnimatedRectTransform scrollRightButAnim;
    private AnimatedRectTransform[] disableOnDragAnim;
    private GachaUI gachaUI;

    public float recenterTime = 0.5f;
    public float transitionOffScreenTime = 0.5f;
    public float dragBeginMagnitude = 1;
    public float swipeDelta = 5;

    private float scrollBoundaryXMin;
    private float scrollBoundaryXMax;

    /// <summary>
    /// True once the current press has been seen, so the touch-zone check runs only on its first
    /// frame.
    /// </summary>
    private bool gotDown = false;
    /// <summary>
    /// Set once the finger has moved more than dragBeginMagnitude pixels; while it is true, the
    /// active object follows the finger.
    /// </summary>
    private bool lockToFinger = false;
    /// <summary>
    /// True from a swipe until the incoming object's x equals the boundary's x; dragging and
    /// recentering pause meanwhile.
    /// </summary>
    private bool isTransitioning = false;
    private bool touchIsGood = false;
    /// <summary>
    /// While set, all input handling in Update is skipped.
    /// </summary>
    private bool disableDrag = false;
    /// <summary>
    /// Set by a swipe and cleared only on release, which limits each press to one swipe.
    /// </summary>
    private bool isSwiping = false;
    private bool isRevealShowing = false;
    private bool isAnimating = false;

    /// <summary>
    /// GetWorldCorners fills these as bottom-left, top-left, top-right, bottom-right, so [0] and
    /// [2] bound the touch rectangle.
    /// </summary>
    private Vector3[] touchZoneWorldCorners= new Vector3[4];
    private Vector3[] touchZoneScreenCorners = new Vector3[4];

    /// <summary>
    /// Passes the background that the icon has been swiped to.
    /// </summary>
    public event GameObjectDelegate OnNewObjectInFocus;
    public event GameObjectDelegate OnObjectLostFocus;
    public event VoidDelegate OnRotateClockwise;
    public event VoidDelegate OnRotateCounterClockwise;

	private void Start () 
    {
        // Requires at least one object; the first one starts in focus.
        activeObject = objects[0];

        objectAnimatedRects = new AnimatedRectTransform[objects.Length];

        for(int a = 0; a < objects.Length; a++)
        {
            // Each object needs an AnimatedRectTransform, because swipes call Move and Restore on
            // these entries by index without a null check.
            objectAnimatedRects[a] = objects[a].GetComponent<AnimatedRectTransform>();
        }

        disableOnDragAnim = new AnimatedRectTransform[disableOnDrag.Length];

        for(int a = 0; a < disableOnDrag.Length; a++)
        {
            disableOnDragAnim[a] = disableOnDrag[a].GetComponent<AnimatedRectTransform>();

            // Pressing any of these buttons pauses dragging for a while through
            // DoDisableBecauseOfButtonPress.
            disableOnDrag[a].onClick.AddListener(() => HandleOnClick());
        }

        if(scrollLeftButton)
        {
            // The left button calls the right-click handler and therefore SwipeRight, which steps
            // to the previous index; the right button steps to the next. Both are ignored while a
            // transition runs.
            scrollLeftButton.onClick.AddListener(() => HandleOnRightButtonClicked());
            scrollLeftButAnim = scrollLeftButton.GetComponent<AnimatedRectTransform>();
        }
        
        if(scrollRightButton)
        {
            scrollRightButton.onClick.AddListener(() => HandleOnLeftButtonClicked());
            scrollRightButAnim = scrollRightButton.GetComponent<AnimatedRectTransform>();
        }

        CalculateScreenValues();
	}

    private void OnEnable()
    {
        // Looked up once and cached, so OnDisable can remove the same handlers.
        if(gachaUI == null)
        {
            gachaUI = FindObjectOfType<GachaUI>();
        }
            
        if(gachaUI != null)
        {
            gachaUI.OnItemReveal += HandleOnGachaItemReveal;
            gachaUI.OnReturnFromReveal += HandleOnReturnFromItemReveal;
        }

        if(disableOnAnimate != null)
        {
            disableOnAnimate.OnAnimationBegin += HandleOnAnimationBegin;
            disableOnAnimate.OnAnimationComplete += HandleOnAnimationComplete;
        }
    }

    private void OnDisable()
    {
        if(gachaUI != null)
        {
            gachaUI.OnItemReveal -= HandleOnGachaItemReveal;
            gachaUI.OnReturnFromReveal -= HandleOnReturnFromItemReveal;
        }

        if(disableOnAnimate != null)
        {
            disableOnAnimate.OnAnimationBegin -= HandleOnAnimationBegin;
            disableOnAnimate.OnAnimationComplete -= HandleOnAnimationComplete;
        }
    }

	private void Update () 
    {
        if(!disableDrag)
        {
            // gotDown is set even when the press starts outside touchZone, so a rejected press
            // cannot be accepted later by drifting into the zone.
            if( Input.touchCount > 0 && !gotDown )
            {
                if(VerifyTouchPosition())
                {
                    touchStartPos = Input.GetTouch(0).position;
                    touchIsGood = true;
                }

                gotDown = true;

            }

            if(Input.touchCount > 0 && touchIsGood && !lockToFinger)
            {
                // For example, with dragBeginMagnitude 1 the finger must move more than one pixel
                // from where it landed. The disableOnDrag buttons are then switched off, so
                // lifting the finger does not click them.
                if((Input.GetTouch(0).position - touchStartPos).magnitude > dragBeginMagnitude)
                {
                    lockToFinger = true;

                    if (!disableDrag)
                    {
                        for(int a = 0, b = disableOnDrag.Length; a < b; a++)
                        {
                            disableOnDrag[a].enabled = false;
                        }
                    }
                }
            }

            if( Input.touchCount > 0  && lockToFinger && !isSwiping && !isTransitioning)
            {
                // A flick: more than swipeDelta pixels in a single frame swipes in the finger's
                // direction. The direction is judged against lastFrameTouchPos, which is stored
                // further down, so here it still holds the previous frame.
                if(Input.GetTouch(0).deltaPosition.magnitude > swipeDelta)
                {
                    if (Input.GetTouch(0).position.x > lastFrameTouchPos.x)
                    {
                        SwipeRight();
                    }
                    else
                    {
                        SwipeLeft();
                    }
                   
                }
            }
            
            // Skipped during a swipe so that the finger and SmoothDamp do not fight the Move and
            // Restore animations.
            if( !isTransitioning && !disableDrag && !isSwiping )
            {
                if(lockToFinger && Input.touchCount > 0)
                {
                    Vector3 currentTouchPos = uiCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
                    // Only x follows the finger; y and z stay where they are.
                    Vector3 newPosition = new Vector3(currentTouchPos.x - touchOffset.x, activeObject.position.y, activeObject.position.z);
                    
                    activeObject.position = newPosition;
                }
                else if(lockToFinger == false)
                {
                    // Whenever the object is not held, currentVel carries SmoothDamp's velocity
                    // across frames, easing the object back to the boundary over about
                    // recenterTime seconds.
                    activeObject.position = Vector3.SmoothDamp(activeObject.position, scrollBoundary.position, ref currentVel, recenterTime);
                }

                if( Input.touchCount > 0 && lockToFinger && !isSwiping )
                {
                    // Dragging the finger past the boundary's screen-space left edge swipes left,
                    // and past its right edge swipes right; lockToFinger is cleared so the object
                    // stops following.
                    if (Input.GetTouch(0).position.x < scrollBoundaryXMin)
                    {
                        SwipeLeft();
                        lockToFinger = false;
                    }
                    else if (Input.GetTouch(0).position.x > scrollBoundaryXMax)
                    {
                        SwipeRight();
                        lockToFinger = false;
                    }
                }
            }
            
            if(isTransitioning)
            {
                // The transition ends, and the new object is announced, on the frame its x matches
                // the boundary's.
                if(activeObject.position.x == scrollBoundary.position.x)
                {
                    isTransitioning = false;

                    if( OnNewObjectInFocus != null)
                        OnNewObjectInFocus(objects[activeIndex].gameObject);
                }
            }

            if(Input.touchCount > 0)
            {
                lastFrameTouchPos = Input.GetTouch(0).position;
            }

            if( Input.touchCount == 0 )
            {
                // On release, any state from the press is cleared, and the disableOnDrag buttons
                // are re-enabled if the first one shows a drag switched them off.
                if(gotDown || lockToFinger || touchIsGood || isSwiping)
                {
                    if( disableOnDrag.Length > 0 && !disableDrag && !disableOnDrag[0].enabled )
                    {
                        for (int a = 0, b = disableOnDrag.Length; a < b; a++)
                        {
                            disableOnDrag[a].enabled = true;
                        }
                    }
                        
                    ResetValues();
                }
            }
        }
	}

    private void ResetValues()
    {
        gotDown = false;
        lockToFinger = false;
        touchIsGood = false;
        isSwiping = false;
        touchStartPos = Vector2.zero;
        lastFrameTouchPos = Vector2.zero;
    }

    /// <summary>
    /// Verify that the initial touch input is a valid place for drag to occur
    /// </summary>
    /// <returns><c>true</c>, if touch position was verified, <c>false</c> otherwise.</returns>
    private bool VerifyTouchPosition()
    {
        // Recomputed on every press, so layout or camera changes since Start are picked up.
        CalculateScreenValues();

        if(Input.GetTouch(0).position.x > touchZoneScreenCorners[0].x)
        {
            if(Input.GetTouch(0).position.x < touchZoneScreenCorners[2].x)
            {
                if(Input.GetTouch(0).position.y > touchZoneScreenCorners[0].y)
                {
                    if(Input.GetTouch(0).position.y < touchZoneScreenCorners[2].y)
                    {
                        Vector3 currentTouchPos = uiCamera.ScreenToWorldPoint(Input.GetTouch(0).position);

                        // Stored here so the drag in Update keeps the finger's grab point on the
                        // object.
                        touchOffset = currentTouchPos - activeObject.position;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void CalculateScreenValues()
    {
        touchZone.GetWorldCorners(touchZoneWorldCorners);

        for(int a = 0; a < touchZoneWorldCorners.Length; a++)
        {
            touchZoneScreenCorners[a] = uiCamera.WorldToScreenPoint(touchZoneWorldCorners[a]);
        }

        Vector3[] scrollBoundaryWorldCorners = new Vector3[4];
        scrollBoundary.GetWorldCorners(scrollBoundaryWorldCorners);
        // Corners 0 and 3 are bottom-left and bottom-right, giving the boundary's left and right
        // screen x.
        scrollBoundaryXMin = uiCamera.WorldToScreenPoint(scrollBoundaryWorldCorners[0]).x;
        scrollBoundaryXMax = uiCamera.WorldToScreenPoint(scrollBoundaryWorldCorners[3]).x;

    }

    private void HandleOnLeftButtonClicked()
    {
        if(!isTransitioning)
        {
            SwipeLeft();
        }
    }

    private void HandleOnRightButtonClicked()
    {
        if(!isTransitioning)
        {
            SwipeRight();
        }
    }

    /// <summary>
    /// For example, with three objects index 2 wraps to 0; the old object slides out to the left
    /// and the next comes in from the right.
    /// </summary>
    private void SwipeLeft()
    {
        isTransitioning = true;
        isSwiping = true;

        if(OnObjectLostFocus != null)
        {
            OnObjectLostFocus(objects[activeIndex].gameObject);
        }

        objectAnimatedRects[activeIndex].Move(AnimatedRectTransform.AnimationDirection.Left, transitionOffScreenTime);

        activeIndex++;

        if(activeIndex >= objects.Length)
        {
            activeIndex = 0;
        }

        activeObject = objects[activeIndex];

        objectAnimatedRects[activeIndex].Restore(AnimatedRectTransform.AnimationDirection.Right, transitionOffScreenTime);

        if(OnRotateClockwise != null)
        {
            OnRotateClockwise();
        }
    }

    /// <summary>
    /// Mirror of SwipeLeft: index 0 wraps to objects.Length - 1, the old object slides out to the
    /// right and the previous one comes in from the left.
    /// </summary>
    private void SwipeRight()
    {
        isTransitioning = true;
        isSwiping = true;

        if(OnObjectLostFocus != null)
        {
            OnObjectLostFocus(objects[activeIndex].gameObject);
        }

        objectAnimatedRects[activeIndex].Move(AnimatedRectTransform.AnimationDirection.Right, transitionOffScreenTime);

        activeIndex--;

        if(activeIndex < 0)
        {
            activeIndex = objects.Length - 1;
        }

        activeObject = objects[activeIndex];

        objectAnimatedRects[activeIndex].Restore(AnimatedRectTransform.AnimationDirection.Left, transitionOffScreenTime);

        if(OnRotateCounterClockwise != null)
        {
            OnRotateCounterClockwise();
        }
    }

    private void HandleOnGachaItemReveal()
    {
        // Does nothing unless hideOnGachaReveal is set. Otherwise it clears the press, blocks
        // dragging, and slides the scroll and disableOnDrag buttons off screen over 0.3 seconds.
        if(hideOnGachaReveal)
        {
            ResetValues();
            disableDrag = true;
            isRevealShowing = true;

            if(scrollLeftButton)
            {
                scrollLeftButton.interactable = false;
            }

            if(scrollRightButton)
            {
                scrollRightButton.interactable = false;
            }

            if(scrollLeftButAnim != null)
            {
                scrollLeftButAnim.Move(AnimatedRectTransform.AnimationDirection.Left, 0.3f);
            }

            if(scrollRightButAnim != null)
            {
                scrollRightButAnim.Move(AnimatedRectTransform.AnimationDirection.Right, 0.3f);
            }

            for(int a = 0; a < disableOnDragAnim.Length; a++)
            {
                // Null when a disableOnDrag button has no AnimatedRectTransform.
                if(disableOnDragAnim[a] != null)
                {
                    disableOnDragAnim[a].Move(AnimatedRectTransform.AnimationDirection.Down, 0.3f);
                }
            }

        }
    }

    private void HandleOnReturnFromItemReveal()
    {
        // Reverses HandleOnGachaItemReveal, restoring the buttons and allowing drags again.
        if(hideOnGachaReveal)
        {
            disableDrag = false;
            isRevealShowing = false;

            if(scrollLeftButton)
            {
                scrollLeftButton.interactable = true;
            }

            if(scrollRightButton)
            {
                scrollRightButton.interactable = true;
            }

            if(scrollLeftButAnim != null)
            {
                scrollLeftButAnim.Restore(AnimatedRectTransform.AnimationDirection.Left, 0.3f);
            }

            if(scrollRightButAnim != null)
            {
                scrollRightButAnim.Restore(AnimatedRectTransform.AnimationDirection.Right, 0.3f);
            }

            for(int a = 0; a < disableOnDragAnim.Length; a++)
            {
                if(disableOnDragAnim[a] != null)
                {
                    disableOnDragAnim[a].Restore(AnimatedRectTransform.AnimationDirection.Down, 0.3f);
                }
            }
        }
    }

    /// <summary>
    /// Dragging is suspended while disableOnAnimate plays its animation; completion allows it
    /// again.
    /// </summary>
    private void HandleOnAnimationBegin()
    {
        disableDrag = true;
        isAnimating = true;
    }

    private void HandleOnAnimationComplete()
    {
        disableDrag = false;
        isAnimating = false;
    }

    private void HandleOnClick()
    {
        StartCoroutine(DoDisableBecauseOfButtonPress());
    }

    private System.Collections.IEnumerator DoDisableBecauseOfButtonPress()
    {
        disableDrag = true;

        // Pauses dragging for 4 seconds when hideOnGachaReveal is set and for 0.5 seconds
        // otherwise.
        if(hideOnGachaReveal)
        {
            yield return Yielders.Get(4);
        }
        else
        {
            yield return Yielders.Get(0.5f);
        }

        // A gacha reveal or animation begun meanwhile keeps dragging off until it ends.
        disableDrag = isRevealShowing || isAnimating;
    }

    public delegate void GameObjectDelegate(GameObject go);
    public delegate void VoidDelegate();
}
