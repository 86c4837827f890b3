/*
 * Hides the listed objects a set delay after the scene's MicrogamePlayer reports a failure.
 */
using UnityEngine;

public class HideGameObjectOnLoseCondition : MonoBehaviour
{
	public GameObject[] hideObjects;
	public float hideTimeDelay;

	private MicrogamePlayer mp;

	void Start()
	{
		mp = FindObjectOfType<MicrogamePlayer>();
		if (mp)
		{
			// OnEnable runs before Start, when mp is still unset, so the first subscription
			// happens here and OnEnable only re-subscribes after a disable.
			mp.OnMicrogameFail += HandleOnMicrogameFail;
		}
	}

	void OnEnable()
	{
		if (mp)
		{
			mp.OnMicrogameFail += HandleOnMicrogameFail;
		}
	}

	void OnDisable()
	{
		if (mp)
		{
			mp.OnMicrogameFail -= HandleOnMicrogameFail;
		}
	}

	void HandleOnMicrogameFail()
	{
		if(mp)
		{
			Invoke("hideObjectsOnFail",hideTimeDelay);
		}
	}

	void hideObjectsOnFail()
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
