/*
 * Shows a device camera in a RawImage. TurnOn asks for webcam permission, starts a WebCamTexture
 * on the chosen device and waits for real frames, then rotates, flips and sizes the image to match
 * the video before raising OnCameraFeedReady. TurnOff stops the texture and clears
 * isCameraFeedReady. Both cancel any pending start first, so the last call wins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AspectRatioFitter))]
[RequireComponent(typeof(RawImage))]
public class UIWebCamFeed : MonoBehaviour {
	
	public delegate void VoidDelegate();
	public event VoidDelegate OnCameraFeedReady;
	public event VoidDelegate OnCameraFeedTurnedOff;
	
	public bool isCameraFeedReady { get; private set; }
	public WebCamTexture webCamTexture { get; private set; }
	
	private AspectRatioFitter myAspectRatioFitter;

	private WebCamDevice[] devices;

	private RawImage myImage;
	private RectTransform myTransform;

	/// <summary>
	/// Stays 0 unless a front-facing camera exists; when there are several, the last one found is
	/// used.
	/// </summary>
	private int frontFacingIndex;
	
	void Start () 
	{
		myTransform = GetComponent<RectTransform>();
		myImage = GetComponent<RawImage>();
		myAspectRatioFitter = GetComponent<AspectRatioFitter>();
		FindDevices();		
	}
	
	public void TurnOn()
	{
		StopAllCoroutines();
		
		StartCoroutine(DoTurnOn());
	}
	
	public void TurnOff()
	{
		StopAllCoroutines();
		
		if (webCamTexture)
			webCamTexture.Stop();
		
		if (OnCameraFeedTurnedOff != null)
			OnCameraFeedTurnedOff();
		
		isCameraFeedReady = false;
	}
	
	void FindDevices()
	{
		devices = WebCamTexture.devices;
		
		for (int i = 0; i < devices.Length; i++)
		{
			Debug.Log(devices[i].name);
			
			if (devices[i].isFrontFacing)
			{
				frontFacingIndex = i;
			}
		}
	}
	
	IEnumerator DoTurnOn()
	{
		if (!Application.HasUserAuthorization(UserAuthorization.WebCam))
		{
			Application.RequestUserAuthorization(UserAuthorization.WebCam);
		}
		
		// Waits, with no time limit, until permission is granted.
		yield return new WaitUntil(() => Application.HasUserAuthorization(UserAuthorization.WebCam));
		
		// Devices are read again in case Start found none.
		if (devices.Length == 0)
		{
			FindDevices();
		}
		
		if (devices.Length > 0)
		{
			// A texture from an earlier TurnOn is let go first, so only one holds the device.
			if (webCamTexture)
			{
				webCamTexture.Stop();
				Destroy(webCamTexture);
			}
			webCamTexture = new WebCamTexture(devices[frontFacingIndex].name);
			myImage.texture = webCamTexture;
			myImage.material.mainTexture = webCamTexture;
			webCamTexture.Play();
		}
		else
		{
			// With no camera, the coroutine ends here and no ready event fires.
			yield break;
		}
		
		// A width below 100 is treated as no real frame yet; this is polled once per frame.
		while (webCamTexture.width < 100)
		{
			yield return null;
		}
		
		yield return Yielders.Get(1f);
		
		RotateAndScale();
		
		// The event fires before isCameraFeedReady becomes true, so handlers still see false.
		if (OnCameraFeedReady != null)
			OnCameraFeedReady();
		
		isCameraFeedReady = true;
		
		Debug.Log("> Width:\t\t" + webCamTexture.width + "\n> Height:\t" + webCamTexture.height);
		Debug.Log("> Video Rotation:\t\t" + webCamTexture.videoRotationAngle + "\n> Vertically Mirrored?\t" + webCamTexture.videoVerticallyMirrored);
	}
	
	void RotateAndScale()
	{
		int videoRotationAngle = webCamTexture.videoRotationAngle;
		
		// An angle of 90 gives z = -90, turning the image back upright.
		int rot = -videoRotationAngle;
		
		myTransform.localEulerAngles = new Vector3(0 ,0, rot);
		
		if (!webCamTexture.videoVerticallyMirrored)
		{
			// A negative height flips the image vertically when the video is not mirrored.
			myImage.uvRect = new Rect(0, 1, 1, -1);
			
		}
		else
		{
			myImage.uvRect = new Rect(0, 0, 1, 1);
		}
		
		// For example, 1280x720 gives a ratio of 1.78 for the fitter.
		float ratio = (float)webCamTexture.width / (float)webCamTexture.height;
		myAspectRatioFitter.aspectRatio = ratio;
	}
	
	void OnDestroy()
	{
		Destroy(webCamTexture);
	}
}
