using UnityEngine;
using UnityEngine.UI;

public class ResultsScreenCoinDoublerUI : MonoBehaviour
{
	//project vars
	public Image slot1;
	public Image slot2;

	public Sprite coinDoubler;	//graphic used in both slots
	public Sprite permanentCoinDoubler;	//graphic used in slot 1

	//private vars
	private bool slot1Used = false;
	

	//METHODS!!!!!!!!!!!!!!!!!!!!!!!!!!


	public void Init()
	{
		//hide the slots
		slot1Used = false;
		// Both slots are hidden first so badges from an earlier Init never carry over.
		slot1.enabled = false;
		slot2.enabled = false;

		//decide which slots we're filling

		//is the permanent (automatic) coin doubler active?  if so, use it in slot 1
		if (GameSave.Instance != null && GameSave.Instance.Data.PlayerSave.PermanentCoinDoubler == true)
		{
			slot1.sprite = permanentCoinDoubler;
			slot1.enabled = true;
			slot1Used = true;
		}

		//is this a temp double coin challenge?  if so, use it in slot 1 or 2
		if (ChallengeManager.Instance != null && ChallengeManager.Instance.DoDoubleCoinsThisSet == true)
		{
			// A temporary doubler takes slot 2 only when the permanent one already holds slot 1;
			// otherwise it fills slot 1.
			if (slot1Used == true)
			{
				slot2.sprite = coinDoubler;
				slot2.enabled = true;
			}
			else
			{
				slot1.sprite = coinDoubler;
				slot1.enabled = true;
			}
		}
	}
}
