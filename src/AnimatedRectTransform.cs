/*
 * Slides a UI element off screen in one of four directions and back to where it started, and
 * scales it, all with LeanTween. Start records the starting position and scale, then works out
 * off-screen targets from the CanvasScaler reference resolution and the screen's aspect ratio, so
 * canvasScaler must be assigned and Start must have run before Move or Restore is called. Move and
 * Restore share moveTweenID, so a new move cancels the one in progress. Every call raises
 * OnAnimationBegin; OnAnimationComplete fires only when a timed tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedRectTransform : MonoBehaviour {
  public enum AnimationDirection { Up, Down, Left, Right }
  public delegate void BoolDelegate();
  public event BoolDelegate OnAnimationBegin;
  public event BoolDelegate OnAnimationComplete;

  public CanvasScaler canvasScaler;
  public bool startOffScreen = false;
  public AnimationDirection startOffScreenFrom = AnimationDirection.Left;
  public bool startScaleZero = false;

  //How much off screen should things be when displaying outwards
  public float offscreenNudgePercent = 0.1f;

  /// <summary>
  /// Cached in Awake so that Start, OnDisable and Restore can read the position without looking the
  /// component up again.
  /// </summary>
  private RectTransform myRectTransform;

  //X and Y initial position for object
  private Vector3 startPosition;
  //Inital scale for object
  private Vector3 startScale;
  //Start offscreen location of the object
  private Vector3 startOffscreenPosition;

  //Calculated offscreen positions
  private Vector3 offscreenLeft;
  private Vector3 offscreenRight;
  private Vector3 offscreenUp;
  private Vector3 offscreenDown;

  //LeanTween Ids
  private int moveTweenID;

  void Awake() {
    myRectTransform = GetComponent<RectTransform>();
  }

  void Start() {
    // The position at Start becomes the rest position that Restore returns to, and all off-screen
    // targets are offsets from it.
    startPosition = myRectTransform.localPosition;
    startScale = myRectTransform.localScale;

    CalculateOffScreenTargets();

    if (startOffScreen) {
      // Hides the element right away at the off-screen spot picked by startOffScreenFrom, so a
      // later Restore brings it in from that side.
      myRectTransform.localPosition = startOffscreenPosition;
    }
    if (startScaleZero) {
      // A zero time sets the scale at once with no tween; OnAnimationBegin still fires, but
      // OnAnimationComplete does not.
      Scale(Vector3.zero, 0f, 0f, LeanTweenType.linear);
    }
  }

  void OnDisable() {
    // Puts the element back off screen whenever it is disabled, so it is hidden again the next
    // time it is enabled until Restore runs.
    if(startOffScreen && myRectTransform != null) {
      myRectTransform.localPosition = startOffscreenPosition;
    }
  }
  /// <summary>
  /// Move to edge of screen
  /// </summary>
  /// <param name="direction"></param>
  /// <param name="time"></param>
  public void Move(AnimationDirection direction = AnimationDirection.Left,
      float time = 1f,
      float delay = 0f,
      LeanTweenType ease = LeanTweenType.linear) {
    // Stops any move or restore still running, so two tweens never pull the position toward
    // different targets.
    LeanTween.cancel(moveTweenID);

    Vector3 targetPosition;
    // Horizontal moves change only x and vertical moves change only y; the other axes come from
    // the start position.
    if (direction == AnimationDirection.Left) {
      targetPosition = new Vector3(offscreenLeft.x, startPosition.y, startPosition.z);
    } else if (direction == AnimationDirection.Right) {
      targetPosition = new Vector3(offscreenRight.x, startPosition.y, startPosition.z);
    } else if (direction == AnimationDirection.Up) {
      targetPosition = new Vector3(startPosition.x, offscreenUp.y, startPosition.z);
    } else {
      targetPosition = new Vector3(startPosition.x, offscreenDown.y, startPosition.z);
    }

    // A zero time jumps straight to the target, and OnAnimationComplete is not raised in that
    // case.
    if (time == 0) {
      transform.localPosition = targetPosition;
    }
    else {
      moveTweenID = LeanTween.moveLocal(gameObject, targetPosition, time)
        .setEase(ease)
        .setDelay(delay)
        .setOnComplete(() => { OnComplete(); }).id;
    }

    if (OnAnimationBegin != null) {
      OnAnimationBegin();
    }
  }

  /// <summary>
  /// Move back to initial spot
  /// </summary>
  public void Restore(AnimationDirection fromDirection = AnimationDirection.Left,
      float time = 1f,
      float delay = 0f,
      LeanTweenType ease = LeanTweenType.linear) {
    LeanTween.cancel(moveTweenID);

    // Already at rest: nothing moves and no event is raised.
    if (myRectTransform.localPosition == startPosition) {
      return;
    }

    Vector3 targetPosition;
    if (fromDirection == AnimationDirection.Left) {
      targetPosition = new Vector3(offscreenLeft.x, startPosition.y, startPosition.z);
    } else if (fromDirection == AnimationDirection.Right) {
      targetPosition = new Vector3(offscreenRight.x, startPosition.y, startPosition.z);
    } else if (fromDirection == AnimationDirection.Up) {
      targetPosition = new Vector3(startPosition.x, offscreenUp.y, startPosition.z);
    } else {
      targetPosition = new Vector3(startPosition.x, offscreenDown.y, startPosition.z);
    }

    // Jumps to the off-screen point on the fromDirection side first, so the element always slides
    // in from that side wherever it was before.
    myRectTransform.localPosition = targetPosition;
    if (time == 0) {
      transform.localPosition = startPosition;
    }
    else {

      moveTweenID = LeanTween.moveLocal(gameObject, startPosition, time)
        .setEase(ease)
        .setDelay(delay)
        .setOnComplete(() => { OnComplete(); }).id;
    }

    if (OnAnimationBegin != null) {
      OnAnimationBegin();
    }
  }

  /// <summary>
  /// The scale tween's id is not stored, so Move and Restore do not cancel it. The default delay
  /// here is one second, while Move and Restore default to none.
  /// </summary>
  public void Scale(Vector3 newScale,
    float time = 1f,
    float delay = 1f,
    LeanTweenType ease = LeanTweenType.linear) {
    if (time == 0) {
      transform.localScale = newScale;
    }
    else {
      LeanTween.scale(gameObject, newScale, time)
        .setEase(ease)
        .setDelay(delay)
        .setOnComplete(() => { OnComplete(); });
    }

    if (OnAnimationBegin != null) {
      OnAnimationBegin();
    }
  }

  public void ScaleRestore(float time = 1f, float delay = 1f, LeanTweenType ease = LeanTweenType.linear) {
    if (time == 0) {
      transform.localScale = startScale;
    }
    else {
      LeanTween.scale(gameObject, startScale, time)
        .setEase(ease)
        .setDelay(delay)
        .setOnComplete(() => { OnComplete(); });
    }

    if (OnAnimationBegin != null) {
      OnAnimationBegin();
    }
  }

  private void CalculateOffScreenTargets() {
    // Example: a 2000x1000 screen (ratio 2.0) with a 1000x1000 reference (ratio 1.0) gives
    // fixedAspect 2. With a nudge of 0.1, the left target is x minus 1000*2*1.1 = 2200.
    float screenAspectRatio = (float)Screen.width / (float)Screen.height;
    float scalingAspectRatio = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
    float fixedAspect = screenAspectRatio / scalingAspectRatio;

    offscreenLeft = myRectTransform.localPosition + new Vector3(
      -canvasScaler.referenceResolution.x * fixedAspect, 0f, 0f)
      * (1 + offscreenNudgePercent);
    offscreenRight = myRectTransform.localPosition + new Vector3(
      canvasScaler.referenceResolution.x * fixedAspect, 0f, 0f)
      * (1 + offscreenNudgePercent);
    // Vertical offsets use the reference height with no aspect correction. A 1000 height with a
    // 0.1 nudge puts the target 1100 above or below the start.
    offscreenUp = myRectTransform.localPosition + new Vector3(0f,
      canvasScaler.referenceResolution.y, 0f)
      * (1 + offscreenNudgePercent);
    offscreenDown = myRectTransform.localPosition + new Vector3(0f,
      -canvasScaler.referenceResolution.y, 0f)
      * (1 + offscreenNudgePercent);

    // Chooses which of the four targets Start and OnDisable use as the hidden position.
    if (startOffScreenFrom == AnimationDirection.Down) {
      startOffscreenPosition = offscreenDown;
    } else if (startOffScreenFrom == AnimationDirection.Up) {
      startOffscreenPosition = offscreenUp;
    } else if (startOffScreenFrom == AnimationDirection.Left) {
      startOffscreenPosition = offscreenLeft;
    } else if (startOffScreenFrom == AnimationDirection.Right) {
      startOffscreenPosition = offscreenRight;
    }
  }

  /// <summary>
  /// Tweens from Move, Restore, Scale and ScaleRestore all finish here and pass completion on to
  /// subscribers.
  /// </summary>
  private void OnComplete() {
    if (OnAnimationComplete != null) {
      OnAnimationComplete();
    }
  }
}
