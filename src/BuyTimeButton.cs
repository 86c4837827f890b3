/*
 * Shows a random parking start time and adds minutes to the bought time on each press. It also
 * sets the instruction shown to the player from the difficulty. BuyTicketButton sets total and
 * minutes, then compares count against total, so this button's count is the player's answer.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(Button))]
public class BuyTimeButton : MonoBehaviour, IMicrogameDifficultyAdjustable
{
    public BuyTicketButton buyTicket;
    public TextMeshProUGUI boughtTime;
    public TextMeshProUGUI startTime;
    public int count;
    public int minutes;
    string[] instructions;
    int start;

    int finalTime;
    Button myButton;
    // Use this for initialization
    void Start ()
    {
        // Minutes past midnight, from 0 to 659, since the upper bound is excluded.
        start = Random.Range(0, 660);
        startTime.text = timeFormat(start);
        boughtTime.text = timeFormat(start);
        instructions = new string[] { "Buy Max Time", "Park Until " + timeFormat(start + 60), "Park For 45 Mins" };
        myButton = GetComponent<Button>();
        myButton.onClick.AddListener(() => HandleOnButtonClickCondition());
    }

    /// <summary>
    /// Relies on Start having filled instructions and start. On Easy, finalTime 0 marks the
    /// max-time case; a timed target can never equal 0 because start is never negative.
    /// </summary>
    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        MicrogamePlayer mp = FindObjectOfType<MicrogamePlayer>();
        string instr;
        if (difficulty == Microgame.Difficulty.Medium)
        {
            instr = instructions[1];
            finalTime = start + 60;
        }
        else if (difficulty == Microgame.Difficulty.Hard)
        {
            instr = instructions[2];
            finalTime = start + 45;
        }
        else
        {
            instr = instructions[0];
            finalTime = 0;
        }
        mp.instruction = instr;
    }

    /// <summary>
    /// Presses before total add minutes. The press that reaches total snaps to finalTime, so
    /// integer-division remainders never show. Extra presses keep adding on timed levels, but on
    /// Easy count is held at total.
    /// </summary>
    void HandleOnButtonClickCondition()
    {
        count++;
        if (count < buyTicket.total)
        {
            start = start + minutes;
            boughtTime.text = timeFormat(start);
        }
        else if (count == buyTicket.total)
        {
            if (finalTime != 0)
            {
                start = finalTime;
                boughtTime.text = timeFormat(start);
            }
            else
            {
                boughtTime.text = "MAX";
            }
        }
        else if (count > buyTicket.total)
        {
            if (finalTime != 0)
            {
                start = start + minutes;
                boughtTime.text = timeFormat(start);
            }
            else
            {
                count = buyTicket.total;
            }
        }
    }

    /// <summary>
    /// Turns minutes into an h:mm string and takes 12 off hours above 12. For example 785 is 13:05
    /// and shows as "1:05", 720 stays "12:00", and 30 shows "0:30".
    /// </summary>
    string timeFormat(int total)
    {
        int hours = total / 60;
        int minutes = total % 60;
        if (hours > 12)
        {
            hours = hours - 12;
        }
        // Pads single-digit minutes, so 5 minutes shows as ":05".
        if (minutes < 10)
        {
            return hours.ToString() + ":0" + minutes.ToString();
        }
        else
        {
            return hours.ToString() + ":" + minutes.ToString();
        }
    }
    
}
