/*
 * When any listed condition fires, waits delayTime, then turns the object about z in steps every
 * 0.02 seconds until the angle passes angleLimit or startingAngle, where it is clamped and
 * stepping stops.
 */
using UnityEngine;

public class RotationWhenConditionMet : MonoBehaviour, IMicrogameDisableable
{
	public MicrogameCondition[] conditions;
	public float initRotVelocity = -1;
	public float rotAcceleration = -0.1f;
	public float delayTime;
	public float startingAngle;
	public float angleLimit;
	
	float rotVelocity;
	float angle;
	
	Transform myTransform;
	
	void Start()
	{
		myTransform = transform;
		rotVelocity = initRotVelocity;
	}
	
	void OnEnable()
	{
		for(int i = 0; i < conditions.Length; i++)
		{
			conditions[i].OnConditionMet += HandleOnConditionMet;
		}
	}

	void OnDisable()
	{
		for(int i = 0; i < conditions.Length; i++)
		{
			conditions[i].OnConditionMet -= HandleOnConditionMet;
		}
	}
	
	void HandleOnConditionMet (MicrogameCondition mc)
	{
		Invoke("doRotate", delayTime);
	}
	
	void doRotate()
	{
		// Each step adds the whole velocity to the angle, so the default -1 turns the object about
		// one degree per step.
		rotVelocity += rotAcceleration * Time.deltaTime;
		angle += rotVelocity;
		if (angle < angleLimit)
		{
			angle = angleLimit;
			return;
		}
		if (angle > startingAngle)
		{
			angle = startingAngle;
			return;
		}
		myTransform.localRotation = Quaternion.Euler (0, 0, angle);
		Invoke("doRotate", 0.02f);
	}

	public void EnableComponent(bool state)
	{
		if (state == true)
		{
			enabled = true;
		}
		else
		{
			enabled = false;
		}
	}	
}
