/*
 * Switches every IMicrogameDisableable under this object on or off together. At Start they are off
 * while a ChallengeManager exists, until its OnStartMicrogame event turns them on; without one
 * they are on at once. When MicrogamePlayer reports a pass or a fail, they can optionally be
 * switched off again.
 */
using UnityEngine;

public class ToggleMicrogameDisableables : MonoBehaviour
{
	public bool disableAllOnMicrogamePass;

	public bool disableAllOnMicrogameFail;

	private IMicrogameDisableable[] objects;

	private MicrogamePlayer mp;

	private void Start()
	{
		objects = new IMicrogameDisableable[128];
		// Inactive children are included, so disabled parts still get switched on later.
		objects = GetComponentsInChildren<IMicrogameDisableable>(includeInactive: true);
		if (ChallengeManager.Instance != null)
		{
			EnableObjects(false);
		}
		else
		{
			EnableObjects(true);
		}
	}

	private void OnEnable()
	{
		if (ChallengeManager.Instance)
		{
			ChallengeManager.Instance.OnStartMicrogame += HandleOnStartMicrogame;
		}
		if (mp == null)
		{
			// Caches the first MicrogamePlayer found in the scene, so the search runs only while
			// none is stored.
			mp = Object.FindObjectOfType<MicrogamePlayer>();
		}
		if (mp != null)
		{
			mp.OnMicrogameFail += HandleOnMicrogameFail;
			mp.OnMicrogameSuccess += HandleOnMicrogamePass;
		}
	}

	private void OnDisable()
	{
		if (ChallengeManager.Instance)
		{
			ChallengeManager.Instance.OnStartMicrogame -= HandleOnStartMicrogame;
		}
		if (mp != null)
		{
			mp.OnMicrogameFail -= HandleOnMicrogameFail;
			mp.OnMicrogameSuccess -= HandleOnMicrogamePass;
		}
	}

	private void HandleOnStartMicrogame()
	{
		EnableObjects(true);
	}

	private void HandleOnMicrogameFail()
	{
		if (disableAllOnMicrogameFail)
		{
			EnableObjects(false);
		}
	}

	private void HandleOnMicrogamePass()
	{
		if (disableAllOnMicrogamePass)
		{
			EnableObjects(false);
		}
	}

	private void EnableObjects(bool isEnabled)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			objects[i].EnableComponent(isEnabled);
		}
	}
}
