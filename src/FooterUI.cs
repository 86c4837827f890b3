/*
 * Slides the footer down off screen when GachaUI raises OnItemReveal and brings it back on
 * OnReturnFromReveal, using the times and eases set in the inspector.
 */
using UnityEngine;

public class FooterUI : MonoBehaviour {

	public AnimatedRectTransform animatedRect;

	private GachaUI gachaUI;

	public float hideTime = 1f;
	public LeanTweenType hideEase = LeanTweenType.linear;
	public float showTime = 1f;
	public LeanTweenType showEase = LeanTweenType.linear;

	
	private void OnEnable() {
		if(gachaUI == null) {
			// Found once and cached. If no GachaUI exists, the footer never moves.
			gachaUI = FindObjectOfType<GachaUI>();
		}
		if(gachaUI != null) {
			gachaUI.OnItemReveal += Hide;
			gachaUI.OnReturnFromReveal += Show;
		}
	}

	private void OnDisable() {
		if(gachaUI != null) {
			gachaUI.OnItemReveal -= Hide;
			gachaUI.OnReturnFromReveal -= Show;
		}
	}

	private void Hide() {

		if(animatedRect != null)
		{
			animatedRect.Move(AnimatedRectTransform.AnimationDirection.Down, hideTime, 0f, hideEase);
		}
	}

	private void Show() {

		if(animatedRect != null)
		{
			animatedRect.Restore(AnimatedRectTransform.AnimationDirection.Down, showTime, 0f, showEase);
		}
	}

}
