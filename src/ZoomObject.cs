/*
 * Serializable pairing of a transform with a list of scale vectors.
 */
using System;
using UnityEngine;

[Serializable]
public class ZoomObject
{
	public Transform myTransform;

	public Vector3[] scales;
}
