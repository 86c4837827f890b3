/*
 * Wraps Unity scene loading behind the first-created instance and raises events before and after
 * each asynchronous load. Every async request is refused while isLoading is true. The coroutines
 * set that flag when they start, clear it once the AsyncOperation completes, and then raise
 * OnSceneLoaded. Single-mode loads also call Resources.UnloadUnusedAssets before clearing the
 * flag, while additive loads do not. LoadScene loads synchronously and never sets isLoading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
 
public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. Later copies destroy their own GameObject, but the rest of their
    /// Awake still runs.
    /// </summary>
    public static SceneLoader Instance;
 
    public delegate void SceneIndexDelegate();
     
    public event SceneIndexDelegate OnSceneLoaded;
    public event SceneIndexDelegate OnLoadingScene;
     
    public bool isLoading {
        get;
        private set;
    }
     
    /// <summary>
    /// Holds the most recent load operation so listeners can read its progress, and keeps that
    /// value after the load ends.
    /// </summary>
    public AsyncOperation asyncOp {
        get;
        private set;
    }
 
    void Awake ()
    {
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy (gameObject);
        }

        isLoading = false;
    }

    public void LoadSceneAsync (int buildIndex)
    {
        // Valid indices run from 0 to sceneCountInBuildSettings - 1. For example, with 3 scenes an
        // index of 3 is logged as out of range and ignored.
        if (buildIndex >= 0 && buildIndex < SceneManager.sceneCountInBuildSettings && !isLoading) {
            StartCoroutine (DoLoadSceneAsync (buildIndex));
        } else if (isLoading) {
            Debug.Log ("Another scene is currently trying to load. Will ignore this load request.");
        } else {
            Debug.Log ("Trying to load a scene that is out of range. Will ignore load request.");
        }
    }

    public void LoadSceneAsync (string sceneName)
    {
        // Unlike the index overload, the name is not checked here, so an unknown name is left to
        // SceneManager.
        if (!isLoading) {
            StartCoroutine (DoLoadSceneAsync (sceneName));
        } else if (isLoading) {
            Debug.LogWarning ("Want to load " + sceneName + " but another scene is currently trying to load. Will ignore this load request.");
        }
    }
     
    public void AddSceneAsync (int buildIndex)
    {
        if (buildIndex >= 0 && buildIndex < SceneManager.sceneCountInBuildSettings && !isLoading) {
            StartCoroutine (DoAddSceneAsync (buildIndex));
        } else if (isLoading) {
            Debug.Log ("Another scene is currently trying to load. Will ignore this load request.");
        } else {
            Debug.Log ("Trying to load a scene that is out of range. Will ignore load request.");
        }
    }
     
    public void AddSceneAsync (string sceneName)
    {
        if (!isLoading) {
            StartCoroutine (DoAddSceneAsync (sceneName));
        } else if (isLoading) {
            Debug.Log ("Another scene is currently trying to load. Will ignore this load request.");
        }
    }
     
    public void LoadScene (string sceneName) 
    {
        if (!isLoading) {
            SceneManager.LoadScene (sceneName, LoadSceneMode.Single);
        } else {
            Debug.Log ("Another scene is currently trying to load. Will ignore this load request.");
        }
    }
     
    IEnumerator DoLoadSceneAsync (int buildIndex)
    {
        // Set before the events and the load, so any request made from an OnLoadingScene handler
        // is already refused.
        isLoading = true;

        if (OnLoadingScene != null) {
            OnLoadingScene ();
        }
         
        asyncOp = SceneManager.LoadSceneAsync (buildIndex, LoadSceneMode.Single);
        // Yielding an AsyncOperation resumes this coroutine after the load completes.
        yield return asyncOp; // Wait until new scene is loaded to continue
        
        // Called before isLoading is cleared, so the unload is started before new requests can go
        // through.
        Resources.UnloadUnusedAssets ();
        isLoading = false;
 
        if (OnSceneLoaded != null) {
            OnSceneLoaded ();
        }
    }
     
    IEnumerator DoLoadSceneAsync (string sceneName)
    {
        isLoading = true;
         
        if (OnLoadingScene != null) {
            OnLoadingScene ();
        }
         
        asyncOp = SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Single);
        yield return asyncOp; // Wait until new scene is loaded to continue

        Resources.UnloadUnusedAssets ();
        isLoading = false;
     
        if (OnSceneLoaded != null) {
            OnSceneLoaded.Invoke ();
        }
    }
     
    IEnumerator DoAddSceneAsync (int buildIndex)
    {
        isLoading = true;
         
        if (OnLoadingScene != null) {
            OnLoadingScene.Invoke ();
        }
         
        // Additive mode keeps the current scenes loaded, and no asset unload follows.
        asyncOp = SceneManager.LoadSceneAsync (buildIndex, LoadSceneMode.Additive);
        yield return asyncOp; // Wait until new scene is loaded to continue

        isLoading = false;
     
        if (OnSceneLoaded != null) {
            OnSceneLoaded.Invoke ();
        }
    }
 
    IEnumerator DoAddSceneAsync (string sceneName)
    {
        isLoading = true;
         
        if (OnLoadingScene != null) {
            OnLoadingScene.Invoke ();
        }
         
        asyncOp = SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Additive);
        yield return asyncOp; // Wait until new scene is loaded to continue

        isLoading = false;
     
        if (OnSceneLoaded != null) {
            OnSceneLoaded.Invoke ();
        }
    }
}
