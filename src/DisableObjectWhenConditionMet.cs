/*
 * Hides a group of objects a set delay after any listed MicrogameCondition fires, listening only
 * while the component is enabled.
 */
using UnityEngine;

public class DisableObjectWhenConditionMet : MonoBehaviour, IMicrogameDisableable {

	public MicrogameCondition[] conditions;
	public GameObject[] hideGroup;
	public float delayTime;
	
	void OnEnable()
	{
		for (int i = 0; i < conditions.Length; ++i)
		{
			conditions[i].OnConditionMet += HandleOnConditionMet;
		}
	}
	
	void OnDisable()
	{
		for (int i = 0; i < conditions.Length; ++i)
		{
			conditions[i].OnConditionMet -= HandleOnConditionMet;
		}
	}
	
	void HandleOnConditionMet(MicrogameCondition mc)
	{
		// Invoke looks the method up by name, so renaming hideGameObjects stops the hiding; each
		// met condition schedules its own call.
		Invoke("hideGameObjects",delayTime);
	}

	void hideGameObjects()
	{
		for (int i = 0; i < hideGroup.Length; i++) 
		{
			hideGroup[i].SetActive(false);
		}
	}

	public void EnableComponent(bool state)
	{
		this.enabled = state;
	}
}
