/*
 * Keeps a material's texture tiling equal to the object's local scale on the chosen axes, so the
 * texture repeats across a scaled mesh. Start caches the material, and Update retiles only when
 * the scale has changed since the last retile.
 */
using UnityEngine;

public class MeshRendererMatchTileWithScale : MonoBehaviour {
	public bool matchXScale;
	public bool matchYScale;

	private MeshRenderer myMeshRenderer;
	private Material myMaterial;
	private Transform myTransform;
	private Vector3 lastScale;

	private void Start() {
		myMeshRenderer = GetComponent<MeshRenderer>();
		myTransform = GetComponent<Transform>();
		if ( myMeshRenderer ) {
			// Reading material gives this renderer its own material instance, so retiling does not
			// affect other objects that share the asset.
			myMaterial = myMeshRenderer.material;
		}
		// The material is tiled for unit scale, so any other starting scale is retiled on the first frame.
		lastScale = Vector3.one;
	}

	private void Update() {
		if ( myMaterial && myTransform.localScale != lastScale ) {
			if ( matchXScale && matchYScale ) {
				myMaterial.mainTextureScale = new Vector2( myTransform.localScale.x, myTransform.localScale.y );
			}
			else if ( matchXScale ) {
				myMaterial.mainTextureScale = new Vector2( myTransform.localScale.x, myMaterial.mainTextureScale.y );
			}
			else if ( matchYScale ) {
				myMaterial.mainTextureScale = new Vector2( myMaterial.mainTextureScale.x, myTransform.localScale.y );
			}
			// Recorded even when neither axis flag is set, so an unchanged scale costs only the
			// comparison.
			lastScale = myTransform.localScale;
		}
	}
}
