/*
 * Zeroes this object's Rigidbody velocity whenever any listed MicrogameCondition reports being
 * met; angular velocity and later forces are left alone.
 */
using UnityEngine;

/// <summary>
/// RequireComponent ensures a Rigidbody exists, so GetComponent in Start finds one.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class StopRigidbodyWhenConditionMet : MonoBehaviour {
	public MicrogameCondition[] conditions;	
	private Rigidbody myRigidbody;

	void Start(){
		myRigidbody = GetComponent<Rigidbody> ();
	}

	void OnEnable(){
        for (int i = 0; i < conditions.Length; i++) {
            conditions[i].OnConditionMet += HandleOnConditionMet;
        }
	}

	void OnDisable(){
        for (int i = 0; i < conditions.Length; i++) {
            conditions[i].OnConditionMet -= HandleOnConditionMet;
        }
	}

	void HandleOnConditionMet (MicrogameCondition mc)
	{
		myRigidbody.velocity = Vector3.zero;
	}
}
