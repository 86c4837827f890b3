/*
 * Sets up the jump-start puzzle for a difficulty. It moves the two red clamps to fixed heights,
 * redraws the red rope between its two ends, and marks hooks 2 and 3 in ClampMoveGroup as already
 * attached or not. Easy pre-attaches both, so only hook 1 must be placed; Medium leaves one of
 * them, chosen at random; Hard needs all three.
 */
using UnityEngine;

public class JumpStartGameController : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable {

	public GameObject clamp_black, clamp_red1, clamp_red2;
	public GameObject rope_black, rope_red; 
	public Transform rope_red1,rope_red2;

	ClampMoveGroup clamps;
	RedRopeScale ropeScale;

	// Use this for initialization
	void Start () {
		 clamps = FindObjectOfType<ClampMoveGroup>();
		 ropeScale = rope_red.transform.GetComponent<RedRopeScale>();
	}

	public void AdjustForDifficulty(Microgame.Difficulty difficulty)
	{
		// Relies on Start having filled clamps and ropeScale, and on RedRopeScale's OnEnable
		// having stored its rest length.
		if (difficulty == Microgame.Difficulty.Medium)
		{
			// The int form of Random.Range(0,2) yields 0 or 1, an even choice of which of hooks 2
			// and 3 is still to be done.
			int randomNumForHook = Random.Range(0,2);
			if (randomNumForHook == 0)
			{
				clamp_red2.transform.localPosition = new Vector3(clamp_red2.transform.localPosition.x,-3f,0f);
				clamp_red1.transform.localPosition = new Vector3(clamp_red1.transform.localPosition.x,1.52f,0f);	
				clamps.isAttached2 = false;
				clamps.isAttached3 = true;		
			}
			else
			{
				clamp_red1.transform.localPosition = new Vector3(clamp_red1.transform.localPosition.x,2.76f,0f);	
				clamp_red2.transform.localPosition = new Vector3(clamp_red2.transform.localPosition.x,-1.53f,0f);	
				clamps.isAttached2 = true;
				clamps.isAttached3 = false;
			}
			ropeScale.maintainRopeScale(rope_red1,rope_red2);

		}
		else if (difficulty == Microgame.Difficulty.Hard)
		{
			clamp_red2.transform.localPosition = new Vector3(clamp_red2.transform.localPosition.x,-1.53f,0f);
			clamp_red1.transform.localPosition = new Vector3(clamp_red1.transform.localPosition.x,1.52f,0f);
			ropeScale.maintainRopeScale(rope_red1,rope_red2);
			clamps.isAttached2 = false;
			clamps.isAttached3 = false;
		}
		else//Easy
		{
			clamp_red1.transform.localPosition = new Vector3(clamp_red1.transform.localPosition.x,2.76f,0f);
			clamp_red2.transform.localPosition = new Vector3(clamp_red2.transform.localPosition.x,-3f,0f);
			ropeScale.maintainRopeScale(rope_red1,rope_red2);
			clamps.isAttached2 = true;
			clamps.isAttached3 = true;
		}
	}

	public void EnableComponent(bool state) {
		enabled = state;
	}
}
