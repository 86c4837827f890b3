using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets an Animator trigger each time this object's Button is clicked, for at most
/// totalNumOfClicks clicks.
/// </summary>
[RequireComponent(typeof(Button))]
public class SetAnimationTriggerBasedOnButtonClick : MonoBehaviour
{
	/// <summary>
	/// Left empty, the Animator on this object is used.
	/// </summary>
	public Animator animator;
	public string triggerName = string.Empty;
	public int totalNumOfClicks = 1;

	private Button myButton;
	private int currentNumOfClicks = 0;

	void Start()
	{
		if (animator == null)
		{
			animator = GetComponent<Animator>();
		}
		myButton = GetComponent<Button>();
		myButton.onClick.AddListener(() => { HandleOnButtonClick(); });
	}

	private void HandleOnButtonClick()
	{
		if (currentNumOfClicks < totalNumOfClicks)
		{
			currentNumOfClicks++;
			if (animator != null)
			{
				animator.SetTrigger(triggerName);
			}
		}
	}
}
