/*
 * Pins this object's world z to a fixed depth taken from the truck, while x and y stay wherever
 * they already are.
 */
using UnityEngine;

public class CarShadowRemainOnGround : MonoBehaviour, IMicrogameDisableable {

	public Transform myCarTransform;
	public Transform truckTransform;
	private Transform myTransform;

	public float truckOffsetZ = 2;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		// Runs once, so the offset becomes an absolute z from the truck's starting depth: a truck
		// at z 10 with offset 2 gives 12.
		truckOffsetZ += truckTransform.position.z;
	}

	void Update() {
		float x = myTransform.position.x;
		float y = myTransform.position.y;

		myTransform.position = new Vector3 (x, y, truckOffsetZ);

	}

	public void EnableComponent(bool state){
		this.enabled = state;
	}
}
