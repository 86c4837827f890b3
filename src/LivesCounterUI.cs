using UnityEngine;
using TMPro;

/// <summary>
/// Shows the lives left in the current set: one icon per life and a count. Init reads
/// ChallengeManager.RemainingLives at the first game; RemoveLife takes one away after a loss.
/// </summary>
public class LivesCounterUI : MonoBehaviour
{
	/// <summary>
	/// Icons beyond the number of lives left are hidden. Either field may be left empty.
	/// </summary>
	public GameObject[] lifeIcons = new GameObject[0];
	public TextMeshProUGUI livesText;

	private int lives;

	public void Init()
	{
		lives = 0;
		if (ChallengeManager.Instance != null)
		{
			lives = ChallengeManager.Instance.RemainingLives;
		}
		Refresh();
	}

	public void RemoveLife()
	{
		if (lives > 0)
		{
			lives--;
		}
		Refresh();
	}

	void Refresh()
	{
		for (int i = 0; i < lifeIcons.Length; i++)
		{
			if (lifeIcons[i] != null)
			{
				lifeIcons[i].SetActive(i < lives);
			}
		}
		if (livesText != null)
		{
			livesText.text = lives.ToString();
		}
	}
}
