/*
 * Grows a load bar's width toward the scene loader's current progress each frame, with smoothing;
 * the full width is taken from the background image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleLoadBar : MonoBehaviour {
	public Image loadBarBG;
	public Image loadBar;
	public float smoothTime;

	RectTransform myRect;
	Vector2 fullSize;
	Vector2 curVel;

	public float progress {
		get;
		private set;
	}

	void Start() {
		myRect = loadBar.GetComponent<RectTransform>();
		fullSize = loadBarBG.rectTransform.sizeDelta;
		// Starts the bar at zero width so it grows from empty.
		myRect.sizeDelta = new Vector2(0f, myRect.sizeDelta.y);
	}

	void Update() {
		if(SceneLoader.Instance && SceneLoader.Instance.asyncOp != null) {
 			progress = SceneLoader.Instance.asyncOp.progress;
			Vector2 desiredSize = new Vector2(fullSize.x * progress, myRect.sizeDelta.y);
			// SmoothDamp keeps its velocity in curVel between frames; with progress 0.5 and a
			// 400-wide background, the target width is 200.
			myRect.sizeDelta = Vector2.SmoothDamp(myRect.sizeDelta,
			                                      desiredSize,
			                                      ref curVel,
			                                      smoothTime,
			                                      float.PositiveInfinity,
			                                      Time.deltaTime);
		}
	}


}
