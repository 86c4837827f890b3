/*
 * Debug driver for two AnimatedRectTransform components: each frame it checks four keys and calls
 * Restore or Move on one of the rects, always with direction Down, moveTime as the duration and
 * linear easing.
 */
using UnityEngine;

public class DebugAnimatedRect : MonoBehaviour
{
    public AnimatedRectTransform anim1;
    public AnimatedRectTransform anim2;
    public float moveTime = 1;

    public KeyCode restore1 = KeyCode.Alpha1;
    public KeyCode restore2 = KeyCode.Alpha2;

    public KeyCode hide1 = KeyCode.H;
    /// <summary>
    /// Both hide keys default to H, so with the defaults one press calls Move on both rects in the
    /// same frame.
    /// </summary>
    public KeyCode hide2 = KeyCode.H;

    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // These are independent ifs, so a restore key and a hide key pressed in the same frame
        // both fire, and the hide call is issued last.
        if (Input.GetKeyDown(restore1))
        {
            anim1.Restore(AnimatedRectTransform.AnimationDirection.Down, moveTime, 0, LeanTweenType.linear);
        }

        if (Input.GetKeyDown(restore2))
        {
            anim2.Restore(AnimatedRectTransform.AnimationDirection.Down, moveTime, 0, LeanTweenType.linear);
        }
        if (Input.GetKeyDown(hide1))
        {
            anim1.Move(AnimatedRectTransform.AnimationDirection.Down, moveTime, 0, LeanTweenType.linear);
        }

        if (Input.GetKeyDown(hide2))
        {
            anim2.Move(AnimatedRectTransform.AnimationDirection.Down, moveTime, 0, LeanTweenType.linear);
        }

    }
}
