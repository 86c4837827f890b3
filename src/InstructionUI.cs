using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Shows the next microgame's instruction before it starts: the text and sprite that its scene's
/// MicrogamePlayer holds, else the Instruction of ChallengeManager.CurrentMicrogame.
/// </summary>
public class InstructionUI : MonoBehaviour
{
	/// <summary>
	/// Shown by Show and hidden again when this component is disabled, e.g. with the between-games
	/// screen. It must be a child, not this object.
	/// </summary>
	public GameObject instructionRoot;
	public TextMeshProUGUI instructionText;
	public Image instructionImage;

	void Start()
	{
		instructionRoot.SetActive(false);
	}

	void OnDisable()
	{
		instructionRoot.SetActive(false);
	}

	/// <summary>
	/// The microgame scene has loaded by now, and its Start and difficulty handlers have written
	/// the player's instruction fields. While a scene is still loading, the player found could be
	/// the previous game's, so it is not read.
	/// </summary>
	public void Show()
	{
		MicrogamePlayer mp = null;
		if (SceneLoader.Instance == null || !SceneLoader.Instance.isLoading)
		{
			mp = FindObjectOfType<MicrogamePlayer>();
		}

		string instruction = string.Empty;
		if (mp != null && !string.IsNullOrEmpty(mp.instruction))
		{
			instruction = mp.instruction;
		}
		else if (ChallengeManager.Instance != null && ChallengeManager.Instance.CurrentMicrogame != null)
		{
			instruction = ChallengeManager.Instance.CurrentMicrogame.Instruction;
		}
		instructionText.text = instruction;

		if (instructionImage != null)
		{
			if (mp != null && mp.instructionSprite != null)
			{
				instructionImage.sprite = mp.instructionSprite;
				instructionImage.color = mp.instructionSpriteColour;
				instructionImage.enabled = true;
			}
			else
			{
				instructionImage.enabled = false;
			}
		}

		instructionRoot.SetActive(true);
	}
}
