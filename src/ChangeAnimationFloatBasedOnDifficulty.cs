/*
 * On entering an animator state, writes one of three inspector values into a float parameter,
 * chosen by the difficulty of the first MicrogamePlayer found in the scene.
 */
using UnityEngine;

public class ChangeAnimationFloatBasedOnDifficulty : StateMachineBehaviour {

	public string parameterName = string.Empty;
	public float easyValue;
	public float mediumValue;
	public float hardValue;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		MicrogamePlayer mp = FindObjectOfType<MicrogamePlayer>();
		// With no player in the scene the parameter is left as it was; any difficulty other than
		// Medium or Hard gets the easy value.
		if (mp)
		{
			if (mp.GameDifficulty == Microgame.Difficulty.Medium)
            {
                animator.SetFloat(parameterName, mediumValue);
            }
            else if (mp.GameDifficulty == Microgame.Difficulty.Hard)
            {
                animator.SetFloat(parameterName, hardValue);
            }
            else
            {
                animator.SetFloat(parameterName, easyValue);
            }
		}
	}
}
