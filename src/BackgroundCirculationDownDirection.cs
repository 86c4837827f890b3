/*
 * Scrolls every background child along one negative axis each frame and wraps a child forward by
 * the whole strip length once it passes one and a half tiles behind the origin, so the tiles form
 * an endless loop. Only one direction runs, with down checked ahead of left and left ahead of
 * back.
 */
using UnityEngine;

public class BackgroundCirculationDownDirection : MonoBehaviour
{
	public Transform[] backgroundChildren;
	public float backgroundSpeed;
	public float loopLength;
	public bool isDown;
	public bool isLeft;
	public bool isBack;

	private int childrenCount;

	// Use this for initialization
	void Start ()
	{
	    // Cached once, so children added to the array after Start are not moved.
	    childrenCount = backgroundChildren.Length;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isDown){
			bgPicCirculationDown();
		}
		else if(isLeft){
			bgPicCirculationLeft();
		}
		else if(isBack){
			bgPicCirculationBack();
		}
	}

	void bgPicCirculationDown()
	{
		for (int i = 0; i < childrenCount; ++i)
		{
			backgroundChildren[i].localPosition += Vector3.down * backgroundSpeed * Time.deltaTime;
			// With three children and loopLength 10, a child reaching y -15.1 jumps up 30 to 14.9.
			if (backgroundChildren[i].localPosition.y < -loopLength*1.5)
			{
				backgroundChildren[i].localPosition += new Vector3(0, loopLength* childrenCount, 0);
			}
		}
	}
	void bgPicCirculationLeft()
	{
		for (int i = 0; i < childrenCount; ++i)
		{
			backgroundChildren[i].localPosition += Vector3.left * backgroundSpeed * Time.deltaTime;
			if (backgroundChildren[i].localPosition.x < -loopLength*1.5)
			{
				backgroundChildren[i].localPosition += new Vector3(loopLength* childrenCount, 0,0);
			}
		}
	}

	void bgPicCirculationBack()
	{
		for (int i = 0; i < childrenCount; ++i)
		{
			backgroundChildren[i].localPosition += Vector3.back * backgroundSpeed * Time.deltaTime;
			if (backgroundChildren[i].localPosition.z < -loopLength*1.5)
			{
				backgroundChildren[i].localPosition += new Vector3(0,0,loopLength* childrenCount);
			}
		}
	}
}
