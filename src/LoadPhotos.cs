/*
 * Raises OnPhotoLoaded once each time a touch begins on the left half of the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadPhotos : MonoBehaviour { 
	
	public delegate void VoidDelegate();
	public event VoidDelegate OnPhotoLoaded;

	public string fileName = "photo";
	
	private bool gotDown;

	public UIWebCamFeed cameraFeed;
	public RawImage rawImage;
	
	void Start () 
	{
	}
	
	void Update () {
		
		if(Input.touchCount > 0)
		{
			// gotDown keeps one held touch from firing every frame; it clears only once all
			// fingers lift.
			if(Input.GetTouch(0).position.x < Screen.width / 2f && !gotDown)
			{
				LoadPhoto();

				gotDown=true;
			}

		}
		if (Input.touchCount == 0 && gotDown)
			{
				gotDown = false;
		}
	}

	void LoadPhoto()
	{
		if (OnPhotoLoaded != null)
			OnPhotoLoaded();
	}
	
}
