/*
 * Logs the saved mega bonus reset date, the bonuses collected today, and the local and unbiased
 * clock values when 9 is pressed or more than two fingers touch the screen.
 */
using System;
using UnityEngine;

public class DebugDate : MonoBehaviour
{
    bool isTouching = false;

    void Update()
    {
        // && binds tighter than ||, so the key press fires whatever isTouching holds, while the
        // touch path fires once per gesture and rearms only after every finger lifts.
        if (Input.GetKeyDown(KeyCode.Alpha9) || Input.touchCount > 2 && !isTouching)
        {
            LogBonusDates();
            isTouching = true;
        }
        if (Input.touchCount == 0)
        {
            isTouching = false;
        }
    }

    void LogBonusDates()
    {
        Debug.Log("Reset bonus on: " + GameSave.Instance.Data.MegaChallengeSetSave.MegaBonusResetDateUTC);
        Debug.Log("Bonuses collected today: " + GameSave.Instance.Data.MegaChallengeSetSave.MegaBonusesCollectedToday);
        
        if (UnbiasedTime.Instance != null)
        {
            Debug.Log("Local Now: " + DateTime.Now);
            Debug.Log("Unbiased Now: " + UnbiasedTime.Instance.Now());
            Debug.Log("Unbiased Tomorrow UTC: " + UnbiasedTime.Instance.Now().Date.AddDays(1).ToUniversalTime());
        }
    }
}
