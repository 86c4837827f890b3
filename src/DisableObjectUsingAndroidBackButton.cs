/*
 * Deactivates the target object on Escape, the key the Android back button reports.
 */
using UnityEngine;

public class DisableObjectUsingAndroidBackButton : MonoBehaviour
{
	public GameObject obj;

	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			obj.SetActive(false);
		}
	}
}
