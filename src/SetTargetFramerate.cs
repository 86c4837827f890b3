using UnityEngine;

public class SetTargetFramerate : MonoBehaviour
{
	public int targetFramerate = 60;

	// Use this for initialization
	void Start ()
	{
		// Applied once at start; later changes to targetFramerate have no effect.
		Application.targetFrameRate = targetFramerate;
	}
}
