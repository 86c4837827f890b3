/*
 * On the MicrogamePlayer's fail event, waits showTimeDelay seconds and then fires the three mode
 * triggers on every listed Animator.
 */
using UnityEngine;

public class ShowAnimationOnLoseCondition : MonoBehaviour {

	public Animator[] animators;

	public string easyMode = string.Empty;
	public string midMode = string.Empty;
	public string hardMode = string.Empty;

	public float showTimeDelay;

	private MicrogamePlayer mp;	

	void Start () {
		mp = FindObjectOfType<MicrogamePlayer>();
		// Start subscribes here because mp is still null during the first OnEnable, which runs
		// before Start.
		if (mp) {
			mp.OnMicrogameFail += HandleOnMicrogameFail;	
		}			
	}

	void OnEnable(){
		// Subscribes again after a later re-enable; OnDisable unsubscribes, so the handler stays
		// attached once.
		if (mp) {
			mp.OnMicrogameFail += HandleOnMicrogameFail;	
		}
	}

	void OnDisable(){
		if (mp) {
			mp.OnMicrogameFail -= HandleOnMicrogameFail;
		}
	}

	void HandleOnMicrogameFail ()
	{	
		if (mp) {			
			// Invoke finds the method by name, so this string must match animationOnFail exactly.
			Invoke ("animationOnFail", showTimeDelay);
		}
	}

	void animationOnFail(){	
		for (int i = 0; i < animators.Length; i++) {
			// All three triggers are set every time; which one an Animator reacts to depends on
			// its own parameters.
			animators [i].SetTrigger (hardMode);
			animators [i].SetTrigger (midMode);
			animators [i].SetTrigger (easyMode);
		}
	}
}
