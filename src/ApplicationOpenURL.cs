/*
 * Opens webUrl through Application.OpenURL each time the attached Button is clicked. The listener
 * is added once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ApplicationOpenURL : MonoBehaviour
{
    Button myButton;
	public string webUrl = "http://www.studio.example/";

  void Start () {
    myButton = GetComponent<Button>();
    myButton.onClick.AddListener(() => { HandleOnButtonClickCondition(); });
  }

  public void HandleOnButtonClickCondition() {
		Application.OpenURL (webUrl);
  }
}
