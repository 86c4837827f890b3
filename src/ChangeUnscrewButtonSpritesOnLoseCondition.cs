/*
 * After the microgame fails, this swaps the Image's sprite once showTimeDelay seconds have passed,
 * unless the linked button condition was met first. The condition flag is set by an event and is
 * read only when the delayed call runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeUnscrewButtonSpritesOnLoseCondition : MonoBehaviour {
	public Sprite spriteToChange;
	public float showTimeDelay;
	public MicrogameCondition buttonCondition;

	bool isButtonConditionMet;
	MicrogamePlayer mp;
	void Start () {
		mp = FindObjectOfType<MicrogamePlayer>();
		if(mp){
			mp.OnMicrogameFail += HandleOnMicrogameFail;
		}
	}
	/// <summary>
	/// OnEnable runs before Start, so on the first enable mp is still null and the fail event is
	/// hooked in Start instead.
	/// </summary>
	void OnEnable() {
		//handle microgamePlayer events
		if(mp){
			mp.OnMicrogameFail += HandleOnMicrogameFail;
		}
		//handle other events
		buttonCondition.OnConditionMet += HandleOnButtonCondition;
	}

	void OnDisable() {
		//handle microgamePlayer events
		if(mp){
			mp.OnMicrogameFail -= HandleOnMicrogameFail;
		}
		//handle other events
		buttonCondition.OnConditionMet -= HandleOnButtonCondition;
	}
	
	void HandleOnButtonCondition (MicrogameCondition mc) {
		isButtonConditionMet = true;
	}

	void HandleOnMicrogameFail ()
	{
		if(mp){
			// Invoke finds the method by its name string, so renaming changeSpriteOnFail breaks
			// this without a compile error.
			Invoke("changeSpriteOnFail",showTimeDelay);
		}
	}

	void changeSpriteOnFail() {
		if(!isButtonConditionMet){
			GetComponent<Image>().sprite = spriteToChange;
		}
	}
	
}
