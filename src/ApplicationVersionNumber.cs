/*
 * Puts the application's version string into the attached TextMeshPro text at Start.
 * EnableComponent lets IMicrogameDisableable callers switch the component on or off.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class ApplicationVersionNumber : MonoBehaviour, IMicrogameDisableable {
  TextMeshProUGUI myText;

  // Use this for initialization
  void Start () {
    myText = GetComponent<TextMeshProUGUI>();
    myText.text = Application.version.ToString();
  }
  public void EnableComponent(bool state) {
    this.enabled = state;
  }
}
