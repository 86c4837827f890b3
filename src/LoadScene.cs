/*
 * Loads a named scene through the SceneLoader singleton when Begin is called, which happens on
 * Start if loadOnStart is set and on each click of loadOnClick. After preLoadDelay, the scene is
 * either added additively or, if nothing is loading, loaded in place of the current one. A
 * self-removing handler then invokes onLoadComplete when SceneLoader reports a finished load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Load scene.
/// Calls SceneLoader from another script.
/// Can be used for transitions, or O.O
/// </summary>
public class LoadScene : MonoBehaviour {
	[Tooltip("If true, scene will be additive instead of reaplacing the loaded scene")]
	public bool isAdditive = true;
	[Tooltip("Loads scene at this name")]
	public string sceneName;

	[Tooltip("If true, will load scene once script is loaded")]
	public bool loadOnStart = false;

	[Tooltip("If loadOnClick isn't null, will load scene once this button is pressed")]
	public Button loadOnClick;

	[Tooltip("Wait some amount of seconds before loading a scene.")]
	public float preLoadDelay = 0;

	[Tooltip("Optional function to call once scene has loaded")]
	public UnityEvent onLoadComplete;

	public void Begin()
	{
		if (SceneLoader.Instance) {
            StartCoroutine(DoBegin());
		}else{
			Debug.Log ("No SceneLoader object available to load scene.");
		}
	}

    private IEnumerator DoBegin() {
        yield return Yielders.Get(preLoadDelay);

        // Subscribed before the load starts; the handler unsubscribes itself, so it reacts to a
        // single OnSceneLoaded.
        SceneLoader.Instance.OnSceneLoaded += HandleOnSceneLoaded;


        if (isAdditive) {
            SceneLoader.Instance.AddSceneAsync(sceneName);
        } else if (!SceneLoader.Instance.isLoading) {
            SceneLoader.Instance.LoadSceneAsync(sceneName);
        }
        isLoading = true;
    }

    private bool isLoading;
    private void HandleOnSceneLoaded() {
        SceneLoader.Instance.OnSceneLoaded -= HandleOnSceneLoaded;
        if (isLoading) {
            if (onLoadComplete != null) {
                onLoadComplete.Invoke();
            }
            isLoading = false;
        }
    }

	void Start()
	{
		if (loadOnClick) {
			loadOnClick.onClick.AddListener(() => Begin());
		} 
		if (loadOnStart) {
			Begin();
		}
	}
}
