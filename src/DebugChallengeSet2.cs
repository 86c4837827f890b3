using UnityEngine;
/// <summary>
/// Start a challenge set instantly or wait for the time to run out.
/// DO NOT USE IN PRODUCTION, USED FOR DEBUGGING.
/// </summary>
public class DebugChallengeSet2 : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Builds a set but does not start it.
            ChallengeManager.Instance.CreateChallengeSet();
        }
    }
}
