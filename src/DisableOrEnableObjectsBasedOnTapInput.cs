/*
 * On a tap or left click, activates one group of objects and deactivates another, enabling first
 * so an object in both lists ends inactive.
 */
using UnityEngine;

public class DisableOrEnableObjectsBasedOnTapInput : MonoBehaviour, IMicrogameDisableable
{
	public GameObject[] objectsEnable;
	public GameObject[] objectsDisable;
	/// <summary>
	/// Touch latch: cleared on the first frame any touch is present, whatever its phase, and set
	/// again only on a frame with no touches and no mouse button activity, so a held finger acts
	/// once.
	/// </summary>
	private bool gotFingerUp = true;

	void Update ()
	{
		if( Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if(gotFingerUp)
			{
				gotFingerUp = false;
				switch (touch.phase) 
				{
				case TouchPhase.Began:
					enableObjects();
					disableObjects();
					break;
				case TouchPhase.Ended:
					break;
				case TouchPhase.Canceled:
					break;
				}
			}
		}
		else if( Input.touchCount == 0)
		{
			if (Input.GetMouseButtonDown(0))
			{
				enableObjects();
				disableObjects();
			}
			else if (Input.GetMouseButton(0))
			{
				
			}
			else if (Input.GetMouseButtonUp(0))
			{
				
			}
			else
			{
				gotFingerUp = true;
			}
		}
	}

	private void enableObjects()
	{
		for(int i=0;i<objectsEnable.Length;i++)
		{
			if(!objectsEnable[i].activeSelf)
			{
				objectsEnable[i].SetActive(true);
			}
		}
	}

	private void disableObjects()
	{
		for(int i=0;i<objectsDisable.Length;i++)
		{
			if(objectsDisable[i].activeSelf)
			{
				objectsDisable[i].SetActive(false);
			}
		}
	}

	public void EnableComponent(bool state)
	{
		this.enabled = state;
	}
}
