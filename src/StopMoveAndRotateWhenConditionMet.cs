/*
 * Gathers every IMicrogameDisableable component on this object and its children at Start, and when
 * any listed condition is met, calls EnableComponent(false) on each of them.
 */
using UnityEngine;

public class StopMoveAndRotateWhenConditionMet : MonoBehaviour {	
	public MicrogameCondition[] conditions;	

	private IMicrogameDisableable[] moveAndRotateObjects;

    private void Start() {
        // Taken once at Start, so components added later are not included.
        moveAndRotateObjects = GetComponentsInChildren<IMicrogameDisableable>();
    }

    void OnEnable(){
		for (int i = 0; i < conditions.Length; i++) {
			// Subscriptions follow enable and disable, so while this component is disabled, met
			// conditions are ignored.
			conditions [i].OnConditionMet += StopCarOnCollision;
		}
	}

	void OnDisable(){
		for (int i = 0; i < conditions.Length; i++) {
			conditions [i].OnConditionMet -= StopCarOnCollision;
		}
	}

	void StopCarOnCollision (MicrogameCondition mc)
	{		
		for (int i = 0; i < moveAndRotateObjects.Length; i++) {
			moveAndRotateObjects[i].EnableComponent (false);
		}
	}
}
