/*
 * Counts successful slides reported by up to four slide conditions and raises its own condition
 * once the difficulty's required count is reached. AdjustForDifficulty sets the required total and
 * also each slide condition's own limit. OnEnable subscribes HandleOnSlide to each assigned slide
 * condition, and OnDisable removes it. Slides in any direction add to one shared count.
 */
using UnityEngine;

public class ChangeSlideInputNumberBasedOnDifficulty : MicrogameCondition, IMicrogameDifficultyAdjustable {

	/// <summary>
	/// related slide inputs.
	/// </summary>
	public SlideUpCondition slideUp;
	public SlideDownCondition slideDown;
	public SlideLeftCondition slideLeft;
	public SlideRightCondition slideRight;

	public int inputNumberEasy = 2;
	public int inputNumberMid = 3;
    public int inputNumberHard = 4;

	/// <summary>
	/// Shared across every direction, so two up slides and one left slide count as three.
	/// </summary>
	private int currentInputCount = 0;
	/// <summary>
	/// Stays 0 until AdjustForDifficulty runs, so a slide before then meets the condition at once
	/// because 1 &gt;= 0.
	/// </summary>
	private int totalInputCount;

    private MicrogameCondition[] slideGroup;

    private void OnEnable() {

        // Rebuilt on each enable; unassigned fields leave null entries, which the checks below
        // skip.
        slideGroup = new MicrogameCondition[4];

        slideGroup[0] = slideUp;
        slideGroup[1] = slideDown;
        slideGroup[2] = slideLeft;
        slideGroup[3] = slideRight;

        for(int i = 0; i < slideGroup.Length; i++) {
            if (slideGroup[i]) {
	            slideGroup[i].OnConditionMet += HandleOnSlide;
            }
        }
    }

    private void OnDisable() {
        
        for(int i = 0; i < slideGroup.Length; i++) {
            if (slideGroup[i]) {
	            slideGroup[i].OnConditionMet -= HandleOnSlide;
            }
        }
    }

    private void HandleOnSlide(MicrogameCondition mc) {
        
        currentInputCount++;
        
        if (currentInputCount >= totalInputCount) {
            
            // Disabling the slide components stops their Update, so no further slides are detected
            // once the target is met.
            disableSlide();
            ConditionMet();
        }
    }

	public void AdjustForDifficulty(Microgame.Difficulty difficulty)
	{
		if (difficulty == Microgame.Difficulty.Medium)
		{
			totalInputCount = inputNumberMid;
			changeInputLimit(inputNumberMid);

		} else if (difficulty == Microgame.Difficulty.Hard)
		{
            totalInputCount = inputNumberHard;
			changeInputLimit(inputNumberHard);
            
		} else
		{
            totalInputCount = inputNumberEasy;
			changeInputLimit(inputNumberEasy);
	    }
    }

    private void disableSlide() {
        if(slideUp) slideUp.enabled = false;
        if(slideDown) slideDown.enabled = false;
        if(slideLeft) slideLeft.enabled = false;
        if(slideRight) slideRight.enabled = false;
    }

    private void changeInputLimit(int limit) {
        if (slideUp) slideUp.numberOfInputLimition = limit;
        if (slideDown) slideDown.numberOfInputLimition = limit;
        if (slideLeft) slideLeft.numberOfInputLimition = limit;
        if (slideRight) slideRight.numberOfInputLimition = limit;
    }


	public override void ConditionMet()
	{
		TriggerConditionMet();
	}
}
