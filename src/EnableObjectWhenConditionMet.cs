/*
 * Activates a group of objects after a set delay once any listed MicrogameCondition fires,
 * subscribing in OnEnable and unsubscribing in OnDisable.
 */
using UnityEngine;

public class EnableObjectWhenConditionMet : MonoBehaviour {

	public MicrogameCondition[] conditions;
	public GameObject[] showGroup;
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
		// The name string must match showGameObjects exactly for the delayed call to run.
		Invoke("showGameObjects",delayTime);
	}
	
	void showGameObjects()
	{
		for (int i = 0; i < showGroup.Length; i++) 
		{
			showGroup[i].SetActive(true);
		}
	}
}
