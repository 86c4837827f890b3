/*
 * Checks a clicked answer button against the target chosen by ShowButtonsBasedOnDifficulty. If the
 * sprite name on the first child's Image equals winButtonName, winCondition fires and the image
 * turns green; otherwise loseCondition fires and it turns red.
 */
using UnityEngine;
using UnityEngine.UI;

public class PressButtonCheck : MonoBehaviour
{
    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;

    private ShowButtonsBasedOnDifficulty buttonBoard;
    void Start()
    {
        buttonBoard = FindObjectOfType<ShowButtonsBasedOnDifficulty>();
    }

    // 按鈕監聽事件
    public void OnClick()
    {
        // Matching goes by sprite name, so two different sprites with the same name count as the
        // same answer.
        if (this.transform.GetChild(0).GetComponent<Image>().sprite.name == buttonBoard.winButtonName)
        {
            winCondition.ConditionMet();
            this.transform.GetChild(0).GetComponent<Image>().color = Color.green;
        }
        else
        {
            loseCondition.ConditionMet();
            this.transform.GetChild(0).GetComponent<Image>().color = Color.red;
        }
    }
}
