/*
 * Drives a TapToMoveLeftRight from timers. OnEnable marks it AI-controlled, which stops its own
 * touch handling, and schedules a decision after a random delay between minTime and maxTime. Each
 * due decision moves left, moves right, or picks randomly when both or neither direction flag is
 * set, up to numOfDecisions.
 */
using UnityEngine;

public class TapToMoveLeftRightAI : MonoBehaviour, IMicrogameDisableable
{
    public TapToMoveLeftRight tapInput;
    public float minTime;
    public float maxTime = 3.0f;
    public int numOfDecisions = 1;
    public bool isLeftOnly;
    public bool isRightOnly;

    private int decisionsMade;
    private float nextMoveTime;
	// Use this for initialization
	void OnEnable ()
    {
        nextMoveTime = Time.time + Random.Range(minTime, maxTime);
        tapInput.isAIControlled = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Time.time - nextMoveTime >= 0 
            && decisionsMade < numOfDecisions)
        {
            if (isLeftOnly && !isRightOnly)
            {
                tapInput.MoveLeft();
            }
            else if (!isLeftOnly && isRightOnly)
            {
                tapInput.MoveRight();
            }

            else if (Random.Range(0.0f, 1.0f) < 0.5)
            {
                if (Random.Range(0.0f, 1.0f) < 0.5)
                {
                    tapInput.MoveLeft();
                }
                else
                {
                    tapInput.MoveRight();
                }
            }

            // Counted even when the random branch makes no move. With both or neither flag set,
            // half of all decisions do nothing and the rest split evenly between left and right.
            nextMoveTime = Time.time + Random.Range(minTime, maxTime);
            decisionsMade += 1;
        }
	}

    public void EnableComponent(bool state)
    {
        this.enabled = state;
    }
}
