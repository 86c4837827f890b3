using UnityEngine;

public class DebugWebCam : MonoBehaviour {

	public bool autoStart;
	public KeyCode startKey = KeyCode.Alpha1;
	public KeyCode stopKey = KeyCode.Alpha2;

	public UIWebCamFeed cameraFeed;

	/// <summary>
	/// With autoStart set, cameraFeed must be assigned in the Inspector, or Start throws.
	/// </summary>
	void Start()
	{
		if (autoStart)
			cameraFeed.TurnOn();
	}

	void Update () 
	{
	}
}
