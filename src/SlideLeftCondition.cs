/*
 * Detects leftward swipes by the first touch and raises this condition for each one, stopping
 * after numberOfInputLimition swipes. The start point is stored on Began and compared with the end
 * point on Ended. Whichever of horizontal or vertical travel is larger decides the axis, and only
 * a leftward move beyond slideThreshold counts.
 */
using UnityEngine;

public class SlideLeftCondition : MicrogameCondition, IMicrogameDisableable
{

	public float slideThreshold = 15f;
	public float timeBetweenInputs = 0.2f;
	public int numberOfInputLimition = 1;
	private int currentInputCount = 0;

	private bool isInputFinished = false;

	private Vector2 touchBeganPosition;

	private void Update() {

		if (isInputFinished) {
			return;
		}

		if (Input.touchCount > 0)  {

			Touch touch = Input.touches[0];

			// 根据触摸阶段进行处理
			switch (touch.phase)  {

				// 开始触摸
				case TouchPhase.Began:

				touchBeganPosition = touch.position;
				break;

				// 移动触摸
				case TouchPhase.Moved:
				break;

				// 结束触摸
				case TouchPhase.Ended:
					checkSlide (touch.position);

				break;
			}
		}

	}

	/// <summary>
	/// Checks the slide state.
	/// </summary>
	/// <param name="aTouchPosition">A touch position.</param>
	private void checkSlide (Vector2 aTouchPosition) {

		var touchEndPos = aTouchPosition;

		var xPos = touchEndPos.x;
		var yPos = touchEndPos.y;

		var deltaX = xPos - touchBeganPosition.x;
		var deltaY = yPos - touchBeganPosition.y;

		// Horizontal wins only when strictly larger: 30 left and 10 up counts as left, but 20 left
		// and 20 up is treated as vertical and ignored.
		if (Mathf.Abs (deltaX) > Mathf.Abs(deltaY)) {

			// on X axis.
			if (deltaX > slideThreshold) {
				// slide right

			} else if (deltaX < -slideThreshold) {
				// slide left
				ConditionMet();
				currentInputCount ++;

				// Once the limit is reached, Update returns early, so later touches are ignored;
				// with the default limit of 1, a single left swipe finishes input.
				if (currentInputCount >= numberOfInputLimition) {
					isInputFinished = true;
				}

			}

		} else {

			// on Y axis.
			if (deltaY > slideThreshold) {
				// slide up

			} else if (deltaY < -slideThreshold) {
				// slide down

			}
		}
	}

	public override void ConditionMet() {
		TriggerConditionMet();
	}

	public void EnableComponent(bool state){
		this.enabled = state;
	}

}
