using UnityEngine;

/// <summary>
/// Shows a loading panel while SceneLoader loads a scene asynchronously, and raises OnStateChanged
/// true when it shows and false when the scene has loaded.
/// </summary>
public class GenericLoadingScreenUI : MonoBehaviour
{
	public delegate void BoolDelegate(bool isShowing);
	public event BoolDelegate OnStateChanged;

	/// <summary>
	/// A child of this object; this object stays active so it keeps listening.
	/// </summary>
	public GameObject loadingRoot;

	private SceneLoader sceneLoader;

	void Start()
	{
		// Covers the first enable, when SceneLoader may not have woken yet in OnEnable.
		Subscribe();
		loadingRoot.SetActive(sceneLoader != null && sceneLoader.isLoading);
	}

	void OnEnable()
	{
		Subscribe();
	}

	void OnDisable()
	{
		if (sceneLoader != null)
		{
			sceneLoader.OnLoadingScene -= HandleOnLoadingScene;
			sceneLoader.OnSceneLoaded -= HandleOnSceneLoaded;
			sceneLoader = null;
		}
	}

	void Subscribe()
	{
		if (sceneLoader == null && SceneLoader.Instance != null)
		{
			sceneLoader = SceneLoader.Instance;
			sceneLoader.OnLoadingScene += HandleOnLoadingScene;
			sceneLoader.OnSceneLoaded += HandleOnSceneLoaded;
		}
	}

	void HandleOnLoadingScene()
	{
		SetShowing(true);
	}

	void HandleOnSceneLoaded()
	{
		SetShowing(false);
	}

	void SetShowing(bool isShowing)
	{
		loadingRoot.SetActive(isShowing);
		if (OnStateChanged != null)
		{
			OnStateChanged(isShowing);
		}
	}
}
