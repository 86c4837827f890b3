/*
 * List-entry button that, when clicked, passes the scene path stored in myScene to any OnClick
 * subscribers. Nothing happens if there are no subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMicrogameButton : MonoBehaviour
{
    public delegate void StringDelegate(string sceneName);
    public StringDelegate OnClick;

    public Button myButton;
    public Text myText;

    public string myScene { get; set; }

    void Start()
    {
        myButton.onClick.AddListener(() =>
        {
            HandleOnClick();
        });
    }

    void HandleOnClick()
    {
        if (OnClick != null)
            OnClick(myScene);
    }
}
