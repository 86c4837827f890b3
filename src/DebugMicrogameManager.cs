/*
 * Debug menu that creates one button per microgame in the ChallengeManager list. Clicking a button
 * hides the menu and builds and plays a challenge set for that scene. Each time a microgame ends,
 * the same scene is rebuilt at the next difficulty, cycling Easy, Medium, Hard, until the stop or
 * main-menu button ends the loop, hard-stops the manager, loads a scene and destroys this object.
 * While enabled, it also puts the manager into debug mode and offers buttons that change the
 * global time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMicrogameManager : MonoBehaviour
{

    public GameObject buttonTemplate;
    public GameObject childObjects;

    public Button stopButton;
    public Button mainMenuButton;

    public Text difficultyText;

    public Button timeUp;
    public Button timeDown;
    public Text timeText;

    /// <summary>
    /// Index of the next difficulty to build: 0 is Easy, 1 is Medium and 2 is Hard. It advances
    /// after each build and wraps back to 0.
    /// </summary>
    int currentDifficulty = 0;

    string currentSceneName = string.Empty;
    /// <summary>
    /// Both exit paths clear this, so that afterwards the end-of-microgame handler stops building
    /// new sets.
    /// </summary>
    bool doLoop = true;

    void Start()
    {
        if (ChallengeManager.Instance)
        {
            stopButton.onClick.AddListener(() =>
            {
                StopChallengeSet();
            });

            mainMenuButton.onClick.AddListener(() =>
            {
                GoToMainMenu();
            });

            timeUp.onClick.AddListener(() =>
            {
                AddTime();
            });

            timeDown.onClick.AddListener(() =>
            {
                SubtractTime();
            });

            stopButton.gameObject.SetActive(false);

            for (int i = 0, j = ChallengeManager.Instance.MicrogameList.Count; i < j; i++)
            {
                // Each clone is parented next to the template and keeps its local layout values
                // because worldPositionStays is false. The template is hidden after the loop, so
                // only the clones show.
                var buttonObj = Instantiate(buttonTemplate).GetComponent<DebugMicrogameButton>();
                buttonObj.transform.SetParent(buttonTemplate.transform.parent, false);
                buttonObj.myText.text = ChallengeManager.Instance.MicrogameList.Microgames[i].ScenePath;
                buttonObj.myScene = ChallengeManager.Instance.MicrogameList.Microgames[i].ScenePath;
                buttonObj.OnClick += HandleOnClick;
            }
            buttonTemplate.SetActive(false);
        }
        else
        {
            Debug.Log("This component requires the Challenge Manager to function.");
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable ties the manager callback and debug mode to
    /// this object being enabled.
    /// </summary>
    void OnEnable()
    {
        if (ChallengeManager.Instance)
        {
            ChallengeManager.Instance.OnEndMicrogame += HandleOnChallengeSetComplete;
            Debug.Log("Turning on Challenge Set debug.");
            ChallengeManager.Instance.IsDebugMode = true;
        }
    }

    void OnDisable()
    {
        if (ChallengeManager.Instance)
        {
            ChallengeManager.Instance.OnEndMicrogame -= HandleOnChallengeSetComplete;
            Debug.Log("Turning off Challenge Set debug.");
            ChallengeManager.Instance.IsDebugMode = false;
        }
    }

    void HandleOnClick(string sceneName)
    {
        childObjects.SetActive(false);
        currentSceneName = sceneName;
        CreateChallengeSet();
    }

    void CreateChallengeSet()
    {
        if (currentDifficulty == 0)
        {
            ChallengeManager.Instance.CreateChallengeSet(currentSceneName, Microgame.Difficulty.Easy);
            difficultyText.text = "Easy";
        }
        else if (currentDifficulty == 1)
        {
            ChallengeManager.Instance.CreateChallengeSet(currentSceneName, Microgame.Difficulty.Medium);
            difficultyText.text = "Medium";
        }
        else if (currentDifficulty == 2)
        {
            ChallengeManager.Instance.CreateChallengeSet(currentSceneName, Microgame.Difficulty.Hard);
            difficultyText.text = "Hard";
        }

        // Example: with currentDifficulty at 2, Hard is built, the index goes to 3 and wraps to 0,
        // so the next loop builds Easy.
        currentDifficulty++;
        if (currentDifficulty > 2)
        {
            currentDifficulty = 0;
        }
        ChallengeManager.Instance.PlayChallengeSet();

        stopButton.gameObject.SetActive(true);
    }

    void HandleOnChallengeSetComplete(bool wasSuccessful)
    {
        if (doLoop)
            CreateChallengeSet();
    }

    void StopChallengeSet()
    {
        doLoop = false;
        ChallengeManager.Instance.HardStop();
        SceneLoader.Instance.LoadScene("DebugMicrogames");
        // Resets any change made by AddTime or SubtractTime, so the loaded scene runs at normal
        // speed.
        Time.timeScale = 1;
        Destroy(gameObject);
    }

    void GoToMainMenu()
    {
        doLoop = false;
        ChallengeManager.Instance.HardStop();
        SceneLoader.Instance.LoadScene("MainMenu");
        Time.timeScale = 1;
        Destroy(gameObject);
    }

    void AddTime()
    {
        // Each press adds 0.05, so three presses starting from 1.00 display x 1.15.
        Time.timeScale += 0.05f;
        timeText.text = "x " + Time.timeScale.ToString("F2");
    }

    void SubtractTime()
    {
        // Stops at 0, as the engine takes no negative time scale.
        Time.timeScale = Mathf.Max(0f, Time.timeScale - 0.05f);
        timeText.text = "x " + Time.timeScale.ToString("F2");
    }
}
