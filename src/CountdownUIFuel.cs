/*
 * Shows a fuel-gauge countdown for each microgame that is not a mega challenge: a bar shrinks once
 * per second over the microgame's beats, while an attendant's face turns nervous and then failed.
 * Start hides the display and subscribes to ChallengeManager. A microgame start restarts the
 * DoCountdown coroutine. Success stops the coroutine, and the microgame's end stops it and hides
 * the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownUIFuel : MonoBehaviour
{
    public GameObject countdownUIObject;
    public Image bar;
    public Image fuelMan;
    public Sprite normalFace;
    public Sprite nervousFace;
    public Sprite failFace;
    public GameObject[] ticks;

    private void Start() 
    {
        // Turn off at start in case person has the object on IN the editor - won't play properly if it's active
        countdownUIObject.SetActive(false);

        // Subscribe to the challengeManager events
        ChallengeManager.Instance.OnStartMicrogame += HandleOnStartMicrogame;
        ChallengeManager.Instance.OnEndMicrogame += HandleOnEndMicrogame;
    }

    private void HandleOnStartMicrogame()
    {
        StopAllCoroutines();

        // Subscribe to the microgame's event for success
        ChallengeManager.Instance.CurrentMicrogamePlayer.OnMicrogameSuccess += StopMoving;

        // Start Countdown if we are not in a megachallenge.
        if (!ChallengeManager.Instance.CurrentMicrogamePlayer.isMegaChallenge)
        {
            StartCoroutine(DoCountdown());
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
        // Truncated beat count, used for the tick marks and face changes; the shrink step itself
        // uses the unrounded value.
        int secondsAsInt = (int)seconds;
        // With 6 beats, each one-second step removes 1/6 of the bar's x scale, so a full bar
        // reaches zero after six steps.
        Vector2 scaleInterval = new Vector2(-1f / seconds, 0);

        bar.rectTransform.localScale = Vector3.one;
        fuelMan.sprite = normalFace;

        for (int a = 0, b = ticks.Length; a < b; a++)
        {
            // Ticks 0 through secondsAsInt are shown, so 6 beats light seven ticks.
            if (a <= secondsAsInt)
            {
                ticks[a].SetActive(true);
            }
            else
            {
                ticks[a].SetActive(false);
            }
        }

        countdownUIObject.SetActive(true);


        int counter = 0;

        while(true)
        {
            yield return Yielders.Get(1f);
            counter++;
            bar.rectTransform.localScale += (Vector3)scaleInterval;
            
            // With 6 beats, the face turns nervous after steps 4 and 5 and shows failFace at step
            // 6.
            if (counter == secondsAsInt)
            {
                fuelMan.sprite = failFace;
            }
            else if (counter >= secondsAsInt - 2)
            {
                fuelMan.sprite = nervousFace;
            }

            if( bar.rectTransform.localScale.x <= 0)
            {
                break;
            }
        }

        yield return null;
    }
}
