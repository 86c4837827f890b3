using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The button reloads the active scene by its build index, so that scene must be in the build
/// settings.
/// </summary>
[RequireComponent(typeof(Button))]
public class ReloadSelfScene: MonoBehaviour 
{
	Button myButton;

	void Start () 
	{
		// Get a reference to the Button component.
		myButton = GetComponent<Button>();
		// Reload the active scene when the button is clicked.
		myButton.onClick.AddListener(() =>{
			HandleOnButtonClickCondition();
		});
	}


	void HandleOnButtonClickCondition()
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}

}
