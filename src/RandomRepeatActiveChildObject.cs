/*
 * Switches one GameObject off and on without end, waiting baseTime plus a random extra up to
 * randomTimeRange between switches. setChildNotActive and setChildActive hand off to each other:
 * each one waits, stops the other's stored coroutine, flips the object and starts the other with a
 * fresh delay. The target is the child at childIndex, or gameObj when isChildObject is false.
 */
using UnityEngine;
using System.Collections;

public class RandomRepeatActiveChildObject : MonoBehaviour {

	public float baseTime = 1;
	public float randomTimeRange = 1;

	public int childIndex;
	public bool isChildObject = true;
	public GameObject gameObj;
	private GameObject ObjectNeedActive;

	/// <summary>
	/// Stored enumerators let each coroutine stop the other, so one chain of timers keeps running.
	/// </summary>
	private IEnumerator setActive;
	private IEnumerator setNotActive;

	void OnEnable() {
        if (isChildObject)
        {
            ObjectNeedActive = transform.GetChild(childIndex).gameObject;
        } else if (gameObj != null)
        {
            ObjectNeedActive = gameObj;
        } 

        // The cycle begins by switching the object off after the first delay.
        setNotActive = setChildNotActive (chooseSpawnTime ());
        StartCoroutine (setNotActive);
    }

	private float chooseSpawnTime() {
		// Example: with baseTime 1 and randomTimeRange 1, each delay falls between 1 and 2
		// seconds.
		float randomTime = UnityEngine.Random.Range (0,randomTimeRange);		
		return baseTime + randomTime;
	}

	IEnumerator setChildActive(float time) {
		yield return Yielders.Get(time);
        // With no target found, the chain ends here and nothing more is scheduled.
        if (ObjectNeedActive != null) 
        {
            if (setNotActive!=null){
                StopCoroutine (setNotActive);
            }
            ObjectNeedActive.SetActive (true);
            setNotActive = setChildNotActive (chooseSpawnTime ());
            StartCoroutine (setNotActive);
        }
    }
	IEnumerator setChildNotActive(float time) {
		yield return Yielders.Get(time);
        if (ObjectNeedActive != null) 
        {
            if (setActive != null){
                StopCoroutine (setActive);
            }
            ObjectNeedActive.SetActive (false);
            setActive = setChildActive (chooseSpawnTime ());
            StartCoroutine (setActive);
        }
    }	
}
