using UnityEngine;

/// <summary>
/// This script is used on Android Pause so that I can know when the app is paused or not. Put it in your scene as needed.
/// </summary>
public class DebugAndroidPauseAndFocus : MonoBehaviour
{
    bool gotDown;

    // Update is called once per frame
    void Update()
    {
        // Opens the keyboard once per touch of three or more fingers. gotDown clears only after
        // every finger lifts.
        if (Input.touchCount > 2 && !gotDown)
        {
            gotDown = true;
            TouchScreenKeyboard.Open("Test", TouchScreenKeyboardType.Default);
        }
        if (Input.touchCount == 0)
        {
            gotDown = false;
        }
    }

    void OnApplicationPause(bool isPaused)
    {
        Debug.Log("PAUSE " + isPaused);
    }

    void OnApplicationFocus(bool isFocused)
    {
        Debug.Log("FOCUS " + isFocused);
    }
}
