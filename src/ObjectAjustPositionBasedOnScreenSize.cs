/*
 * Places the object at a screen corner, edge midpoint or center in Start, using the first true
 * flag, checked row by row from top to bottom and left to right.
 */
using UnityEngine;

public class ObjectAjustPositionBasedOnScreenSize : MonoBehaviour
{
	public bool left_up,center_up,right_up;
	public bool left_center,center_center,right_center;
	public bool left_bottom,center_bottom,right_bottom;
	Vector3 screenPosition;

	void Start ()
	{
		chooseScreenPosition();
		transform.position = Camera.main.ScreenToWorldPoint(screenPosition);
	}

	/// <summary>
	/// With no flag set, screenPosition stays zero, the bottom-left corner at depth zero.
	/// </summary>
	void chooseScreenPosition()
	{
		if(left_up){
			// Depth is minus the camera's z, so a camera at z -10 gets depth 10 and the point
			// lands on the world z 0 plane.
			screenPosition = new Vector3(0, Screen.height, -Camera.main.transform.position.z);
		}
		else if(center_up){
			// Integer division, so a width of 1081 gives 540.
			screenPosition = new Vector3(Screen.width/2, Screen.height, -Camera.main.transform.position.z);
		}
		else if(right_up){
			screenPosition = new Vector3(Screen.width, Screen.height, -Camera.main.transform.position.z);
		}
		else if(left_center){
			screenPosition = new Vector3(0, Screen.height/2, -Camera.main.transform.position.z);
		}
		else if(center_center){
			screenPosition = new Vector3(Screen.width/2, Screen.height/2, -Camera.main.transform.position.z);
		}
		else if(right_center){
			screenPosition = new Vector3(Screen.width, Screen.height/2, -Camera.main.transform.position.z);
		}
		else if(left_bottom){
			screenPosition = new Vector3(0, 0, -Camera.main.transform.position.z);
		}
		else if(center_bottom){
			screenPosition = new Vector3(Screen.width/2, 0, -Camera.main.transform.position.z);
		}
		else if(right_bottom){
			screenPosition = new Vector3(Screen.width, 0, -Camera.main.transform.position.z);
		}
	}
}
