/*
 * Sets how many clicks each of four buttons needs and which icon it shows, based on difficulty. A
 * list of the indices 0 to 3 works as a pool: each random pick is removed from it, so no button is
 * assigned twice and the leftover buttons take the remaining roles. Each button's
 * UIButtonClickedCondition and SetAnimationTriggerBasedOnButtonClick get the same count, so the
 * click check and the animation stay in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChangeButtonClickConditionBasedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable {

	public GameObject[] ButtonsGroup;
	public Sprite[] spritesGroup;
	ArrayList randomIndex;

	public void AdjustForDifficulty(Microgame.Difficulty difficulty) {
		// The pool is rebuilt on every call, so each difficulty change starts from all four
		// indices. The hard-coded indices need ButtonsGroup to hold at least four buttons.
		randomIndex = new ArrayList();
		randomIndex.Add(0);
		randomIndex.Add(1);
		randomIndex.Add(2);
		randomIndex.Add(3);
		
		// Resets every icon to spritesGroup[0] first; the Easy branch below changes only click
		// counts and relies on this reset for its icons.
		initButton();
		

		if (difficulty == Microgame.Difficulty.Medium)
		{
			//Get Random Value
			for (int i = 0; i <2 ; i++)
			{
				// The int form of Random.Range excludes the max, so this always picks a valid
				// slot. For example, with pool [0,1,2,3] a pick of 2 makes button 2 need two
				// clicks, and the pool becomes [0,1,3].
				int randomNum = Random.Range(0,randomIndex.Count);
				int indexOfGameObject = (int)randomIndex[randomNum];
				ButtonsGroup[indexOfGameObject].transform.GetChild(0).transform.GetComponent<Image>().sprite = spritesGroup[1];
				ButtonsGroup[indexOfGameObject].GetComponent<UIButtonClickedCondition>().numOfClicks = 2;
				ButtonsGroup[indexOfGameObject].GetComponent<SetAnimationTriggerBasedOnButtonClick>().totalNumOfClicks = 2;
				randomIndex.RemoveAt(randomNum);
				
			}
			
			//Set the rest
			for (int i = 0; i < randomIndex.Count; i++)
			{
				int indexOfGameObj = (int)randomIndex[i];
				ButtonsGroup[indexOfGameObj].transform.GetChild(0).transform.GetComponent<Image>().sprite = spritesGroup[0];
				ButtonsGroup[indexOfGameObj].GetComponent<UIButtonClickedCondition>().numOfClicks = 1;
				ButtonsGroup[indexOfGameObj].GetComponent<SetAnimationTriggerBasedOnButtonClick>().totalNumOfClicks = 1;
			}
		}
		else if (difficulty == Microgame.Difficulty.Hard)
		{
			//Get Random Value
			for (int i = 0; i <2 ; i++)
			{
				int randomNum = Random.Range(0,randomIndex.Count);
				int indexOfGameObject = (int)randomIndex[randomNum];

				ButtonsGroup[indexOfGameObject].transform.GetChild(0).transform.GetComponent<Image>().sprite = spritesGroup[1];
				ButtonsGroup[indexOfGameObject].GetComponent<UIButtonClickedCondition>().numOfClicks = 2;
				ButtonsGroup[indexOfGameObject].GetComponent<SetAnimationTriggerBasedOnButtonClick>().totalNumOfClicks = 2;
				randomIndex.RemoveAt(randomNum);
			}

			//Get Random Value 2
			int randomNum2 = Random.Range(0,2);
			// Two indices remain after the loop, so Random.Range(0,2) picks one of them to need
			// three clicks with spritesGroup[2]. The single index left after that needs one click.
			int indexOfSecondGroup = (int)randomIndex[randomNum2];

			ButtonsGroup[indexOfSecondGroup].transform.GetChild(0).transform.GetComponent<Image>().sprite = spritesGroup[2];
			ButtonsGroup[indexOfSecondGroup].GetComponent<UIButtonClickedCondition>().numOfClicks = 3;
			ButtonsGroup[indexOfSecondGroup].GetComponent<SetAnimationTriggerBasedOnButtonClick>().totalNumOfClicks = 3;
			randomIndex.RemoveAt(randomNum2);

			int remainIndex = (int)randomIndex[0];
			ButtonsGroup[remainIndex].transform.GetChild(0).transform.GetComponent<Image>().sprite = spritesGroup[0];
			ButtonsGroup[remainIndex].GetComponent<UIButtonClickedCondition>().numOfClicks = 1;
			ButtonsGroup[remainIndex].GetComponent<SetAnimationTriggerBasedOnButtonClick>().totalNumOfClicks = 1;

		}
		else
		{
			// Easy and any other value: every button needs one click.
			for (int i = 0; i < ButtonsGroup.Length; i++){
				ButtonsGroup[i].GetComponent<UIButtonClickedCondition>().numOfClicks = 1;
				ButtonsGroup[i].GetComponent<SetAnimationTriggerBasedOnButtonClick>().totalNumOfClicks = 1;
			}
			
		}

	}

	void initButton () {
		for (int i = 0; i < ButtonsGroup.Length; i++){
			ButtonsGroup[i].transform.GetChild(0).transform.GetComponent<Image>().sprite = spritesGroup[0];
		}
	}

}
