/*
 * Makes the attached Button non-interactable delayTime seconds after any listed MicrogameCondition
 * is met. It listens only while enabled, so conditions met while it is disabled have no effect.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class DisableButtonWhenConditionMet : MonoBehaviour 
{
    public MicrogameCondition[] conditions;
    public float delayTime;

    private Button myButton;


	private void Start () 
    {
        myButton = GetComponent<Button>();
	}

    private void OnEnable()
    {
        for(int a = 0; a < conditions.Length; a++)
        {
            conditions[a].OnConditionMet += HandleOnConditionMet;
        }
    }

    private void OnDisable()
    {
        for(int a = 0; a < conditions.Length; a++)
        {
            conditions[a].OnConditionMet -= HandleOnConditionMet;
        }
    }

    private void HandleOnConditionMet(MicrogameCondition mc)
    {
        // Invoke finds the method by its name string, so renaming disableButton silently stops
        // this from working.
        Invoke("disableButton", delayTime);
    }

    private void disableButton()
    {
        myButton.interactable = false;
    }
}
