/*
 * Turns a UI Button into a right-or-wrong answer. Start hooks the click, and each click fires
 * winCondition when the button's GameObject tag equals checkTag (default "WinButton"), or
 * loseCondition otherwise, again on every repeat click.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CheckIfClickRightButton : MonoBehaviour
{
    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;
    public string checkTag = "WinButton";
    private Button myButton;

    void Start()
    {
        myButton = GetComponent<Button>();

        myButton.onClick.AddListener(() => { CheckOnButtonClickCondition(); });
    }

    // 按鈕監聽事件
    private void CheckOnButtonClickCondition()
    {
        if (myButton.tag == this.checkTag)
        {
            winCondition.ConditionMet();
        }
        else
        {
            loseCondition.ConditionMet();
        }
    }
}
