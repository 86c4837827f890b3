using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown with a car driving towards its target
/// </summary>
public class CountdownUICar : MonoBehaviour
{
    public GameObject countdownUIObject;
    public GameObject garageDoor;
    public RectTransform car;
    public Image carImage;
    public Sprite crashedCarSpr;
    public Sprite carSpr;
    public RectTransform enduranceTargetPos;
    public RectTransform normalTargetPos;

    /// <summary>
    /// The amount of seconds to count down for.
    /// </summary>
    public int timerStartValue = 5;

    /// <summary>
    /// This will either be the count down number or something else, depenging what we want to have counted down.
    /// </summary>
    public TextMeshProUGUI timerText;

    /// <summary>
    /// Digit strings built once in Start so each tick reuses a cached string instead of formatting
    /// a new one; index equals the number shown.
    /// </summary>
    private string[] values;
    private Vector2 startPos;

    private void Start() 
    {
        // Turn off at start in case person has the object on IN the editor - won't play properly if it's active
        countdownUIObject.SetActive(false);

        // Captured once in Start; every countdown resets the car here, so the car's editor
        // position is the start line.
        startPos = car.anchoredPosition;
        // One extra slot so the display runs from timerStartValue down to 0 inclusive, e.g. 5
        // gives six strings "0" to "5".
        values = new string[timerStartValue+1];

        for (int a = 0, b = values.Length; a < b; a++)
        {
            values[a] = a.ToString();
        }

        // Subscribe to the challengeManager events
        ChallengeManager.Instance.OnStartMicrogame += HandleOnStartMicrogame;
        ChallengeManager.Instance.OnEndMicrogame += HandleOnEndMicrogame;
    }

    private void HandleOnStartMicrogame()
    {
        // Clears any countdown still running from the previous microgame before starting new ones.
        StopAllCoroutines();

        // Subscribe to the microgame's event for success
        ChallengeManager.Instance.CurrentMicrogamePlayer.OnMicrogameSuccess += StopMoving;

        // Start Countdown if we are not in a megachallenge.
        if (!ChallengeManager.Instance.CurrentMicrogamePlayer.isMegaChallenge)
        {
            StartCoroutine(DoCountdown());
            StartCoroutine(DoTimerCountdown());
        }
    }

    private void StopMoving()
    {
        StopAllCoroutines();
    }

    private void HandleOnEndMicrogame(bool wasSuccessful)
    {
        StopAllCoroutines();
        countdownUIObject.SetActive(false);
    }

    private System.Collections.IEnumerator DoCountdown()
    {
        float seconds = ChallengeManager.Instance.CurrentMicrogamePlayer.beats;
        bool isEndurance = ChallengeManager.Instance.CurrentMicrogamePlayer.isEndurance;

        car.anchoredPosition = startPos;
        car.gameObject.SetActive(true);
        carImage.sprite = carSpr;

        Vector2 targetPos;

        if (!isEndurance)
        {
            garageDoor.SetActive(true);
            targetPos = normalTargetPos.position;
        }
        else
        {
            garageDoor.SetActive(false);
            targetPos = enduranceTargetPos.position;
        }
            
        countdownUIObject.SetActive(true);

        Vector2 startPosAsVector = new Vector2(car.position.x, car.position.y);
        // Speed in world units per second so the car covers the whole distance in the microgame's
        // beats, e.g. 400 units over 4 beats moves 100 per second.
        float speed = (targetPos - startPosAsVector).magnitude / seconds;

        // Only ends once the car passes the target heading left, so the target must sit left of
        // the start; a target to the right ends the loop at once.
        while(car.position.x > targetPos.x)
        {
            car.position = new Vector2(car.position.x - speed*Time.deltaTime, car.position.y);
            yield return null;
        }

        // In endurance mode the garage door is hidden and the car keeps its normal sprite at the
        // end.
        if (!isEndurance)
        {
            carImage.sprite = crashedCarSpr;
        }
    }

    private System.Collections.IEnumerator DoTimerCountdown()
    {
        float seconds = ChallengeManager.Instance.CurrentMicrogamePlayer.beats;
        float counter = timerStartValue + 1;
        // Spreads the digits over the beats, e.g. 6 beats with a start value of 5 shows each of
        // the six digits for one second.
        float counterInterval = seconds / counter;

        // Counts down from the highest string, so the last digit shown is 0.
        for (int a = values.Length -1; a >= 0; a--)
        {
            timerText.text = values[a];
            yield return Yielders.Get(counterInterval);
        }
    }

}
