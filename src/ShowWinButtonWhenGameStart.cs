/*
 * Finds the winning button picked by the button group, passes its icon sprite and colour to the
 * MicrogamePlayer as the instruction, and points the car light at that button's light object. When
 * either the win or the lose condition fires, every other visible button is greyed out and a light
 * effect starts on the winning one.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ShowWinButtonWhenGameStart : MonoBehaviour,IMicrogameDisableable
{
    public MicrogameCondition winCondition;
    public MicrogameCondition loseCondition;

    public RandomShowButtonsAndChooseWinOneBasedOnDifficulty buttonsGroup;
    ShowGameObjectOnWinCondition carLight;
    RandomRepeatActiveChildObject winLightEffect;
    string winButtonTag;
    MicrogamePlayer mp;
    // Use this for initialization
    void Start ()
    {
        mp = FindObjectOfType<MicrogamePlayer>();
        carLight = GetComponent<ShowGameObjectOnWinCondition>();
        winLightEffect = GetComponent<RandomRepeatActiveChildObject>();
        // Kept off until a condition fires and ConditionEvent sets its target.
        winLightEffect.enabled = false;
        StartCoroutine(showWinCar(0f));
	}
    private void OnEnable()
    {
        loseCondition.OnConditionMet += ConditionEvent;
        winCondition.OnConditionMet += ConditionEvent;
    }
    private void OnDisable()
    {
        loseCondition.OnConditionMet -= ConditionEvent;
        winCondition.OnConditionMet -= ConditionEvent;
    }

    /// <summary>
    /// Expects each button's first child to be the tagged choice, with the Image on that child's
    /// first child and the light target one level below. Buttons without children are skipped.
    /// </summary>
    void ConditionEvent(MicrogameCondition mc)
    {
        foreach (GameObject button in buttonsGroup.buttonsGroup)
        {
            if (button.transform.childCount > 0)
            {
                if (button.transform.GetChild(0).gameObject.activeSelf)
                {
                    if (button.transform.GetChild(0).tag != winButtonTag)
                    {
                        button.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                    }
                    else
                    {
                        winLightEffect.gameObj =
                            button.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject;
                        winLightEffect.enabled = true;
                    }

                }
            }
        }
    }
    /// <summary>
    /// Yields on Yielders.Get(time) before any lookup, so the win tag and button are read after
    /// Start returns rather than during it.
    /// </summary>
    System.Collections.IEnumerator showWinCar(float time)
    {
        yield return Yielders.Get(time);
        winButtonTag = FindObjectOfType<RandomShowButtonsAndChooseWinOneBasedOnDifficulty>().winButtonTag;
        GameObject winButton = GameObject.FindGameObjectWithTag(winButtonTag);
        mp.instructionSprite = winButton.transform.GetChild(0).GetComponent<Image>().sprite;
        mp.instructionSpriteColour = winButton.transform.GetChild(0).GetComponent<Image>().color;
        // The light is the second child of the button's first child.
        GameObject light = winButton.GetComponent<RectTransform>().GetChild(0).GetComponent<RectTransform>().GetChild(1).gameObject;
        carLight.showObjects = new GameObject[] {light};
    }
    public void EnableComponent(bool state)
    {
        enabled = state;
    }

   
    
}
