/*
 * Serializable pair of a camera position and orthographic size.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraZoom
{
	public Vector3 position;

	public float orthographicSize;
}
