/*
 * Keeps a strip of background panels moving like a carousel, one slot per rotate event from the
 * linked FakeScroller, and slides the whole strip up out of view while a gacha item is revealed.
 * Start puts the first slots.Length panels on the slots and tweens the rest to the left offscreen
 * point. Each rotation does four things in order: it tweens one panel in from an offscreen point,
 * shifts the others one slot, sends the far-end panel out, and then shifts the index table with
 * wraparound. Handlers are hooked in OnEnable and unhooked in OnDisable, and GachaUI is found by
 * type once and cached.
 */
using UnityEngine;

/// <summary>
/// Slides a row of background panels between fixed slots, one step per scroller rotation;
/// indicesOfObjInSlots[i] is the index in objects of the panel sitting in slot i.
/// </summary>
public class FakeScrollerBG : MonoBehaviour {

	public FakeScroller fakeScroller;
	public RectTransform[] slots;
	public RectTransform[] objects;
	public RectTransform offscreenLeft;
	public RectTransform offscreenRight;

	public AnimatedRectTransform animatedRect;

	private int[] indicesOfObjInSlots;

	public float cycleTime = 0.3f;
	public float exitScreenTime = 0.15f;

	private GachaUI gachaUI;


	private void Start() {

		// Assumes objects has at least as many entries as slots, since objects[i] is read for
		// every slot index.
		indicesOfObjInSlots = new int[slots.Length];

		for(int i = 0; i < slots.Length; i++)
		{
			objects[i].position = slots[i].position;
			indicesOfObjInSlots[i] = i;
		}

		for(int i = slots.Length; i < objects.Length; i++)
		{
			LeanTween.move(objects[i].gameObject, offscreenLeft.position, cycleTime).setEase(LeanTweenType.easeOutCubic);
		}

	}

	private void OnEnable() {
		if(fakeScroller != null) {
			fakeScroller.OnRotateClockwise += RotateClockwise;
			fakeScroller.OnRotateCounterClockwise += RotateCounterClockwise;
		}

		if(gachaUI == null) {
			gachaUI = FindObjectOfType<GachaUI>();
		}
		if(gachaUI != null) {
			gachaUI.OnItemReveal += Hide;
			gachaUI.OnReturnFromReveal += Show;
		}
	}

	private void OnDisable() {
		if(fakeScroller != null) {
			fakeScroller.OnRotateClockwise -= RotateClockwise;
			fakeScroller.OnRotateCounterClockwise -= RotateCounterClockwise;
		}

		if(gachaUI != null) {
			gachaUI.OnItemReveal -= Hide;
			gachaUI.OnReturnFromReveal -= Show;
		}
	}

	public void RotateClockwise()
	{
		int objectToMoveIndex;

		// Picks the panel that comes before slot 0's panel in objects, wrapping around. With 5
		// objects and slots holding {0,1,2}, it picks objects[4].
		if(indicesOfObjInSlots[0] > 0)
		{
			objectToMoveIndex = indicesOfObjInSlots[0] - 1;
		}
		else
		{
			objectToMoveIndex = objects.Length - 1;
		}

		// Snaps the panel to the left offscreen point first, so it slides in from the left instead
		// of from wherever it last stopped.
		objects[objectToMoveIndex].position = offscreenLeft.position;

		Vector3 newPos = slots[0].position;
		LeanTween.move(objects[objectToMoveIndex].gameObject, newPos, cycleTime).setEase(LeanTweenType.easeOutCubic);

		// Moves the panel in slot i to slot i+1. The last slot's panel is not moved here.
		for(int i = 0; (i) < slots.Length - 1; i++)
		{
			newPos = slots[i+1].position;

			objectToMoveIndex = indicesOfObjInSlots[i];
			LeanTween.move(objects[objectToMoveIndex].gameObject, newPos, cycleTime).setEase(LeanTweenType.easeOutCubic);
		}

		// The loop body does not depend on i. It runs only when there are surplus panels, and it
		// sends the last slot's panel off to the right with a shorter ease-in tween.
		for(int i = slots.Length; i <objects.Length; i++)
		{
			newPos = offscreenRight.position;

			objectToMoveIndex = indicesOfObjInSlots[indicesOfObjInSlots.Length - 1];
			LeanTween.move(objects[objectToMoveIndex].gameObject, newPos, exitScreenTime).setEase(LeanTweenType.easeInCubic);
		}

		// Shifts the table to match the tweens. With 5 objects, {0,1,2} becomes {4,0,1}.
		for(int i = 0; i < slots.Length; i++)
		{
			indicesOfObjInSlots[i]--;

			if(indicesOfObjInSlots[i] < 0)
			{
				indicesOfObjInSlots[i] = objects.Length - 1;
			}
		}

	}

	public void RotateCounterClockwise()
	{
		int objectToMoveIndex;

		// Mirror of the clockwise pick: the panel after the last slot's panel, wrapping. With 5
		// objects and slots holding {2,3,4}, it picks objects[0].
		if(indicesOfObjInSlots[indicesOfObjInSlots.Length - 1] < objects.Length - 1)
		{
			objectToMoveIndex = indicesOfObjInSlots[indicesOfObjInSlots.Length - 1] + 1;
		}
		else
		{
			objectToMoveIndex = 0;
		}

		objects[objectToMoveIndex].position = offscreenRight.position;

		Vector3 newPos = slots[slots.Length - 1].position;
		LeanTween.move(objects[objectToMoveIndex].gameObject, newPos, cycleTime).setEase(LeanTweenType.easeOutCubic);

		// Moves the panel in slot i to slot i-1, walking down to slot 1.
		for(int i = slots.Length - 1; (i) > 0; i--)
		{
			newPos = slots[i - 1].position;

			objectToMoveIndex = indicesOfObjInSlots[i];
			LeanTween.move(objects[objectToMoveIndex].gameObject, newPos, cycleTime).setEase(LeanTweenType.easeOutCubic);
		}

		// As in the clockwise case, slot 0's panel leaves only when there are surplus panels; with
		// none it is the panel that just entered the last slot.
		if(objects.Length > slots.Length)
		{
			newPos = offscreenLeft.position;

			objectToMoveIndex = indicesOfObjInSlots[0];
			LeanTween.move(objects[objectToMoveIndex].gameObject, newPos, exitScreenTime).setEase(LeanTweenType.easeInCubic);
		}


		// With 5 objects, {2,3,4} becomes {3,4,0}.
		for(int i = 0; i < slots.Length; i++)
		{
			indicesOfObjInSlots[i]++;

			if(indicesOfObjInSlots[i] > objects.Length - 1)
			{
				indicesOfObjInSlots[i] = 0;
			}
		}

	}

	/// <summary>
	/// Slides the strip up over 0.3 s when a reveal starts. Show brings it back over the same time.
	/// </summary>
	private void Hide() {

		if(animatedRect != null)
		{
			animatedRect.Move(AnimatedRectTransform.AnimationDirection.Up, 0.3f, 0f, LeanTweenType.easeInBack);
		}
	}

	private void Show() {

		if(animatedRect != null)
		{
			animatedRect.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.3f, 0f, LeanTweenType.easeOutBack);
		}
	}

}
