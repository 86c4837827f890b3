/*
 * Destroys its GameObject on request, but never sooner than minLifeTime seconds after Start;
 * DoDestroy launches a coroutine that waits out whatever time is left.
 */
using UnityEngine;
using System.Collections;

public class DestroySelf : MonoBehaviour {

	public float minLifeTime = 2f;
	private float startTime;

	void Start () {
		startTime = Time.time;
	}

	public void DoDestroy(){
		// A coroutine cannot run on an inactive object, so for an inactive object the call does
		// nothing.
		if (gameObject.activeInHierarchy) {
			StartCoroutine (DoDestroySelf());
		}
	}

	private IEnumerator DoDestroySelf(){				
		if (Time.time - startTime < minLifeTime) {
			// Example: minLifeTime is 2 and destruction is asked for 0.5 s after Start, so it
			// waits 1.5 s.
			yield return Yielders.Get(minLifeTime - (Time.time - startTime));
		}		
		Destroy(gameObject);		
	}
}
