/*
 * Listens to each listed MicrogameCondition and, delayTime seconds after any of them is met,
 * disables the bgMove component.
 */
using UnityEngine;

public class StopBackgroundCirculationWhenConditionMet : MonoBehaviour {
	public MicrogameCondition[] conditions;	
	public BackgroundCirculationDownDirection bgMove;
	public float delayTime;	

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
		// Each met condition schedules its own call, and disabling a component that is already
		// disabled has no further effect.
		Invoke ("stopBGCirculation",delayTime);
	}

	void stopBGCirculation(){
		bgMove.enabled = false;
	}
}
