/*
 * Deactivates its own GameObject a set time after each enable; re-enabling restarts the countdown
 * and disabling stops it.
 */
using UnityEngine;
using System.Collections;

public class DisableSelfAfterTime : MonoBehaviour
{
	public float time;
	
	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine(Countdown());
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
	}
	
	IEnumerator Countdown()
	{
		yield return Yielders.Get(time);
		gameObject.SetActive(false);
	}
}
