/*
 * Hides the listed objects a set delay after the scene's MicrogamePlayer reports a success; the
 * first subscription is made in Start because OnEnable first runs before mp is found.
 */
using UnityEngine;

public class HideGameObjectOnWinCondition : MonoBehaviour
{
	public GameObject[] hideObjects;
	public float hideTimeDelay;

	private MicrogamePlayer mp;

	void Start()
	{
		mp = FindObjectOfType<MicrogamePlayer>();
		if (mp)
		{
			mp.OnMicrogameSuccess += HideObjectsOnSuccess;
		}
	}
	
	void OnEnable()
	{
		if (mp)
		{
			mp.OnMicrogameSuccess += HideObjectsOnSuccess;
		}
	}
	
	void OnDisable()
	{
		if (mp)
		{
			mp.OnMicrogameSuccess -= HideObjectsOnSuccess;
		}
	}
	
	void HideObjectsOnSuccess()
	{
		if(mp)
		{
			// Invoke is case-sensitive, so this calls the lowercase hideObjectsOnSuccess, not this
			// handler.
			Invoke("hideObjectsOnSuccess",hideTimeDelay);
		}
	}
	
	void hideObjectsOnSuccess()
	{
		for(int i=0;i<hideObjects.Length;i++)
		{
			if(hideObjects[i].activeSelf)
			{
				hideObjects[i].SetActive(false);
			}
		}
	}
}
