using UnityEngine;
using System.Collections;

public class CarLandingForSuccess : MonoBehaviour, IMicrogameDisableable {

	public MicrogameCondition winCondition;

	public LayerMask collisionLayers;

    public MoveForward truckMove;

	public CarLandingFail carFail;
	public FollowMouseToMoveLeftRight tapOfMyCar;

	public Transform carSpriteTransform;

	public Transform mainCameraTransform;
	public float moveToCenterTime = 1;

	/// <summary>
	/// The other object's layer bit must be set in collisionLayers. Example: layer 8 gives mask
	/// 256.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		// 获取碰撞到的物体的Layer的Mask
		int otherLayerMask = 1 << other.gameObject.layer;
		// COLLIDER detect the conliider layer
		if ((collisionLayers.value & otherLayerMask) > 0) {

			truckMove.enabled = false;
			tapOfMyCar.enabled = false;
			carFail.enabled = false;

			// The camera's localPosition is set to the car sprite's localPosition, 8 units back on
			// Z.
			Vector3 target = carSpriteTransform.localPosition + new Vector3(0, 0, -8);

			StartCoroutine(DoMove(target, mainCameraTransform, moveToCenterTime, 0.0f));

			winCondition.ConditionMet();
		}
	}

	/// <summary>
	/// After waiting time seconds, moves movedTransform straight to target over movetime seconds,
	/// then snaps it onto target. Example: a distance of 8 with movetime 1 moves at 8 units per
	/// second.
	/// </summary>
	IEnumerator DoMove(Vector3 target, Transform movedTransform, float movetime, float time){
		yield return Yielders.Get(time);

		Vector3 moveDirection = (target - movedTransform.localPosition).normalized;
		float moveDistance = (target - movedTransform.localPosition).magnitude;
		float startTime = Time.time;

		// When movetime is 0 the loop is skipped and the snap happens at once, so the division
		// inside never runs.
		while(Time.time - startTime < movetime)
		{
			movedTransform.localPosition += moveDirection * (moveDistance / movetime * Time.deltaTime);
			yield return null;
		}
		movedTransform.localPosition = target;
	}

	public void EnableComponent(bool state){
		this.enabled = state;
	}

}
