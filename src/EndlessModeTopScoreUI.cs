/*
 * Shows the saved endless top score whenever enabled, and leaves the text untouched when no save
 * exists.
 */
using UnityEngine;
using TMPro;

public class EndlessModeTopScoreUI : MonoBehaviour 
{
    public TextMeshProUGUI text;

	private void OnEnable () 
    {
        if(GameSave.Instance != null)
        {
            text.text = GameSave.Instance.Data.EndlessChallengeSave.TopScore.ToString();
        }
	}
}
