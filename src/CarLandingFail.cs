using UnityEngine;

/// <summary>
/// Car failure resolves this microgame
/// And provides the lose condition.
/// </summary>
public class CarLandingFail : MonoBehaviour {

	public MicrogameCondition loseCondition;

	public LayerMask collisionLayers;

	public CarLandingForSuccess carSuccess;
	public FollowMouseToMoveLeftRight tapOfMyCar;

	public GameObject crashThorn;
	public AudioSource crash2Sound;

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

			// Steering and the win script are switched off, then the crash is shown and the lose
			// condition is reported.
			tapOfMyCar.enabled = false;
			carSuccess.enabled = false;
			crash2Sound.Play ();
			crashThorn.SetActive (true);
			loseCondition.ConditionMet();

		}
	}
}
