/*
 * Runs a stop-at-the-red-light round on a road with a starting light and three lights ahead.
 * stoppingLightIndex picks the target light: 1 is close, 2 is middle and 3 is far. Each time an
 * intersection is entered on green, its handler turns the next light red after lightResponse
 * seconds if that light is the target, and green otherwise. Entering close, middle or far on red
 * loses. The first touch or click wins only if the target light is no longer green and the
 * intersection before it was passed, and in either case all three lights are then paused.
 */
using UnityEngine;

public class TrafficLightControllerStopAtRed : MonoBehaviour, IMicrogameDifficultyAdjustable, IMicrogameDisableable
{
    public TrafficLight startingLight;
    public TrafficLight closeLight;
    public TrafficLight middleLight;
    public TrafficLight farLight;

    public float lightDelayEasy;
    public float lightDelayMedium;
    public float lightDelayHard;

    public ManuallyTriggeredCondition loseCondition;
    public ManuallyTriggeredCondition winCondition;

    /// <summary>
    /// Stays -1 until AdjustForDifficulty picks 1, 2 or 3.
    /// </summary>
    private int stoppingLightIndex = -1;

    private float lightResponse;
    private bool isGameOver;
    private bool enteredFirstIntersection;
    private bool enteredSecondIntersection;
    private bool enteredThirdIntersection;
    private Microgame.Difficulty difficulty;

    void OnEnable()
    {
        farLight.OnIntersectionEnteredWhileRed += FailedGame;
        middleLight.OnIntersectionEnteredWhileRed += FailedGame;
        closeLight.OnIntersectionEnteredWhileRed += FailedGame;

        // Only while-green entries advance the sequence; entering the starting light on red is not
        // handled here.
        startingLight.OnIntersectionEnteredWhileGreen += HandleStartingIntersectionEntered;
        middleLight.OnIntersectionEnteredWhileGreen += HandleMiddleIntersectionEntered;
        closeLight.OnIntersectionEnteredWhileGreen += HandleCloseIntersectionEntered;
    }

    void Update()
    {
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            if (!isGameOver)
            {
                // Not green includes Yellow, so stopping during the yellow step also wins.
                if (stoppingLightIndex == 1 && closeLight.State != TrafficLight.TrafficLightState.Green && enteredFirstIntersection)
				{
					winCondition.ConditionMet();
				}
				else if (stoppingLightIndex == 2 && middleLight.State != TrafficLight.TrafficLightState.Green && enteredSecondIntersection)
				{
					winCondition.ConditionMet();
				}
				else if (stoppingLightIndex == 3 && farLight.State != TrafficLight.TrafficLightState.Green && enteredThirdIntersection)
				{
					winCondition.ConditionMet();
				}
                else
				   FailedGame();

                // Pausing halts the transitions and turns any Yellow to Red, so the lights keep
                // their final state after the round.
                closeLight.Pause();
                middleLight.Pause();
                farLight.Pause();

                isGameOver = true;
            }
        }
    }

    private void HandleStartingIntersectionEntered()
    {
        enteredFirstIntersection = true;
        // When this is the target light but the game is over, neither branch runs and the light is
        // left as it is.
        if (stoppingLightIndex == 1 && !isGameOver)
        {
            closeLight.TransitionToRed(lightResponse);
        }
        else if (stoppingLightIndex != 1)
        {
            closeLight.TransitionToGreen(0);
            // On Hard the light after the next one is set red or green on a coin flip. A red light
            // ahead is therefore not always the target, and entering it on red still loses.
            if(difficulty == Microgame.Difficulty.Hard)
            {
                int coinFlip = Random.Range(0, 2);
                if (coinFlip == 0)
                {
                    middleLight.TransitionToRed(0);
                }
                else
                {
                    middleLight.TransitionToGreen(0);
                }
            }
        }
    }

    private void HandleCloseIntersectionEntered()
    {
        enteredSecondIntersection = true;
        if (stoppingLightIndex == 2 && !isGameOver)
        {
            middleLight.TransitionToRed(lightResponse);
        }
        else if (stoppingLightIndex != 2)
        {
            middleLight.TransitionToGreen(0);
            if (difficulty == Microgame.Difficulty.Hard)
            {
                int coinFlip = Random.Range(0, 2);
                if (coinFlip == 0)
                {
                    farLight.TransitionToRed(0);
                }
                else
                {
                    farLight.TransitionToGreen(0);
                }
            }
        }
    }

    private void HandleMiddleIntersectionEntered()
    {
        // No light follows the far one, so this handler only turns it red when it is the target.
        enteredThirdIntersection = true;
        if (stoppingLightIndex == 3 && !isGameOver)
        {
            farLight.TransitionToRed(lightResponse);
        }
    }

    private void FailedGame()
    {
        loseCondition.ConditionMet();
    }

    public void AdjustForDifficulty(Microgame.Difficulty gameDifficulty)
    {
        if(gameDifficulty == Microgame.Difficulty.Medium)
        {
            lightResponse = lightDelayMedium;
            // Integer Random.Range excludes the upper bound, so Medium picks 1 to 3, while Easy
            // and Hard pick 2 to 3.
            stoppingLightIndex = Random.Range(1, 4);
        }
        else if (gameDifficulty == Microgame.Difficulty.Hard)
        {
            lightResponse = lightDelayHard;
            stoppingLightIndex = Random.Range(2, 4);
            // Hard starts with the close light going red, plus either the middle or the far light,
            // chosen by a coin flip.
            closeLight.TransitionToRed(0);
            int coinFlip = Random.Range(0,2);
            if (coinFlip == 0)
            {
                farLight.TransitionToRed(0);
            }
            else
            {
                middleLight.TransitionToRed(0);
            }
        }
        else
        {
            lightResponse = lightDelayEasy;
            stoppingLightIndex = Random.Range(2, 4);
        }

        // Stored for the intersection handlers, which add the random lights on Hard.
        difficulty = gameDifficulty;
    }
    public void EnableComponent(bool state)
    {
        this.enabled = state;
    }

}
