/*
 * Scrolls a renderer's texture offset at a fixed rate per second, wrapping each axis back to zero.
 */
using UnityEngine;

public class MeshRendererScroll : MonoBehaviour {
	public Vector2 scrollSpeed;

	private float xOffset, yOffset;
	private Material myMat;

	private void Start() {
		myMat = GetComponent<Renderer>().material;
	}

	private void Update() {
		xOffset += scrollSpeed.x*Time.deltaTime;
		yOffset += scrollSpeed.y*Time.deltaTime;

		// For example, with a speed of 0.5 the offset reaches 1 after two seconds and restarts at
		// 0.
		if ( xOffset >= 1f ) { xOffset = 0f; }
		if ( yOffset >= 1f ) { yOffset = 0f; }

		myMat.mainTextureOffset = new Vector2(xOffset, yOffset);
	}
}
