/*
 * Runs a single-light reaction round: the light starts red and turns green after a random red
 * time. The first touch or click wins only while the green lamp is lit. Update starts the light
 * change once the red time has passed, and the coroutines TurnGreen and TurnOff drive the lamps
 * and decide whether the cycle repeats. AdjustForDifficulty sets the green duration and whether
 * the cycle loops (Easy) or begins with a power-out (Hard).
 */
using System.Collections;
using UnityEngine;

public class TrafficLightController : MonoBehaviour, IMicrogameDifficultyAdjustable, IMicrogameDisableable
{
    public float greenTimeEasy;
    public float greenTimeMedium;
    public float greenTimeHard;
    public float minRedTime = 1f;
    public float maxRedTime = 2f;
    public float powerOffTime = 0.5f;
    public GameObject redLight;
    public GameObject yellowLight;
    public GameObject greenLight;
    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;

    // 亮燈時間
    private float redTime;
    private float greenTime;

    // 遊戲開始時的時間
    private float startTime;

    // 判斷是否轉換(綠燈/紅燈/停電)
    private bool isChanged;

    // 判斷現在是否為綠燈
    private bool isGreen;

    private bool hasTouched;

    // 是否循環
    private bool allowLooping;

    // 是否停電
    private bool allowPowerOut;




    void OnEnable()
    {
        yellowLight.SetActive(false);
        greenLight.SetActive(false);

        hasTouched = false;
        startTime = Time.time; // 遊戲開始時的時間
        // Float Random.Range includes both ends, so with the defaults the first red lasts between
        // 1 and 2 seconds.
        redTime = Random.Range(minRedTime, maxRedTime); // 設定亮紅燈的時間【１， ２】之間的隨機數
    }

    void Update()
    {
        /*現在時間 - 開始遊戲時的時間  > 亮紅燈時間， 並且還沒有切換燈號， 進入轉換前清除所有Coroutines*/
        if ((Time.time - startTime) >= redTime && !isChanged)
        {
            // isChanged keeps this from restarting a coroutine every frame. TurnGreen or TurnOff
            // clear it again only when another red phase is to follow.
            StopAllCoroutines();

            if (!allowPowerOut) // 判斷是否為困難難度
            {
                StartCoroutine(TurnGreen()); // 開啟Coroutine TurnGreen()
            }
            else
            {
                StartCoroutine(TurnOff());
            }

            isChanged = true; // 已切換燈號
        }

        // 在螢幕上觸碰 或 按滑鼠左鍵
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            // Only the first touch is judged, and later touches are ignored.
            if (!hasTouched)
            {   // 判斷現在燈光是否為綠燈
                // isGreen is true only during the green phase of TurnGreen, so tapping during red,
                // yellow or a power-out loses.
                if (isGreen)
                {
                    winCondition.ConditionMet();
                }
                else
                {

                    loseCondition.ConditionMet();
                }

                hasTouched = true;
            }


        }
    }

    // 燈光轉變
    IEnumerator TurnGreen()
    {

        redLight.SetActive(false); // 移除紅燈
        greenLight.SetActive(true); // 亮出綠燈
        isGreen = true; // 判斷為現在是綠燈

        yield return Yielders.Get(greenTime); // 綠燈恆亮時間

        // 重新設定燈號
        isGreen = false;
        greenLight.SetActive(false);
        yellowLight.SetActive(true);

        yield return Yielders.Get(0.2f);
        yellowLight.SetActive(false);
        redLight.SetActive(true);

        // 是否為難度較簡單， 循環，    重新設定遊戲開始時的時間、 隨機數時間、 燈時切換變數
        if (allowLooping)
        {
            // Only Easy loops, and its later red phases last exactly minRedTime. Medium ends on
            // red with no further green, so a tap after that loses.
            startTime = Time.time;
            redTime = minRedTime;
            isChanged = false;
        }
    }
    // 燈光轉變
    IEnumerator TurnOff()
    {
        // On Hard the round opens with every lamp dark for powerOffTime instead of going green.
        redLight.SetActive(false);

        yield return Yielders.Get(powerOffTime); // 停電恆常時間

        // Random.Range(0, 2) gives 0 or 1, each with a 50 percent chance. On 0, red comes back for
        // minRedTime and power-out is turned off, so the next change is a normal TurnGreen. On 1,
        // green follows straight away.
        int randNum = Random.Range(0, 2); // 停電機率且設定

        if (randNum == 0)
        {
            redLight.SetActive(true);
            startTime = Time.time;
            redTime = minRedTime;
            isChanged = false;
            allowPowerOut = false;
        }
        else
        {
            StartCoroutine(TurnGreen());
        }
    }

    /* 調整支援不同難度
     *      Arg: difficulty -> 遊戲難度類型 
     *           GreenTime -> 亮綠燈時間
     *           AllowLooping -> 是否循環 
     *           AllowPowerOut -> 是否停電
     */
    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {

        // greenTime and both flags are set only here, so this has to run before the first light
        // change.
        if (difficulty == Microgame.Difficulty.Medium)
        {
            greenTime = greenTimeMedium;
            allowLooping = false;
            allowPowerOut = false;
        }
        else if (difficulty == Microgame.Difficulty.Hard)
        {
            greenTime = greenTimeHard;
            allowLooping = false;
            allowPowerOut = true;
        }
        else
        {
            greenTime = greenTimeEasy;
            allowLooping = true;
            allowPowerOut = false;
        }

    }

    public void EnableComponent(bool state)
    {
        this.enabled = state;
    }

}
