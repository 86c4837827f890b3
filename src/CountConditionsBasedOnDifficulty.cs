/*
 * Meets its own condition once a difficulty-dependent number of other conditions have reported.
 * While enabled it listens to every entry in conditions and counts each report. It fires when the
 * count equals the target for the difficulty read from the MicrogamePlayer found at Start.
 */
using UnityEngine;

public class CountConditionsBasedOnDifficulty : MicrogameCondition
{
    public MicrogameCondition[] conditions;

    public int countOnEasy = 1;
    public int countOnMedium = 2;
    public int countOnHard = 3;

    private int count;
    private MicrogamePlayer mp;

    void Start()
    {
        mp = FindObjectOfType<MicrogamePlayer>();
    }

    void OnEnable()
    {
        for(int i = 0, n = conditions.Length; i < n; i++)
        {
            conditions[i].OnConditionMet += HandleOnConditionMet;
        }
    }

    void OnDisable()
    {
        for (int i = 0, n = conditions.Length; i < n; i++)
        {
            conditions[i].OnConditionMet -= HandleOnConditionMet;
        }
    }

    private void HandleOnConditionMet(MicrogameCondition mc)
    {
        // The test is equality, so this fires once, on the report that brings the count to the
        // target. For example, on Medium with countOnMedium 2 it fires on the second report and
        // not on the third. Any difficulty other than Medium or Hard uses the Easy count.
        count += 1;
        if(mp.GameDifficulty == Microgame.Difficulty.Medium)
        {
            if(count == countOnMedium)
            {
                ConditionMet();
            }
        }
        else if (mp.GameDifficulty == Microgame.Difficulty.Hard)
        {
            if (count == countOnHard)
            {
                ConditionMet();
            }
        }
        else
        {
            if(count == countOnEasy)
            {
                ConditionMet();
            }
        }


    }

    public override void ConditionMet()
    {
        TriggerConditionMet();
    }
}
