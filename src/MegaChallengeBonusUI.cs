/*
 * Shows the coin reward for a mega challenge. The big bonus text appears while fewer than three
 * mega bonuses have been collected today, otherwise the small one, and the small one is also the
 * fallback when no GameSave instance exists. The text is refreshed only when the object is
 * enabled.
 */
using UnityEngine;
using TMPro;


public class MegaChallengeBonusUI : MonoBehaviour
{
    public TextMeshProUGUI coinText;
    string bigBonus = "50";
    string smallBonus = "10";


    void OnEnable()
    {
        Refresh();
    }


    void Refresh()
    {
        if (GameSave.Instance != null)
        {
            if (GameSave.Instance.Data.MegaChallengeSetSave.MegaBonusesCollectedToday < 3)
            {
                coinText.text = bigBonus;
            }
            else
            {
                coinText.text = smallBonus;
            }
        }
        else
        {
            coinText.text = smallBonus;
        }
    }
}
