/*
 * Picks how many time purchases the player must make and how many minutes each adds. On click it
 * wins only if BuyTimeButton's count matches exactly.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BuyTicketButton : MonoBehaviour,IMicrogameDifficultyAdjustable {
    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;

    public BuyTimeButton buyTime;
    public int total;
    Button myButton;
	// Use this for initialization
	void Start () {
        myButton = GetComponent<Button>();
        myButton.onClick.AddListener(() => HandleOnButtonClickCondition());
    }

    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        if (difficulty == Microgame.Difficulty.Medium)
        {
            // Random.Range with ints excludes the upper bound, so total is 3, 4 or 5. With 4,
            // Medium adds 60/4 = 15 minutes per press.
            total = Random.Range(3, 6);
            buyTime.minutes = 60/total;
        }
        else if (difficulty == Microgame.Difficulty.Hard)
        {
            total = Random.Range(3, 6);
            // Integer division can drop minutes, for example 45/4 = 11. BuyTimeButton moves the
            // last press to the exact target.
            buyTime.minutes =  45/ total;
        }else
        {
            total = Random.Range(3,6);
            buyTime.minutes = 360 / total;
        }
       
    }

    void HandleOnButtonClickCondition()
    {
        if (buyTime.count == total)
        {
            winCondition.ConditionMet();
        }
        else
        {
            loseCondition.ConditionMet();
        }
    }
    
}
