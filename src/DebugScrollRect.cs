/*
 * Jumps a ScrollRect to its left end on L and its right end on R, printing its horizontal position
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugScrollRect : MonoBehaviour
{
	public ScrollRect scroll;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.L))
		{
			scroll.horizontalNormalizedPosition = 0;
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			scroll.horizontalNormalizedPosition = 1;
		}
		
		print (scroll.horizontalNormalizedPosition);
	}
}
