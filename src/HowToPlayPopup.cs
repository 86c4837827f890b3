using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How-to-play popup shown on the first set started in a session. PlayChallengeSetOnClick sets the
/// mode of startChallengeSetButton before Show(true); that button starts the set and closes the popup.
/// </summary>
public class HowToPlayPopup : MonoBehaviour
{
	/// <summary>
	/// A child of this object; this object stays active so FindObjectOfType finds it.
	/// </summary>
	public GameObject popup;
	public PlayChallengeSetOnClickSimple startChallengeSetButton;

	void Start()
	{
		Button startButton = startChallengeSetButton.GetComponent<Button>();
		if (startButton != null)
		{
			startButton.onClick.AddListener(() => { Show(false); });
		}
		popup.SetActive(false);
	}

	public void Show(bool doShow)
	{
		popup.SetActive(doShow);
	}
}
