/*
 * Deactivates the GameObject after its particle system has been seen playing and then stopped.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemDisableSelf : MonoBehaviour 
{
	ParticleSystem ps;
	bool hasStarted;

	void Start () 
	{
		ps = GetComponent<ParticleSystem>();
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	    // A system never seen playing leaves the object active.
	    if(ps.isPlaying == true && hasStarted == false)
		{
			hasStarted = true;
		}
		else if(ps.isPlaying == false && hasStarted == true)
		{
			hasStarted = false;
			gameObject.SetActive(false);
		}
	}
}
