/*
 * Models one traffic light. Setting State lights exactly one of the three lamp objects. The
 * transition methods run a coroutine that waits an initial delay, then turns Red into Green, or
 * turns Green or Yellow into Yellow for yellowTime and then Red, either once or in an endless
 * loop. Each call first stops any running transition. When something enters whiteLineTrigger, the
 * light raises a while-red or a while-green event depending on its current state.
 */
using System.Collections;
using UnityEngine;

public class TrafficLight : MonoBehaviour
{
    public delegate void VoidDelegate();

    public enum TrafficLightState
    {
        Red,
        Yellow,
        Green
    }

    public bool startsRed;

    public GameObject redLight;
    public GameObject yellowLight;
    public GameObject greenLight;

    public TriggerEvent whiteLineTrigger;

    private TrafficLightState state;
    /// <summary>
    /// Within this class lamps are switched only by this setter, so they always match the stored
    /// state. Any value other than Red or Yellow shows green.
    /// </summary>
    public TrafficLightState State
    {
        get { return state; }
        private set
        {
            state = value;
            if (state == TrafficLightState.Red)
            {
                redLight.SetActive(true);
                yellowLight.SetActive(false);
                greenLight.SetActive(false);
            }
            else if (state == TrafficLightState.Yellow)
            {
                redLight.SetActive(false);
                yellowLight.SetActive(true);
                greenLight.SetActive(false);
            }
            else
            {
                redLight.SetActive(false);
                yellowLight.SetActive(false);
                greenLight.SetActive(true);
            }
        }
    }

    public float yellowTime = 0.2f;

    public event VoidDelegate OnIntersectionEnteredWhileRed;
    public event VoidDelegate OnIntersectionEnteredWhileGreen;

    void Start()
    {
        // Start also sets the first state, so the lamps reflect startsRed from the start.
        whiteLineTrigger.OnTriggerEntered += HandleOnTriggerEntered;

        if (startsRed)
        {
            State = TrafficLightState.Red;
        }
        else
        {
            State = TrafficLightState.Green;
        }
    }


    public void Transition(float initialDelay)
    {
        // Stopping first keeps at most one transition coroutine on this light, so a new request
        // replaces a pending one.
        StopAllCoroutines();

        StartCoroutine(DoTransition(initialDelay, false));
    }

    public void TransitionToRed(float initialDelay)
    {
        StopAllCoroutines();

        // If the light is already red, nothing starts. From Green or Yellow a single step runs,
        // passing through Yellow for yellowTime before Red.
        if (State != TrafficLightState.Red)
        {
            StartCoroutine(DoTransition(initialDelay, false));
        }
    }
    public void TransitionToGreen(float initialDelay)
    {
        StopAllCoroutines();

        // Switches at once without a coroutine; any pending transition was already stopped above.
        if (State != TrafficLightState.Green)
        {
            State = TrafficLightState.Green;
        }
    }

    public void TransitionContinuous(float initialDelay)
    {
        StopAllCoroutines();

        StartCoroutine(DoTransition(initialDelay, true));
    }

    private IEnumerator DoTransition(float initialDelay, bool isContinuous)
    {
        // For example, with yellowTime 0.2 and a delay of 1 starting from Green, the light shows
        // Yellow at 1 s and Red at 1.2 s.
        yield return Yielders.Get(initialDelay);

        do
        {
            if (State == TrafficLightState.Red)
            {
                State = TrafficLightState.Green;
                yield return null;
            }
            else
            {
                State = TrafficLightState.Yellow;

                yield return Yielders.Get(yellowTime);

                State = TrafficLightState.Red;
            }

            // In continuous mode a random wait of 0.5 to 1.5 seconds separates steps, so the light
            // keeps alternating Red and Green, with a yellow step before each Red.
            if (isContinuous)
            {
                float waitTime = Random.Range(0.5f, 1.5f);
                yield return Yielders.Get(waitTime);
            }
        }
        while (isContinuous);
    }

    public void Pause()
    {
        StopAllCoroutines();

        // A paused light is never left on Yellow; it is forced to Red.
        if (State == TrafficLightState.Yellow)
        {
            State = TrafficLightState.Red;
        }
    }

    private void HandleOnTriggerEntered()
    {
        // Yellow counts as not red, so entering on yellow raises the while-green event.
        if (State == TrafficLightState.Red)
        {
            if (OnIntersectionEnteredWhileRed != null)
            {
                OnIntersectionEnteredWhileRed();
            }
        }
        else
        {
            if (OnIntersectionEnteredWhileGreen != null)
            {
                OnIntersectionEnteredWhileGreen();
            }
        }
    }

}
