using UnityEngine;

public class StopMoveAndRotateWhenConditionMet : MonoBehaviour {	
	public MicrogameCondition[] conditions;	

	private IMicrogameDisableable[] moveAndRotateOjects;

    private void Start() {
        // Collected once, from this object and its active children only.
        moveAndRotateOjects = GetComponentsInChildren<IMicrogameDisableable>();
    }

    void OnEnable(){
		for (int i = 0; i < conditions.Length; i++) {
			conditions [i].OnConditionMet += StopCarOnCollidion;
		}
	}

	void OnDisable(){
		for (int i = 0; i < conditions.Length; i++) {
			conditions [i].OnConditionMet -= StopCarOnCollidion;
		}
	}

	void StopCarOnCollidion (MicrogameCondition mc)
	{		
		for (int i = 0; i < moveAndRotateOjects.Length; i++) {
			// Stops every collected component whichever condition fired.
			moveAndRotateOjects[i].EnableComponent (false);
		}
	}
}
