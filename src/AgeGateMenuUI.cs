using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AgeGateMenuUI : MonoBehaviour {

  [SerializeField]
  InputField inputAgeText;
  public GameObject ageGateMenu;
  public GameObject errorPopUp;
  public Button acceptButton;
  public int ageLimit = 130;
  public delegate void VoidDelegate();
  public event VoidDelegate OnMenuClosed;

  // Use this for initialization
  void Start () {
    if (GameSave.Instance != null) {
      // A stored age above zero means the gate was already passed, so it stays hidden and no
      // listener is added.
      if (GameSave.Instance.Data.PlayerSave.PlayerAge > 0) {
        ageGateMenu.SetActive(false);
      } else {
        //Force the age gate to show
        ageGateMenu.SetActive(true);
        inputAgeText.keyboardType = TouchScreenKeyboardType.NumberPad;
        acceptButton.onClick.AddListener(() => { HandleOnButtonClickCondition(); });
      }
    }
  }

  void HandleOnButtonClickCondition() {
    //Empty Check
    if(inputAgeText.text != string.Empty) {
      int age;
      // A failed parse leaves age at 0, which the range check below rejects.
      int.TryParse(inputAgeText.text, out age);
      //Old Age Check
      if(age > 0 && age < ageLimit) {
        //Age record
        GameSave.Instance.Data.PlayerSave.PlayerAge = age;
        GameSave.Instance.Save();
        ageGateMenu.SetActive(false);
        if(OnMenuClosed != null) {
          OnMenuClosed();
        }
      } else {
        errorPopUp.SetActive(true);
        //Some coward may cheat from popup, prevent it.
        GameSave.Instance.Data.PlayerSave.PlayerAge = 0;
        GameSave.Instance.Save();
      }
    }
    else {
      errorPopUp.SetActive(true);
    }
  }
}
