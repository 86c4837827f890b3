/*
 * Applies a sorting layer name and order set in the inspector to the object's MeshRenderer once at
 * Start, and does nothing if no MeshRenderer is attached.
 */
using UnityEngine;

public class MeshRendererSetSortingLayer : MonoBehaviour {
	public string layerName;
	public int orderInLayer;
    private MeshRenderer myMeshRenderer;

	private void Start() {
		myMeshRenderer = GetComponent<MeshRenderer>();
		if ( myMeshRenderer ) {
			myMeshRenderer.sortingLayerName = layerName;
			myMeshRenderer.sortingOrder = orderInLayer;
		}
	}
}
