/*
 * Captures a photo from cameraFeed into persistentDataPath/<fileName>.jpg on a button click or,
 * when photoOnTouchScreen is set, on each new touch, then raises OnPhotoTaken.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TakePhotos : MonoBehaviour { 
	
	public delegate void VoidDelegate();
	public event VoidDelegate OnPhotoTaken;

	public UIWebCamFeed cameraFeed;
	
	public string fileName = "photo";
	public Button photoOnClick;
	public bool photoOnTouchScreen;
	
	private string filePath;
	private bool gotDown;
	
	void Start () 
	{
		// filePath is only set here, so captures need Start to have run.
		filePath = Application.persistentDataPath + "/" + fileName + ".jpg";
		
		if (photoOnClick != null)
			photoOnClick.onClick.AddListener(() => { TakePhoto(); });
	}
	
	void Update () {
		
		if (photoOnTouchScreen)
		{
			if (Input.touchCount > 0 && !gotDown)
			{
				StopAllCoroutines();
				StartCoroutine(DoTakePhoto());
				gotDown = true;
			}
			
			if (Input.touchCount == 0 && gotDown)
			{
				gotDown = false;
			}
		}
	}
	
	public void TakePhoto()
	{
		// Restarting drops any capture still waiting for end of frame, so at most one runs.
		StopAllCoroutines();
		StartCoroutine(DoTakePhoto());
	}
	
	IEnumerator DoTakePhoto()
	{
		// The ready check happens when the capture is requested; with the feed off, nothing is
		// saved and OnPhotoTaken does not fire.
		if (cameraFeed.isCameraFeedReady)
		{
			yield return new WaitForEndOfFrame(); // Wait till end of frame so we can capture camera's current frame
			SimplePhotoTaker.TakePhoto(cameraFeed.webCamTexture, filePath);
			if (OnPhotoTaken != null)
				OnPhotoTaken();
		}
		else
		{
			Debug.Log("Camera feed is not ready. Will not take picture");
			yield return null;
		}
	}
}
