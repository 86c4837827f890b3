/*
 * After Begin, blends this object's local rotation between two reference rotations by its distance
 * from targetObject: at the starting distance it matches startRotation, at zero it matches
 * endRotation. Once the distance first grows, it switches for good to blending toward the inverse
 * of startRotation instead.
 */
using UnityEngine;

public class RotateTowardsObject : MonoBehaviour {
	public Transform targetObject;
	public Transform startRotation;
	public Transform endRotation;
	public bool autoStart;

	private Transform myTransform;
	private Quaternion startRotationInverted;
	private float startDistance;	
	private float distance;	
	private bool isStarted;
	/// <summary>
	/// Starts at the largest float so the first frame never counts as moving away.
	/// </summary>
	private float lastDistance = float.MaxValue;
	private bool isTravellingTowardTarget = true;

	private void Start () {
		myTransform = transform;		
		// Cached once, so later changes to startRotation do not reach the receding blend.
		startRotationInverted = Quaternion.Inverse(startRotation.rotation);
		if (autoStart){			
			Begin();
		}
	}
	
	private void Update () {
		if (isStarted){
			distance = (targetObject.position-myTransform.position).magnitude;	
			// Any frame in which the gap widens marks the object as past the target, and the flag
			// is never set back.
			if (distance>lastDistance){
				isTravellingTowardTarget = false;
			}	
			if (isTravellingTowardTarget){			
				// Example: starting 10 units away, at 5 units the blend factor is 0.5, halfway
				// between the two rotations.
				myTransform.localRotation = Quaternion.Slerp (endRotation.rotation, startRotation.rotation, distance/startDistance);
			}else{
				myTransform.localRotation = Quaternion.Slerp (endRotation.rotation, startRotationInverted, distance/startDistance);
			}
			lastDistance = distance;
		}
	}

	public void Begin(){	
		// Relies on Start having cached myTransform, so call it only after Start has run.
		startDistance = (myTransform.position-targetObject.position).magnitude;
		isStarted=true;
	}
}
