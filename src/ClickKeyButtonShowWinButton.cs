    /*
     * Drives a key button that, once clicked, flashes the light on the win button a set number of
     * times. Half a second after Start, findWinButton finds the object tagged winButtonTag. It
     * switches off that object's flashing light and light controller, and hands its other light to
     * showLightOnWin. A click disables the button and starts a chain in which showWinCarLight and
     * closeWinCarLight schedule each other until totalOfLightFlashTimes flashes are done. When the
     * win or lose condition fires, the other visible buttons in buttonsGroup are greyed with their
     * lights stopped, and the win button's light is switched on. The click chain and
     * ConditionEvent both use the references that findWinButton stores.
     */
    using UnityEngine;
using System.Collections;
using UnityEngine.UI;
[RequireComponent(typeof(Button))]
public class ClickKeyButtonShowWinButton : MonoBehaviour, IMicrogameDisableable {

    public MicrogameCondition winCondition;
    public MicrogameCondition loseCondition;
    public RandomShowButtonsAndChooseWinOneBasedOnDifficulty buttonsGroup;
    public ShowGameObjectOnWinCondition showLightOnWin;
    
    public string winButtonTag= "WinButton";
    
    public float startLightShowTime = 0.3f;
    public float lightShowDurationTime = 0.15f;
    public int totalOfLightFlashTimes= 5;
    private int lightFlashTimes = 0;
    private RandomRepeatActiveChildObject winCarLightController; 
    private GameObject winButton;
    private GameObject winButtonLight;
    private Button myButton;
	// Use this for initialization
	void Start () {
        myButton = GetComponent<Button>();
        myButton.interactable = true;
        myButton.onClick.AddListener(()=>HandleOnKeyButtonClickCondition());
        StartCoroutine(findWinButton(0.5f));
        
	}

    void OnEnable() {
        loseCondition.OnConditionMet += ConditionEvent; 
        winCondition.OnConditionMet += ConditionEvent;
    }

    void OnDisable() {
        loseCondition.OnConditionMet -= ConditionEvent;
        winCondition.OnConditionMet -= ConditionEvent;
    }

    private void ConditionEvent(MicrogameCondition mc) {
        foreach (GameObject btn in buttonsGroup.buttonsGroup) {
            // Only slots whose first child is active and not tagged as the win button are dimmed;
            // empty or hidden slots are skipped.
            if (btn.transform.childCount > 0 && btn.transform.GetChild(0).gameObject.activeSelf && btn.transform.GetChild(0).tag != winButtonTag) {
                // The path is button, then its first child, then that child's first child, which
                // holds the Image and the light controller; one level deeper is the light object
                // switched off below.
                btn.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                btn.transform.GetChild(0).transform.GetChild(0).GetComponent<RandomRepeatActiveChildObject>().StopAllCoroutines();
                btn.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        // If the light is already on, the controller is left as it is; otherwise both are switched
        // on, so the win button is lit whether or not the flashing finished.
        if (!winButtonLight.activeSelf) {
            winButtonLight.SetActive(true);
            winCarLightController.enabled = true;
        }
        
    }

    void HandleOnKeyButtonClickCondition() {
        // Disabling the button keeps a second click from starting a parallel flash chain.
        myButton.interactable = false;
        StartCoroutine(showWinCarLight(startLightShowTime));
    }

    
    IEnumerator findWinButton(float time) {
        yield return Yielders.Get(time);
        winButton = GameObject.FindGameObjectWithTag(winButtonTag);
        // The win button's first child carries the light controller; that child's first child is
        // the flashing light and its second child is the light shown on a win.
        winCarLightController = winButton.GetComponent<RectTransform>().GetChild(0).GetComponent<RandomRepeatActiveChildObject>();
        winCarLightController.StopAllCoroutines();
        winCarLightController.enabled = false;
        winButtonLight = winButton.GetComponent<RectTransform>().GetChild(0).GetComponent<RectTransform>().GetChild(0).gameObject;
        winButtonLight.SetActive(false);
        GameObject light = winButton.GetComponent<RectTransform>().GetChild(0).GetComponent<RectTransform>().GetChild(1).gameObject;
        // Replaces whatever showObjects held, so only this light is shown on a win.
        showLightOnWin.showObjects = new GameObject[] { light };
    }

    IEnumerator showWinCarLight(float time) {
        yield return Yielders.Get(time);
        // With the defaults there are 5 flashes, each 0.3 s off and then 0.15 s on, about 2.25 s
        // in all before the controller takes over.
        if (lightFlashTimes < totalOfLightFlashTimes) {
            winButtonLight.SetActive(true);
            lightFlashTimes++;
            StartCoroutine(closeWinCarLight(lightShowDurationTime));
        }
    }

    IEnumerator closeWinCarLight(float time) {
        yield return Yielders.Get(time);
        // After the last flash the light stays on and the controller resumes; otherwise the light
        // goes off and the next off-delay starts.
        if (lightFlashTimes >= totalOfLightFlashTimes) {
            winCarLightController.enabled = true;
        } else {
            winButtonLight.SetActive(false);
            StartCoroutine(showWinCarLight(startLightShowTime));
        }
    }
    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
