using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Challenge Manager will create and manage the usage of Challenge Sets. Challenge Sets are designed to handle the
/// player's progression through a stream of Microgames (previously known as Factory).
/// In the case of this game, it manages the player's current Challenge Set, methods to create new ones, and determining
/// how many Microgames get played at one time, in a series.
/// </summary>
public class ChallengeManager : MonoBehaviour
{
    //***DELEGATES***//
    /// <summary>
    /// Delegate that handles an action notifying when the Challenge Manager begins its sequence of microgames.
    /// </summary>
    public delegate void VoidDelegate();

    /// <summary>
    /// Delegate that handles an event that notifies that a microgame has finished either successfully or unsuccessfully.
    /// </summary>
    public delegate void MicrogameSuccessDelegate(bool wasMicrogameSuccessful);

    /// <summary>
    /// Delegate that handles an event that requests to turn on the PrePostGameUI and tell it to either show
    /// the pre-microgame UI or post-microgame UI. For the pre-microgame UI, it will need to know if the next
    /// microgame is the first to be played.
    /// </summary>
    public delegate void PrePostUIConfigurationDelegate(bool isFirstMicrogame, bool wasLastGame, bool wasMicrogameSuccessful, ChallengeSet.ChallengeEvent challengeEvent, int coinsEarned = 0);

    /// <summary>
    /// Delegate that handles an event that requests a sucess`or failure editon of the PrePostGameUI be called.
    /// </summary>
    public delegate void ChallengeSetSuccessDelegate(bool wasChallengeSetSuccessful);

    /// <summary>
    /// Delegate that handles an event that request to turn on the ResultsUI and tell it to show the success or
    /// failure editon of the Results UI.
    /// </summary>
    /// <param name="wasChallengeSetSuccessful">Was challenge set successful.</param>
    public delegate void ResultsUIConfigDelegate(bool wasChallengeSetSuccessful, int[] coinAmounts, bool isNewTopScore);
    //***END DELEGATES***//

    //***EVENT NOTIFIERS***//
    public event VoidDelegate OnChallengeSetBegin;
    public event VoidDelegate OnStartMicrogame;
    public event MicrogameSuccessDelegate OnEndMicrogame;
    public event PrePostUIConfigurationDelegate OnShowPrePostUI;
    public event ChallengeSetSuccessDelegate OnChallengeSetComplete;
    public event ResultsUIConfigDelegate OnShowResultsUI;
    public event VoidDelegate OnChallengeSetsRefreshed;
    //***END EVENT NOTIFIERS***//

    public static ChallengeManager Instance;

    /// <summary>
    /// Handles showing the UI that coincides with before and after a Pre Microgame.
    /// </summary>
    public PrePostGameUI PrePostGameUI;

    /// <summary>
    /// Shows the success or failure results at the end of a challenge set sequence.
    /// </summary>
    public ResultsScreenUI ResultsScreenUI;

    /// <summary>
    /// List of all available Microgames. Will be used to complete a challenge list when there are not enough user-defined
    /// microgames to complete a set's amount.
    /// </summary>
    public MicrogameDefinitionList MicrogameList;

    /// <summary>
    /// Challenge set definition used for the very first challenge set.
    /// </summary>
    public ChallengeSetDefinition TutorialChallengeSet;

    private bool wasLastChallengeSetCompleted;
    private bool wasLastMegaChallengeSetComplete;
    private bool wasCoinDoublerJustUsed;
    private Microgame.Difficulty endlessCurrentMaxDifficulty;

    /// <summary>
    /// Determines the absolute minimum amount of microgames played during a Challenge Set.
    /// </summary>
    public int MinChallengeSetGames = 5;

    /// <summary>
    /// Determines the absolute maximum amount of microgames played during a Challenge Set.
    /// </summary>
    public int MaxChallengeSetGames = 30;

    /// <summary>
    /// Determines the absolute minimum amount of microgames played during a Mega Challenge Set.
    /// </summary>
    public int MinMegaChallengeSetGames = 15;

    /// <summary>
    /// Determines the absolute minimum amount of lives the player can have during a Challenge Set.
    /// </summary>
    public int MinChallengeSetLives = 1;

    /// <summary>
    /// Determines the absolute maximum amount of lives the player can have during a Challenge Set.
    /// </summary>
    public int MaxChallengeSetLives = 5;

    /// <summary>
    /// The amount of time over powerup speed down event.
    /// </summary>
    public float SpeedUpAmount = 0.15f;

    /// <summary>
    /// The Amount of games Endless mode will be locked until.
    /// </summary>
    public int EndlessGamesToUnlock = 20;
    
    /// <summary>
    /// The amount of lives Endless mode starts with.
    /// </summary>
    public int EndlessStartingLives = 4;

    /// <summary>
    /// The amount of time over a speed up event in Endless mode.
    /// </summary>
    public float EndlessSpeedUpAmount = 0.1f;
    
    /// <summary>
    /// The amount of time over a speed down event in Endless mode.
    /// </summary>
    public float EndlessSpeedDownAmount = 0.1f;

    /// <summary>
    /// The maximum amount of coins you can earn in Endless mode.
    /// </summary>
    public int EndlessMaxCoins = 200;

    /// <summary>
    /// Name of any scene that should be opened after challenge sets and results UI are complete. 
    /// </summary>
    public string LoadSceneOnComplete = string.Empty;

    //***PROPERTIES***//
    /// <summary>
    /// Gets the container object for our microgame list.
    /// </summary>
    public ChallengeSet CurrentChallengeSet { get; private set; }

    /// <summary>
    /// Gets the currently running microgame's player componet
    /// </summary>
    public MicrogamePlayer CurrentMicrogamePlayer { get; private set; }

    /// <summary>
    /// Gets the Microgame definition of the currently playing microgame.
    /// </summary>
    public Microgame CurrentMicrogame { get; private set; }

    /// <summary>
    /// Is a Challenge Set currently active and playing.
    /// </summary>
    public bool IsChallengeSetActive { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="ChallengeManager"/> is pre post UI hidden.
    /// </summary>
    /// <value><c>true</c> if is pre post UI hidden; otherwise, <c>false</c>.</value>
    public bool IsPrePostUIHidden { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="ChallengeManager"/> is results UI hidden.
    /// </summary>
    /// <value><c>true</c> if is results UI hidden; otherwise, <c>false</c>.</value>
    public bool IsResultsUIHidden { get; private set; }

    /// <summary>
    /// Remaining lives the player has left during a Challenge Set. Each time a Microgame fails, it counts against
    /// the player's remaining lives.
    /// </summary>
    public int RemainingLives { get; private set; }

    /// <summary>
    /// Get's the current game number the player is on during the current Challenge Set.
    /// </summary>
    public int CurrentGameNumber { get; private set; }

    /// <summary>
    /// Game number the current challenge set started on
    /// </summary>
    public int GameStartingNumber { get; private set; }

    /// <summary>
    /// Gets the current difficulty of the game.
    /// </summary>
    public Microgame.Difficulty CurrentGameDifficulty { get; private set; }

    /// <summary>
    /// Amount of Microgames the player successfully completed each Challenge Set.
    /// </summary>
    public int MicrogamesSuccessfullyCompleted { get; private set; }

    /// <summary>
    /// Amount of EasyGames the player successfully completed each Challenge Set.
    /// </summary>
    public int EasyGamesSuccessfullyCompleted { get; private set; }

    /// <summary>
    /// Amount of MediumGames the player successfully completed each Challenge Set.
    /// </summary>
    public int MediumGamesSuccessfullyCompleted { get; private set; }

    /// <summary>
    /// Amount of HardGames the player successfully completed each Challenge Set.
    /// </summary>
    public int HardGamesSuccessfullyCompleted { get; private set; }

    /// <summary>
    /// Amount of level 1 difficulty microgames successfully completed in a challenge.
    /// </summary>
    public int Level1GamesSuccessfullyCompleted { get; private set; }

    /// <summary>
    /// Amount of level 2 difficulty microgames successfully completed in a challenge.
    /// </summary>
    public int Level2GamesSuccessfullyCompleted { get; private set; }

    /// <summary>
    /// Amount of level 3 difficulty microgames successfully completed in a challenge.
    /// </summary>
    public int Level3GamesSuccessfullyCompleted { get; private set; }

    /// <summary>
    /// Is the current microgame being played the Mega Challenge microgame. Will only be true when the player
    /// exhauts the Challenge Set microgames.
    /// </summary>
    public bool IsMegaChallengeActive { get; private set; }

    /// <summary>
    /// If the player completed a Challenge Set, should we double the amount of coins earned?
    /// </summary>
    public bool DoDoubleCoinsThisSet { get; private set; }

    /// <summary>
    /// If the player has seen the "How To Play" message in this session.
    /// </summary>
    public bool HasHowToPlayShown { get; set; }

    /// <summary>
    /// Puts the Challenge Manager into a debug mode that disables save and unlocks all microgames as well as
    /// the MegaGame options.
    /// </summary>
    public bool IsDebugMode { get; set; }
    
    /// <summary>
    /// Is the Powerup Game Trimmer Active
    /// </summary>
    public bool isPowerGameTrimmerActive { get; private set; }

    /// <summary>
    /// Is the powerup speed down active.
    /// </summary>
    public bool isPowerSpeedDownActive { get; private set; }
    
    /// <summary>
    /// Is the powerup Extra life active.
    /// </summary>
    public bool isPowerExtraLifeActive { get; private set; }
    
    /// <summary>
    /// Is the powerup Coin doubler active.
    /// </summary>
    public bool isPowerCoinDoublerActive { get; private set; }

    /// <summary>
    /// Gets the current type of challenge being played
    /// </summary>
    public ChallengeType CurrentChallengeType { get; private set; }
    //***END PROPERTIES***//

    /// <summary>
    /// Which challenge are we currently playing?
    /// </summary>
    public enum ChallengeType
    {
        None = 0,
        Normal,
        Mega,
        Endless
    }

    //***PUBLIC FUNCTIONS***//

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected void Awake()
    {
        // Singleton guard: the first ChallengeManager to wake becomes Instance, and any later copy
        // destroys its whole GameObject, so only one manager's events and state are live at a
        // time.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Start this instance. Hooks up important events from specific objects.
    /// </summary>
    protected void Start()
    {
        if (SceneLoader.Instance)
        {
            SceneLoader.Instance.OnSceneLoaded += HandleOnSceneLoaded;
        }

        if (PrePostGameUI)
        {
            PrePostGameUI.OnActiveStateChanged += HandleOnPrePostUIStateChanged;
        }

        if (ResultsScreenUI)
        {
            ResultsScreenUI.OnActiveStateChanged += HandleOnResultsUIStateChanged;
        }

        // We are starting challenge sets...for the first time. Rely on seed set definitions for tutorial.
        if(GameSave.Instance != null)
        {
            // A missing saved set means challenge sets are starting for the first time, so the
            // tutorial definition seeds it. wasLastChallengeSetCompleted is set so the first
            // PlayChallengeSet keeps this tutorial set instead of rebuilding its microgames.
            if(GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet == null)
            {
                GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet = new ChallengeSet(TutorialChallengeSet);
                wasLastChallengeSetCompleted = true;
            }
            // The mega set is built eagerly here, so PlayMegaChallengeSet normally finds a saved
            // set and only falls back to creating one when it is null or empty.
            if(GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet == null)
            {
                CreateMegaChallengeSet();
            }
        }
        IsChallengeSetActive = false;
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="isPaused">If set to <c>true</c> is paused.</param>
    protected void OnApplicationPause(bool isPaused)
    {
        // Because our Paused event isn't firing for some reason, let's use this as a backup.
        if (isPaused)
        {
            // Clearing this flag on pause makes the "How To Play" message eligible to show again
            // after the app resumes.
            HasHowToPlayShown = false;
        }
    }

    /// <summary>
    /// Plays the challenge set. If one does not exist, will create it. If the challenge set is empty -- will create it.
    /// Regardless, will then play the challenge set and handle creating a new one afterwards.
    /// </summary>
    public void PlayChallengeSet()
    {
        // Debug mode skips the save, the attempt counter and analytics, and plays whatever
        // CurrentChallengeSet already holds from game number 0.
        if(!IsDebugMode)
        {
            if(GameSave.Instance != null)
            {
                CurrentChallengeSet = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet;
            }

            // Branch order matters: a null or empty set is rebuilt first. A completed last set
            // keeps the saved set as is, because CloseChallengeSet already built a new one after
            // the win. Only after a loss are the microgames re-rolled, keeping the same length and
            // events.
            if (CurrentChallengeSet == null)
            {
                CreateChallengeSet();
            }
            else if (CurrentChallengeSet.Microgames.Count == 0)
            {
                CreateChallengeSet();
            }
            // Only recreate the challenge set if we didn't pass the previous set.
            else if(wasLastChallengeSetCompleted)
            {
                wasLastChallengeSetCompleted = false;
            }
            // Otherwise, we lost last time, keep the same set and just recreate the microgames.
            else
            {
                RefreshChallengeSetGames();
            }

            // This dereferences GameSave.Instance without the null check above, so the normal path
            // requires a save to exist.
            GameSave.Instance.Data.ChallengeSetSave.NumOfAttemptsCurrentSet++;
            CurrentChallengeType = ChallengeType.Normal;

            Dictionary<string, object> eventProperties = new Dictionary<string, object>();
            eventProperties.Add("Type", "Challenge Set");
            eventProperties.Add("Game Count", CurrentChallengeSet.StartingMicrogameCount);
            eventProperties.Add("Num Attempts", GameSave.Instance.Data.ChallengeSetSave.NumOfAttemptsCurrentSet);
            eventProperties.Add("Life Count", CurrentChallengeSet.PlayerStartingLives);
            int powerupsUsed = 0;
            if (isPowerCoinDoublerActive)
            {
                // The coin doubler counts as used in analytics only if it started within the last
                // 20 seconds by UnbiasedTime. wasCoinDoublerJustUsed carries that decision to the
                // "Challenge Complete" event, which counts the doubler only when both flags are
                // set.
                if ((UnbiasedTime.Instance.Now().Subtract(GameSave.Instance.Data.PlayerSave.CoinDoublerStartTime)).TotalSeconds < 20)
                {
                    powerupsUsed++;
                    wasCoinDoublerJustUsed = true;
                }
            }
            if (isPowerExtraLifeActive)
            {
                powerupsUsed++;
            }
            if (isPowerGameTrimmerActive)
            {
                powerupsUsed++;
            }
            if (isPowerSpeedDownActive)
            {
                powerupsUsed++;
            }
            eventProperties.Add("Powerups Used", powerupsUsed);
            // Powerups in use have already been taken from TotalPowerups, so adding them back
            // reports what the player held before this run.
            eventProperties.Add("Powerups On Hand", (GameSave.Instance.Data.PlayerSave.TotalPowerups + powerupsUsed));
            eventProperties.Add("Extra Life Used", isPowerExtraLifeActive);
            eventProperties.Add("Game Trimmer Used", isPowerGameTrimmerActive);
            eventProperties.Add("Speed Down Used", isPowerSpeedDownActive);
            AmplitudeWrapper.Instance.LogEvent("Challenge Started", eventProperties);

            // PlayCurrentChallengeSet resets lives and counters only while IsChallengeSetActive is
            // false, so it must be entered with the flag cleared, as CloseChallengeSet leaves it.
            PlayCurrentChallengeSet();
        }
        else
        {
            CurrentGameNumber = 0;
            DebugPlayCurrentChallengeSet();
        }
    }

    /// <summary>
    /// Plays the mega challenge set. If one does not exist, will create it. If the mega challenge set is empty -- will create it.
    /// Regardless, will then play the mega challenge set and handle creating a new one afterwards.
    /// </summary>
    public void PlayMegaChallengeSet()
    {
        // Same flow as PlayChallengeSet but on the mega save slot. There is no debug branch here,
        // and the coin doubler counts as used whenever its flag is set, with no 20-second window.
        if (GameSave.Instance != null)
        {
            CurrentChallengeSet = GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet;
        }

        if (CurrentChallengeSet == null)
        {
            CreateMegaChallengeSet();
        }
        // This is quite the edge case, but if our set was empty, create a new list of microgames.
        else if (CurrentChallengeSet.Microgames.Count == 0)
        {
            CreateMegaChallengeSet();
        }
        // If we ended last time with a win, generate a new mega and its parts.
        else if (wasLastMegaChallengeSetComplete)
        {
            wasLastMegaChallengeSetComplete = false;
        }
        // Otherwise, we lost last time, keep the same set and just recreate the microgames.
        else
        {
            RefreshMegaChallengeSetGames();
        }

        // Like the normal path, this needs GameSave.Instance even though the load above tolerates
        // a missing one.
        GameSave.Instance.Data.MegaChallengeSetSave.NumOfAttemptsCurrentSet++;
        CurrentChallengeType = ChallengeType.Mega;

        Dictionary<string, object> eventProperties = new Dictionary<string, object>();
        eventProperties.Add("Type", "Mega Challenge Set");
        eventProperties.Add("Game Count", CurrentChallengeSet.StartingMicrogameCount);
        eventProperties.Add("Num Attempts", GameSave.Instance.Data.MegaChallengeSetSave.NumOfAttemptsCurrentSet);
        eventProperties.Add("Life Count", CurrentChallengeSet.PlayerStartingLives);
        int powerupsUsed = 0;
        if (isPowerCoinDoublerActive)
        {
            powerupsUsed++;
        }
        if (isPowerExtraLifeActive)
        {
            powerupsUsed++;
        }
        if (isPowerGameTrimmerActive)
        {
            powerupsUsed++;
        }
        if (isPowerSpeedDownActive)
        {
            powerupsUsed++;
        }
        eventProperties.Add("Powerups Used", powerupsUsed);
        eventProperties.Add("Powerups On Hand", (GameSave.Instance.Data.PlayerSave.TotalPowerups + powerupsUsed));
        eventProperties.Add("Extra Life Used", isPowerExtraLifeActive);
        eventProperties.Add("Game Trimmer Used", isPowerGameTrimmerActive);
        eventProperties.Add("Speed Down Used", isPowerSpeedDownActive);
        AmplitudeWrapper.Instance.LogEvent("Challenge Started", eventProperties);


        PlayCurrentChallengeSet();
    }

    /// <summary>
    /// Endless has no stored set. It reports game count and attempts as 0, and only extra life and
    /// speed down count toward powerups used, since PlayCurrentEndlessChallengeSet only applies
    /// those two.
    /// </summary>
    public void PlayEndlessChallengeSet()
    {
        // CurrentChallengeType must be set before the first microgame finishes, because
        // HandleOnMicrogameFinished and CloseChallengeSet branch on it.
        CurrentChallengeType = ChallengeType.Endless;
        GameSave.Instance.Data.EndlessChallengeSave.TotalChallengesPlayed++;

        Dictionary<string, object> eventProperties = new Dictionary<string, object>();
        eventProperties.Add("Type", "Endless Challenge");
        eventProperties.Add("Game Count", 0);
        eventProperties.Add("Num Attempts", 0);
        eventProperties.Add("Life Count", EndlessStartingLives);
        int powerupsUsed = 0;
        if (isPowerExtraLifeActive)
        {
            powerupsUsed++;
        }
        if (isPowerSpeedDownActive)
        {
            powerupsUsed++;
        }
        eventProperties.Add("Powerups Used", powerupsUsed);
        eventProperties.Add("Powerups On Hand", GameSave.Instance.Data.PlayerSave.TotalPowerups + powerupsUsed);
        eventProperties.Add("Extra Life Used", isPowerExtraLifeActive);
        eventProperties.Add("Game Trimmer Used", isPowerGameTrimmerActive);
        eventProperties.Add("Speed Down Used", isPowerSpeedDownActive);
        AmplitudeWrapper.Instance.LogEvent("Challenge Started", eventProperties);

        PlayCurrentEndlessChallengeSet();
    }

    //***END PUBLIC FUNCTIONS***//

    //***CHALLENGE MANAGER FUNCTIONS

    /// <summary>
    /// Plays the current challenge set.
    /// </summary>
    void PlayCurrentChallengeSet()
    {
        // Runs once per microgame: the first call of a set does the setup, and each later call
        // comes from HandleOnMicrogameFinished after CurrentGameNumber has advanced. Once all
        // regular games are used, only a mega set continues, into its MegaGame. A normal set is
        // closed by the finish handler before reaching that point.
        if (CurrentGameNumber < CurrentChallengeSet.Microgames.Count)
        {
            if(!IsChallengeSetActive)
            {
                // Per-set counters are reset only on the first call, so results build up across
                // the microgames of one set.
                RemainingLives = CurrentChallengeSet.PlayerStartingLives;
                MicrogamesSuccessfullyCompleted = 0;
                EasyGamesSuccessfullyCompleted = 0;
                MediumGamesSuccessfullyCompleted = 0;
                HardGamesSuccessfullyCompleted = 0;
                Level1GamesSuccessfullyCompleted = 0;
                Level2GamesSuccessfullyCompleted = 0;
                Level3GamesSuccessfullyCompleted = 0;
                IsChallengeSetActive = true;
                IsMegaChallengeActive = false;
                CurrentGameDifficulty = Microgame.Difficulty.Easy;

                // The extra life can raise lives to at most 5, and is skipped if the set already
                // starts with 5 or more. This bound is a literal, separate from
                // MaxChallengeSetLives.
                if(isPowerExtraLifeActive && RemainingLives < 5)
                {
                    RemainingLives++;
                }

                if(isPowerSpeedDownActive)
                {
                    // Speed down lowers the global time scale once per set by SpeedUpAmount, for
                    // example 1.0 to 0.85. CloseChallengeSet restores it to 1.
                    Time.timeScale -= SpeedUpAmount;
                }

                if(isPowerCoinDoublerActive)
                {
                    DoDoubleCoinsThisSet = true;
                }
                else
                {
                    DoDoubleCoinsThisSet = false;
                }

                // Game trimmer skips the first three microgames by starting at index 3.
                // GameStartingNumber records that, and the completion bonus uses it.
                if(isPowerGameTrimmerActive)
                {
                    CurrentGameNumber = 3;
                }

                GameStartingNumber = CurrentGameNumber;

                // This event is not really needed unless we are using it to tally up results - nothing is technically "on"
                // or instantiated when this event is called but we need it for analytics.
                if (OnChallengeSetBegin != null)
                {
                    OnChallengeSetBegin();
                }

                if(OnShowPrePostUI != null)
                {
                    // A set-opening event is only shown for an untrimmed start. A trimmed start
                    // passes None, so any event at index 3 is not announced here.
                    if (CurrentGameNumber < CurrentChallengeSet.ChallengeEvents.Count && GameStartingNumber == 0)
                    {
                        OnShowPrePostUI(true, false, false, CurrentChallengeSet.ChallengeEvents[CurrentGameNumber]);
                    }
                    else
                    {
                        OnShowPrePostUI(true, false, false, ChallengeSet.ChallengeEvent.None);
                    }
                }
            }

            CurrentMicrogame = CurrentChallengeSet.Microgames[CurrentGameNumber];

            // LevelUp steps difficulty Easy to Medium to Hard and stays at Hard. ChallengeEvents
            // is indexed per game, so it must be at least as long as Microgames.
            if(CurrentChallengeSet.ChallengeEvents[CurrentGameNumber] == ChallengeSet.ChallengeEvent.LevelUp)
            {
                if(CurrentGameDifficulty == Microgame.Difficulty.Easy)
                {
                    CurrentGameDifficulty = Microgame.Difficulty.Medium;
                }
                else if(CurrentGameDifficulty == Microgame.Difficulty.Medium)
                {
                    CurrentGameDifficulty = Microgame.Difficulty.Hard;
                }
            }

            // The difficulty is written onto the shared Microgame object, so it lasts until the
            // next assignment to that object.
            CurrentMicrogame.GameDifficulty = CurrentGameDifficulty;
            // Kick off either Pre/PostMicrogameUI or load our microgame right away
            SceneLoader.Instance.LoadSceneAsync(CurrentChallengeSet.Microgames[CurrentGameNumber].ScenePath);
        }
        else if (CurrentChallengeSet.IsMegaChallenge)
        {
            // Reached only when every regular game is played and the set has a MegaGame. The flag
            // stops the finish handler from advancing CurrentGameNumber, so the mega game is the
            // last step.
            IsMegaChallengeActive = true;
            CurrentMicrogame = CurrentChallengeSet.MegaGame;
            SceneLoader.Instance.LoadSceneAsync(CurrentChallengeSet.MegaGame.ScenePath);
        }
    }

    /// <summary>
    /// Called once to start endless mode, then after every non-final microgame with that game's
    /// result. In the first call CurrentMicrogame is still the previous run's (null after
    /// CloseChallengeSet), so wasFirstTime keeps it from being read for a reward.
    /// </summary>
    void PlayCurrentEndlessChallengeSet(bool wasLastMicrogameSuccessful = true)
    {
        bool wasFirstTime = true;

        if(!IsChallengeSetActive)
        {
            RemainingLives = EndlessStartingLives;
            MicrogamesSuccessfullyCompleted = 0;
            EasyGamesSuccessfullyCompleted = 0;
            MediumGamesSuccessfullyCompleted = 0;
            HardGamesSuccessfullyCompleted = 0;
            Level1GamesSuccessfullyCompleted = 0;
            Level2GamesSuccessfullyCompleted = 0;
            Level3GamesSuccessfullyCompleted = 0;
            IsChallengeSetActive = true;
            IsMegaChallengeActive = false;
            CurrentGameDifficulty = Microgame.Difficulty.Easy;
            endlessCurrentMaxDifficulty = Microgame.Difficulty.Easy;

            if(isPowerExtraLifeActive && RemainingLives < 5)
            {
                RemainingLives++;
            }

            if(isPowerSpeedDownActive)
            {
                Time.timeScale -= SpeedUpAmount;
            }

            GameStartingNumber = CurrentGameNumber;

            // This event is not really needed unless we are using it to tally up results - nothing is technically "on"
            // or instantiated when this event is called but we need it for analytics.
            if (OnChallengeSetBegin != null)
            {
                OnChallengeSetBegin();
            }
        }
        else
        {
            wasFirstTime = false;
        }

        // The reward tier matches the finish handler: 3 if the finished game's unlock count
        // reaches Level3Threshold, 2 if it reaches Level2Threshold, otherwise 1. It is 0 on a
        // failure or on the first call.
        int rewardCategory = 0;

        if(wasLastMicrogameSuccessful && !wasFirstTime)
        {
            if(CurrentMicrogame.NumberOfTimesUnlocked >= CurrentMicrogame.Level3Threshold)
            {
                rewardCategory = 3;
            }
            else if(CurrentMicrogame.NumberOfTimesUnlocked >= CurrentMicrogame.Level2Threshold)
            {
                rewardCategory = 2;
            }
            else
            {
                rewardCategory = 1;
            }
        }

        List<Microgame> microgameDefinitions = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames;
        Microgame nextMicrogame = null;
        do
        {
            // The loop rerolls until it picks a different microgame from the last one, so two
            // games never play back to back. With only one unlocked microgame after the first
            // game, it can never exit.
            nextMicrogame = microgameDefinitions[UnityEngine.Random.Range(0, microgameDefinitions.Count)];
        } while (CurrentMicrogame == nextMicrogame);

        CurrentMicrogame = nextMicrogame;

        // Starting Microgame difficulty.
        ChallengeSet.ChallengeEvent challengeEvent = ChallengeSet.ChallengeEvent.None;
        // Fixed endless schedule: at game 15 the top difficulty becomes Medium, at 30 it becomes
        // Hard, and every other nonzero multiple of 5 is a speed up. For example game 10 speeds
        // up, game 15 levels up instead, and game 20 speeds up.
        if(CurrentGameNumber == 15)
        {
            endlessCurrentMaxDifficulty = Microgame.Difficulty.Medium;
            challengeEvent = ChallengeSet.ChallengeEvent.LevelUp;
        }
        else if(CurrentGameNumber == 30)
        {
            endlessCurrentMaxDifficulty = Microgame.Difficulty.Hard;
            challengeEvent = ChallengeSet.ChallengeEvent.LevelUp;
        }
        else if(CurrentGameNumber % 5 == 0 && CurrentGameNumber != 0)
        {
            challengeEvent = ChallengeSet.ChallengeEvent.SpeedUp;
        }

        // Randomize these - make it less predicatble as the game goes...
        // Levelups and speedups are per-set "events" in Normal and Mega challenges, but in endless we need to check at a setter
        // level because the difficulty is endless.
        if(challengeEvent == ChallengeSet.ChallengeEvent.LevelUp)
        {
            if(endlessCurrentMaxDifficulty == Microgame.Difficulty.Medium)
            {
                // On a level-up game the new top difficulty is forced, so the player always sees
                // it once.
                CurrentMicrogame.GameDifficulty = Microgame.Difficulty.Medium;
            }
            else if (endlessCurrentMaxDifficulty == Microgame.Difficulty.Hard)
            {
                CurrentMicrogame.GameDifficulty = Microgame.Difficulty.Hard;
            }
            else
            {
                CurrentMicrogame.GameDifficulty = Microgame.Difficulty.Easy;
            }
        }
        else
        {
            // Doing a hard game is opt-in in endless, so only randomly choose between endlessCurrentMaxDifficulty
            int maxRandomValue = 1;
            if(endlessCurrentMaxDifficulty == Microgame.Difficulty.Medium)
            {
                maxRandomValue = 2;
            }
            else if (endlessCurrentMaxDifficulty == Microgame.Difficulty.Hard)
            {
                maxRandomValue = 3;
            }
            // Random.Range with ints excludes the upper bound. A max of 1 always gives Easy, 2
            // gives Easy or Medium, 3 gives any of the three, each equally likely.
            int randomDifficulty = UnityEngine.Random.Range(0,maxRandomValue);
            if(randomDifficulty == 0)
            {
                CurrentMicrogame.GameDifficulty = Microgame.Difficulty.Easy;
            }
            else if(randomDifficulty == 1)
            {
                CurrentMicrogame.GameDifficulty = Microgame.Difficulty.Medium;
            }
            else
            {
                CurrentMicrogame.GameDifficulty = Microgame.Difficulty.Hard;
            }
        }
        // Kick off either Pre/PostMicrogameUI or load our microgame right away
        if(OnShowPrePostUI != null)
        {
            // Endless reports the reward tier of the game just finished alongside the next game's
            // event. Here isFirstMicrogame is true only on the run's first call.
            OnShowPrePostUI(wasFirstTime, false, wasLastMicrogameSuccessful, challengeEvent, rewardCategory);
        }
        SceneLoader.Instance.LoadSceneAsync(CurrentMicrogame.ScenePath);
    }

    /// <summary>
    /// Plays the debug current challenge set.
    /// </summary>
    void DebugPlayCurrentChallengeSet()
    {
        // Debug variant: no difficulty steps, no powerups and no game trimming, and it reads
        // ChallengeEvents[CurrentGameNumber] whenever the list is non-empty.
        if (CurrentGameNumber < CurrentChallengeSet.Microgames.Count)
        {
            if(!IsChallengeSetActive)
            {
                RemainingLives = CurrentChallengeSet.PlayerStartingLives;
                MicrogamesSuccessfullyCompleted = 0;
                EasyGamesSuccessfullyCompleted = 0;
                MediumGamesSuccessfullyCompleted = 0;
                HardGamesSuccessfullyCompleted = 0;
                Level1GamesSuccessfullyCompleted = 0;
                Level2GamesSuccessfullyCompleted = 0;
                Level3GamesSuccessfullyCompleted = 0;
                IsChallengeSetActive = true;
                IsMegaChallengeActive = false;

                // This event is not really needed unless we are using it to tally up results - nothing is technically "on"
                // or instantiated when this event is called but we need it for analytics.
                if (OnChallengeSetBegin != null)
                {
                    OnChallengeSetBegin();
                }

                if(OnShowPrePostUI != null)
                {
                    if(CurrentChallengeSet.ChallengeEvents.Count > 0)
                    {
                        OnShowPrePostUI(true, false, false, CurrentChallengeSet.ChallengeEvents[CurrentGameNumber]);
                    }
                    else
                    {
                        OnShowPrePostUI(true, false, false, ChallengeSet.ChallengeEvent.None);
                    }
                }
            }

            CurrentMicrogame = CurrentChallengeSet.Microgames[CurrentGameNumber];

            // Kick off either Pre/PostMicrogameUI or load our microgame right away
            SceneLoader.Instance.LoadSceneAsync(CurrentChallengeSet.Microgames[CurrentGameNumber].ScenePath);
        }
        else if (CurrentChallengeSet.IsMegaChallenge)
        {
            IsMegaChallengeActive = true;
            CurrentMicrogame = CurrentChallengeSet.MegaGame;
            SceneLoader.Instance.LoadSceneAsync(CurrentChallengeSet.MegaGame.ScenePath);
        }
    }

    /// <summary>
    /// Creates the challenge set.
    /// </summary>
    public void CreateChallengeSet()
    {
        if (GameSave.Instance == null)
        {
            return;
        }

        GameSave.Instance.Data.ChallengeSetSave.NumOfAttemptsCurrentSet = 0;
        // Get the microgames we can use. At the start of a new game, we only have one - the tutorial, which is handled.
        List<Microgame> microgameDefinitions = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames;
        // The length scale grows with unlocked variety and caps at 1. For example 15 unlocked with
        // a max of 30 games gives 15 × 0.6667 / 30 ≈ 0.33.
        float numGamesFactor = microgameDefinitions.Count * 0.6667f / MaxChallengeSetGames;
        if (numGamesFactor > 1)
        {
            numGamesFactor = 1f;
        }

        int maxSetLength = 0;

        // If we already have a challenge set, get the difficulty modification
        if (GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet != null)
        {
            // A longer previous set leaves less headroom. For example a previous length of 12
            // gives floor((30 - 12) × 0.33) = 5.
            maxSetLength = Mathf.FloorToInt((MaxChallengeSetGames - GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet.StartingMicrogameCount) * numGamesFactor);
        }
        else
        {
            maxSetLength = MinChallengeSetGames;
        }

        if (maxSetLength < 3)
        {
            maxSetLength = 3;
        }

        // The draw range is [maxSetLength - 5, maxSetLength + 5] with the lower end at least 5.
        // For example a maxSetLength of 5 gives Random.Range(5, 11), so 5 to 10 games.
        int minSetLength = maxSetLength - 5;
        if (minSetLength < 5)
        {
            minSetLength = 5;
        }

        // Get the number of microgames in the set
        int numMicrogames = minSetLength;
        if (GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet != null)
        {
            // Rerolls until the length differs from the previous set, so consecutive sets never
            // share a length. This needs the range to hold more than one value, which it always
            // does.
            do
            {
                numMicrogames = UnityEngine.Random.Range(minSetLength, maxSetLength + 5 + 1);
            }
            while (numMicrogames == GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet.StartingMicrogameCount);
        }
        else
        {
            numMicrogames = UnityEngine.Random.Range(minSetLength, maxSetLength + 5 + 1);
        }

        if (numMicrogames < MinChallengeSetGames)
        {
            numMicrogames = MinChallengeSetGames;
        }

        // Grab a life range that makes sense for the number of microgames in the set.
        int numLives = Mathf.CeilToInt(numMicrogames / 5f) - 1 + Mathf.FloorToInt((5f - GameSave.Instance.Data.ChallengeSetSave.GetSetWinsInLast5()) / 2f);

        // Keep lives in a min/max range as stored in this class.
        if (numLives < MinChallengeSetLives)
        {
            numLives = MinChallengeSetLives;
        }
        else if (numLives > MaxChallengeSetLives)
        {
            numLives = MaxChallengeSetLives;
        }

        // Speed ups number floor(sqrt(n)) - 1, evenly spaced. With 12 games: 2 events, and 12 / 3
        // is integer division, so 4 games per block, placing speed ups at indices 4 and 8.
        int numSpeedEvents = Mathf.FloorToInt(Mathf.Sqrt(numMicrogames)) - 1;
        int numGamesPerBlock = Mathf.CeilToInt(numMicrogames / (numSpeedEvents + 1));

        List<Microgame> allMicrogamesCopy = microgameDefinitions;
        List<Microgame> difficulty2Pool = microgameDefinitions;
        List<Microgame> difficulty3Pool = microgameDefinitions;

        // Level ups: one per ten games after the first, capped at 2. For example 21 games give 2.
        // The final count is drawn at random from {count - 1, count}, floored at 0.
        int numDifficultyEvents = Mathf.FloorToInt((numMicrogames - 1) / 10);
        if (difficulty2Pool.Count == 0)
        {
            numDifficultyEvents = 0;
        }
        else if (difficulty3Pool.Count == 0 || difficulty2Pool.Count < 2)
        {
            if (numDifficultyEvents == 2)
            {
                numDifficultyEvents = 1;
            }
        }
        if (numDifficultyEvents > 2)
        {
            numDifficultyEvents = 2;
        }

        int randDifficultyAmt = numDifficultyEvents-1;
        if (randDifficultyAmt < 0)
        {
            randDifficultyAmt = 0;
        }
        int chosenDifficultyAmt = UnityEngine.Random.Range(randDifficultyAmt, numDifficultyEvents + 1);

        int numDifficultyControlEvents = 1;
        if (chosenDifficultyAmt == 2 && difficulty3Pool.Count > 0)
        {
            numDifficultyControlEvents = 3;
        }
        else if (chosenDifficultyAmt == 1 && difficulty2Pool.Count > 0)
        {
            numDifficultyControlEvents = 2;
        }

        // These steps split the set into an easy, a medium and a hard block. numMegaEasyCommands
        // is what remains, and it becomes the index of the first level up.
        int numMegaSteeringCommands = Mathf.FloorToInt(numMicrogames/numDifficultyControlEvents);

        int numMegaHardCommands = Mathf.FloorToInt(difficulty3Pool.Count * 3 / 4);

        if (numDifficultyControlEvents < 3)
        {
            numMegaHardCommands = 0;
        }

        int numMegaMediumCommands = Mathf.FloorToInt((difficulty2Pool.Count - numMegaHardCommands)*3/4);
        
        if (numDifficultyControlEvents < 2)
        {
            numMegaMediumCommands = 0;
        }

        // If the hard block would be larger than the medium block, the two are evened out with the
        // extra game going to the medium block. For example 6 (hard) and 3 (medium) become 4 (hard)
        // and 5 (medium) from 4.5.
        if (numMegaHardCommands > numMegaMediumCommands)
        {
            float temp = (numMegaMediumCommands + numMegaHardCommands)/2f;
            numMegaMediumCommands = Mathf.CeilToInt(temp);
            numMegaHardCommands = Mathf.FloorToInt(temp);
        }

        if (numMegaMediumCommands > numMegaSteeringCommands)
        {
            if (numMicrogames%numDifficultyControlEvents == 2)
            {
                numMegaMediumCommands = numMegaSteeringCommands+1;
            }
            else
            {
                numMegaMediumCommands = numMegaSteeringCommands;
            }
        }

        if (numMegaHardCommands > numMegaSteeringCommands)
        {
            numMegaHardCommands = numMegaSteeringCommands;
        }

        int numMegaEasyCommands = numMicrogames - numMegaMediumCommands - numMegaHardCommands;

        // difficultyBlocks holds the indices where LevelUp happens: the first at the easy count,
        // the second after the easy and middle blocks.
        int[] difficultyBlocks = new int[chosenDifficultyAmt];
        int[] speedEvents = new int[numSpeedEvents];

        if (chosenDifficultyAmt>0)
        {
            difficultyBlocks[0] = numMegaEasyCommands;
            if (chosenDifficultyAmt == 2)
            {
                difficultyBlocks[1] = numMegaEasyCommands+numMegaMediumCommands;
            }            
        }

        for (int speedIndex = 0; speedIndex < numSpeedEvents; speedIndex++)
        {
            speedEvents[speedIndex] = numGamesPerBlock * (speedIndex + 1);
        }

        // A speed up that lands on a level-up index is moved by -1, then -1 again, then in ±3
        // jumps. Resetting dblocks to 0 rechecks the moved index against every level up, so a game
        // never carries both events.
        for (int sevent = 0; sevent < numSpeedEvents; sevent++)
        {
            int counter = 0;
            int shiftDirection = -1;
            for (int dblocks = 0; dblocks < chosenDifficultyAmt; dblocks++)
            {
                if (speedEvents[sevent] == difficultyBlocks[dblocks])
                {
                    if (counter >= 2)
                    {
                        shiftDirection = shiftDirection * -1;
                        speedEvents[sevent] = speedEvents[sevent] + shiftDirection * 3;
                        counter = 1;
                    }
                    else
                    {
                        speedEvents[sevent] = speedEvents[sevent] + shiftDirection;
                        counter++;
                    }
                    dblocks = 0;
                }
            }
        }

        // Build the challenge events from above data
        List<ChallengeSet.ChallengeEvent> randomChallengeEvents = new List<ChallengeSet.ChallengeEvent>();
        // This produces exactly one event per game index: LevelUp, else SpeedUp, else None. The
        // early breaks depend on both arrays being sorted ascending.
        for (int ievent = 0; ievent < numMicrogames; ievent++)
        {
            for (int dblocks = 0; dblocks < chosenDifficultyAmt; dblocks++)
            {
                if (difficultyBlocks[dblocks] == ievent)
                {
                    randomChallengeEvents.Add(ChallengeSet.ChallengeEvent.LevelUp);
                    break;
                }
                else if (difficultyBlocks[dblocks] > ievent)
                {
                    break;
                }
            }
            for (int sevent = 0; sevent < numSpeedEvents; sevent++)
            {
                if (speedEvents[sevent] == ievent)
                {
                    randomChallengeEvents.Add(ChallengeSet.ChallengeEvent.SpeedUp);
                    break;
                }
                else if (speedEvents[sevent] > ievent)
                {
                    break;
                }
            }
            if (randomChallengeEvents.Count < ievent + 1)
            {
                randomChallengeEvents.Add(ChallengeSet.ChallengeEvent.None);
            }
        }

        // Randomly add microgame couplets
        List<Microgame> microgamesInSet = new List<Microgame>();
        Microgame lastCopy = null;
        // The block picks prefer microgames not yet in the set. A repeat is allowed only once
        // every candidate is used and it differs from the last one added. Otherwise the counter is
        // decremented and the pick is retried.
        if (chosenDifficultyAmt > 1)
        {
            for (int mhard = 0; mhard < numMegaHardCommands; mhard++)
            {
                int randIndex = UnityEngine.Random.Range(0, difficulty3Pool.Count);
                if (!microgamesInSet.Contains(difficulty3Pool[randIndex]))
                {
                    microgamesInSet.Add(difficulty3Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty3Pool[randIndex];
                }
                else if (microgamesInSet.Count >= difficulty3Pool.Count && lastCopy != difficulty3Pool[randIndex])
                {
                    microgamesInSet.Add(difficulty3Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty3Pool[randIndex];
                }
                else
                {
                    mhard--;
                }
            }
        }
        if (chosenDifficultyAmt > 0)
        {
            for (int mmed = 0; mmed < numMegaMediumCommands; mmed++)
            {
                int randIndex = UnityEngine.Random.Range(0, difficulty2Pool.Count);
                if (!microgamesInSet.Contains(difficulty2Pool[randIndex]))
                {
                    microgamesInSet.Add(difficulty2Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty2Pool[randIndex];
                }
                else if (microgamesInSet.Count >= difficulty2Pool.Count && lastCopy != difficulty2Pool[randIndex])
                {
                    microgamesInSet.Add(difficulty2Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty2Pool[randIndex];
                }
                else
                {
                    mmed--;
                }
            }
        }

        // The first unlocked microgame never played yet is added once, so new games show up in the
        // next set.
        for (int gl=0, len = microgameDefinitions.Count; gl<len; gl++)
        {
            Microgame tempGame = microgameDefinitions[gl];
            if(tempGame.NumberOfTimesPlayed == 0)
            {
                microgamesInSet.Add(tempGame);
                microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet++;
                lastCopy = tempGame;
                break;
            }
        }

        // Randomly add microgames until we're at full set length
        while (microgamesInSet.Count < numMicrogames && allMicrogamesCopy.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, allMicrogamesCopy.Count);
            if (!microgamesInSet.Contains(allMicrogamesCopy[randIndex]))
            {
                microgamesInSet.Add(allMicrogamesCopy[randIndex]);
                microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                lastCopy = allMicrogamesCopy[randIndex];
            }
            else if (microgamesInSet.Count >= allMicrogamesCopy.Count && lastCopy != allMicrogamesCopy[randIndex])
            {
                microgamesInSet.Add(allMicrogamesCopy[randIndex]);
                microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                lastCopy = allMicrogamesCopy[randIndex];
            }
        }

        // Games are added in priority order, so reversing puts the later blocks, and the new
        // unplayed game, at the start of the list.
        microgamesInSet.Reverse();

        CurrentChallengeSet = new ChallengeSet(numLives, microgamesInSet, randomChallengeEvents, new List<Microgame.Category> { Microgame.Category.Controls });
        // The saved slot gets a new ChallengeSet built from CurrentChallengeSet rather than the
        // same reference.
        GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet = new ChallengeSet(CurrentChallengeSet);
        GameSave.Instance.Save();
    }

    /// <summary>
    /// After a loss this keeps the saved length, events and categories and only re-rolls which
    /// microgames fill them, so the set's structure and difficulty do not change between retries.
    /// It does nothing before any set has been completed, which keeps the tutorial set intact.
    /// </summary>
    public void RefreshChallengeSetGames()
    {
        if (GameSave.Instance == null)
        {
            return;
        }

        if(GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsComplete == 0)
        {
            return;
        }
        // Get the microgames we can use. At the start of a new game, we only have one - the tutorial, which is handled.
        List<Microgame> microgameDefinitions = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames;

        int numMicrogames = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet.StartingMicrogameCount;
        List<Microgame.Category> challengeSetCategories = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet.Categories;
        List<ChallengeSet.ChallengeEvent> challengeEvents = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet.ChallengeEvents;

        // Get the number of lives which increases by one when the Microgame count is larger than the ELife #
        int numLives = Mathf.CeilToInt(numMicrogames / 5f) - 1 + Mathf.FloorToInt((5f - GameSave.Instance.Data.ChallengeSetSave.GetSetWinsInLast5()) / 2f);
        // Make sure lives are in min/max ranges as described in this class.

        if (numLives < MinChallengeSetLives)
        {
            numLives = MinChallengeSetLives;
        }
        else if (numLives > MaxChallengeSetLives)
        {
            numLives = MaxChallengeSetLives;
        }

        List<Microgame> allMicrogamesCopy = microgameDefinitions;
        List<Microgame> difficulty2Pool = microgameDefinitions;
        List<Microgame> difficulty3Pool = microgameDefinitions;

        // Parse the number of steering difficulty events. This will have been determined when the set was created.
        int numLevelEvents = 0;
        int numSteeringEvents2 = 0;
        int numSteeringEvents3 = 0;
        // Counts games from the first level up onward as the middle block and from the second
        // level up onward as the last block, using the saved events in place of the original block
        // sizes.
        for (int p = 0, len = challengeEvents.Count; p < len; p++)
        {
            if (challengeEvents[p] == ChallengeSet.ChallengeEvent.LevelUp)
            {
                numLevelEvents++;
            }
            if (numLevelEvents >= 2)
            {
                numSteeringEvents3++;
            }
            else if (numLevelEvents >= 1)
            {
                numSteeringEvents2++;
            }
        }

        List<Microgame> microgamesInSet = new List<Microgame>();
        Microgame lastCopy = null;
        if (numLevelEvents > 1)
        {
            for (int mhard = 0; mhard < numSteeringEvents3; mhard++)
            {
                int randIndex = UnityEngine.Random.Range(0, difficulty3Pool.Count);
                if (!microgamesInSet.Contains(difficulty3Pool[randIndex]))
                {
                    microgamesInSet.Add(difficulty3Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty3Pool[randIndex];
                }
                else if (microgamesInSet.Count >= difficulty3Pool.Count && lastCopy != difficulty3Pool[randIndex])
                {
                    microgamesInSet.Add(difficulty3Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty3Pool[randIndex];
                }
                else
                {
                    mhard--;
                }
            }
        }
        if (numLevelEvents > 0)
        {
            for (int mmed = 0; mmed < numSteeringEvents2; mmed++)
            {
                int randIndex = UnityEngine.Random.Range(0, difficulty2Pool.Count);
                if (!microgamesInSet.Contains(difficulty2Pool[randIndex]))
                {
                    microgamesInSet.Add(difficulty2Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty2Pool[randIndex];
                }
                else if (microgamesInSet.Count >= difficulty2Pool.Count && lastCopy != difficulty2Pool[randIndex])
                {
                    microgamesInSet.Add(difficulty2Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty2Pool[randIndex];
                }
                else
                {
                    mmed--;
                }
            }
        }

        // Randomly add microgames until we're at full set length
        while (microgamesInSet.Count < numMicrogames && allMicrogamesCopy.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, allMicrogamesCopy.Count);
            if (!microgamesInSet.Contains(allMicrogamesCopy[randIndex]))
            {
                microgamesInSet.Add(allMicrogamesCopy[randIndex]);
                microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                lastCopy = allMicrogamesCopy[randIndex];
            }
            else if (microgamesInSet.Count >= allMicrogamesCopy.Count && lastCopy != allMicrogamesCopy[randIndex])
            {
                microgamesInSet.Add(allMicrogamesCopy[randIndex]);
                microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                lastCopy = allMicrogamesCopy[randIndex];
            }
        }

        microgamesInSet.Reverse();

        CurrentChallengeSet = new ChallengeSet(numLives, microgamesInSet, challengeEvents, challengeSetCategories);
        GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet = CurrentChallengeSet;
        GameSave.Instance.Save();
    }

    /// <summary>
    /// Builds a mega set: regular microgames followed by one mega game. Its length follows the
    /// previous mega length and recent mega wins, then it is saved.
    /// </summary>
    public void CreateMegaChallengeSet()
    {
        if (GameSave.Instance == null)
        {
            return;
        }

        GameSave.Instance.Data.MegaChallengeSetSave.NumOfAttemptsCurrentSet = 0;
        // Get the microgames we can use. At the start of a new game, we only have one - the tutorial, which is handled.
        List<Microgame> microgameDefinitions = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames;
        List<Microgame> megaMicrogameDefinitions = GameSave.Instance.Data.MicrogameSave.UnlockedMegaGames;

        int numMicrogames = 0;
        // If we already have a mega challenge set, get the difficulty modification
        if (GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet != null)
        {
            // Each recent win lengthens the next mega set and fewer wins shorten it. For example a
            // previous length of 16 with 2 wins gives 16 - 5 + 6 = 17.
            numMicrogames = GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet.StartingMicrogameCount-5+3*GameSave.Instance.Data.MegaChallengeSetSave.GetSetWinsInLast5();
        }

        // The length is clamped to MinMegaChallengeSetGames - 1 through MaxChallengeSetGames - 1,
        // so with the mega game included it plays 15 to 30 games. At the lower bound it is nudged
        // up by one if that matches the previous length.
        if (numMicrogames < MinMegaChallengeSetGames-1)
        {
            numMicrogames = MinMegaChallengeSetGames-1;
            // make sure our generated microgame count isn't the same as our last mega set
            if (GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet != null && GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet.StartingMicrogameCount == numMicrogames)
            {
                numMicrogames = numMicrogames + 1;
            }
        }
        else if (numMicrogames > (MaxChallengeSetGames - 1))
        {
            numMicrogames = MaxChallengeSetGames - 1;
        }

        // Get the number of lives which increases by one when the Microgame count is larger than the ELife #
        int numLives = Mathf.CeilToInt(numMicrogames / 5f) - 1 + Mathf.FloorToInt((5f - GameSave.Instance.Data.MegaChallengeSetSave.GetSetWinsInLast5()) / 2f);
        // Make sure lives are in min/max ranges as described in this class.
        if (numLives < MinChallengeSetLives)
        {
            numLives = MinChallengeSetLives;
        }
        else if (numLives > MaxChallengeSetLives)
        {
            numLives = MaxChallengeSetLives;
        }

        Microgame megaMicrogame = null;
        {
            // Determine which mega microgame we can use
            // Get the smallest amount a mega game has been played. Only one mega microgame should get played per session.
            int count = -1;
            // The mega game is drawn from those included least often, so each mega game comes up
            // before any repeats. This requires at least one unlocked mega game, since an empty
            // list fails the index below.
            for (int i = 0, len = megaMicrogameDefinitions.Count; i < len; i++)
            {
                if (count < 0 || megaMicrogameDefinitions[i].NumberOfTimesIncludedInSet < count)
                {
                    count = megaMicrogameDefinitions[i].NumberOfTimesIncludedInSet;
                }
            }
            // List of mega microgames that are at the minimum played count.
            List<Microgame> megaMicrogamesEqualToMin = new List<Microgame>();
            for (int m = 0, len = megaMicrogameDefinitions.Count; m < len; m++)
            {
                if (megaMicrogameDefinitions[m].NumberOfTimesIncludedInSet == count)
                {
                    megaMicrogamesEqualToMin.Add(megaMicrogameDefinitions[m]);
                }
            }
            // Pick a microgame from the list of minimum played microgames.
            megaMicrogame = megaMicrogamesEqualToMin[UnityEngine.Random.Range(0, megaMicrogamesEqualToMin.Count)];
            // Assign mega to the microgames list
            megaMicrogame.NumberOfTimesIncludedInSet++;
        }
        
        Microgame tutorialGame = null;
        for (int i = 0, len = microgameDefinitions.Count; i < len; i++)
        {
            Microgame game = microgameDefinitions[i];
            if(game.NumberOfTimesPlayed == 0)
            {
                tutorialGame = game;
                break;
            }
        }

        int numSpeedEvents = Mathf.FloorToInt(Mathf.Sqrt(numMicrogames)) - 1;
        int numGamesPerBlock = Mathf.CeilToInt(numMicrogames / (numSpeedEvents + 1));

        List<Microgame> allMicrogamesCopy = microgameDefinitions;
        List<Microgame> difficulty2Pool = microgameDefinitions;
        List<Microgame> difficulty3Pool = microgameDefinitions;

        int numDifficultyEvents = Mathf.FloorToInt((numMicrogames - 1) / 10);
        if (difficulty2Pool.Count == 0)
        {
            numDifficultyEvents = 0;
        }
        else if (difficulty3Pool.Count == 0 || difficulty2Pool.Count < 2)
        {
            if (numDifficultyEvents == 2)
            {
                numDifficultyEvents = 1;
            }
        }
        if (numDifficultyEvents > 2)
        {
            numDifficultyEvents = 2;
        }

        int randDifficultyAmt = numDifficultyEvents - 1;
        if (randDifficultyAmt < 0)
        {
            randDifficultyAmt = 0;
        }
        int chosenDifficultyAmt = UnityEngine.Random.Range(randDifficultyAmt, numDifficultyEvents + 1);

        int numDifficultyControlEvents = 1;
        if (chosenDifficultyAmt == 2 && difficulty3Pool.Count > 0)
        {
            numDifficultyControlEvents = 3;
        }
        else if (chosenDifficultyAmt == 1 && difficulty2Pool.Count > 0)
        {
            numDifficultyControlEvents = 2;
        }

        int numMegaSteeringCommands = Mathf.FloorToInt(numMicrogames / numDifficultyControlEvents);

        int numMegaHardCommands = Mathf.FloorToInt(difficulty3Pool.Count * 3 / 4);

        if (numDifficultyControlEvents < 3)
        {
            numMegaHardCommands = 0;
        }

        int numMegaMediumCommands = Mathf.FloorToInt((difficulty2Pool.Count - numMegaHardCommands) * 3 / 4);

        if (numDifficultyControlEvents < 2)
        {
            numMegaMediumCommands = 0;
        }

        if (numMegaHardCommands > numMegaMediumCommands)
        {
            float temp = (numMegaMediumCommands + numMegaHardCommands) / 2f;
            numMegaMediumCommands = Mathf.CeilToInt(temp);
            numMegaHardCommands = Mathf.FloorToInt(temp);
        }

        if (numMegaMediumCommands > numMegaSteeringCommands)
        {
            if (numMicrogames % numDifficultyControlEvents == 2)
            {
                numMegaMediumCommands = numMegaSteeringCommands + 1;
            }
            else
            {
                numMegaMediumCommands = numMegaSteeringCommands;
            }
        }

        if (numMegaHardCommands > numMegaSteeringCommands)
        {
            numMegaHardCommands = numMegaSteeringCommands;
        }

        int numMegaEasyCommands = numMicrogames - numMegaMediumCommands - numMegaHardCommands;

        int[] difficultyBlocks = new int[chosenDifficultyAmt];
        int[] speedEvents = new int[numSpeedEvents];

        if (chosenDifficultyAmt > 0)
        {
            difficultyBlocks[0] = numMegaEasyCommands;
            if (chosenDifficultyAmt == 2)
            {
                difficultyBlocks[1] = numMegaEasyCommands + numMegaMediumCommands;
            }
        }

        for (int speedIndex = 0; speedIndex < numSpeedEvents; speedIndex++)
        {
            speedEvents[speedIndex] = numGamesPerBlock * (speedIndex + 1);
        }

        for (int sevent = 0; sevent < numSpeedEvents; sevent++)
        {
            int counter = 0;
            int shiftDirection = -1;
            for (int dblocks = 0; dblocks < chosenDifficultyAmt; dblocks++)
            {
                if (speedEvents[sevent] == difficultyBlocks[dblocks])
                {
                    if (counter >= 2)
                    {
                        shiftDirection = shiftDirection * -1;
                        speedEvents[sevent] = speedEvents[sevent] + shiftDirection * 3;
                        counter = 1;
                    }
                    else
                    {
                        speedEvents[sevent] = speedEvents[sevent] + shiftDirection;
                        counter++;
                    }
                    dblocks = 0;
                }
            }
        }

        // Build the challenge events from above data
        List<ChallengeSet.ChallengeEvent> randomChallengeEvents = new List<ChallengeSet.ChallengeEvent>();
        for (int ievent = 0; ievent < numMicrogames; ievent++)
        {
            for (int dblocks = 0; dblocks < chosenDifficultyAmt; dblocks++)
            {
                if (difficultyBlocks[dblocks] == ievent)
                {
                    randomChallengeEvents.Add(ChallengeSet.ChallengeEvent.LevelUp);
                    break;
                }
                else if (difficultyBlocks[dblocks] > ievent)
                {
                    break;
                }
            }
            for (int sevent = 0; sevent < numSpeedEvents; sevent++)
            {
                if (speedEvents[sevent] == ievent)
                {
                    randomChallengeEvents.Add(ChallengeSet.ChallengeEvent.SpeedUp);
                    break;
                }
                else if (speedEvents[sevent] > ievent)
                {
                    break;
                }
            }
            if (randomChallengeEvents.Count < ievent + 1)
            {
                randomChallengeEvents.Add(ChallengeSet.ChallengeEvent.None);
            }
        }

        // Randomly add microgame couplets
        List<Microgame> microgamesInSet = new List<Microgame>();
        Microgame lastCopy = null;
        if (chosenDifficultyAmt > 1)
        {
            for (int mhard = 0; mhard < numMegaHardCommands; mhard++)
            {
                int randIndex = UnityEngine.Random.Range(0, difficulty3Pool.Count);
                if (!microgamesInSet.Contains(difficulty3Pool[randIndex]))
                {
                    microgamesInSet.Add(difficulty3Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty3Pool[randIndex];
                }
                else if (microgamesInSet.Count >= difficulty3Pool.Count && lastCopy != difficulty3Pool[randIndex])
                {
                    microgamesInSet.Add(difficulty3Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty3Pool[randIndex];
                }
                else
                {
                    mhard--;
                }
            }
        }
        if (chosenDifficultyAmt > 0)
        {
            for (int mmed = 0; mmed < numMegaMediumCommands; mmed++)
            {
                int randIndex = UnityEngine.Random.Range(0, difficulty2Pool.Count);
                if (!microgamesInSet.Contains(difficulty2Pool[randIndex]))
                {
                    microgamesInSet.Add(difficulty2Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty2Pool[randIndex];
                }
                else if (microgamesInSet.Count >= difficulty2Pool.Count && lastCopy != difficulty2Pool[randIndex])
                {
                    microgamesInSet.Add(difficulty2Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty2Pool[randIndex];
                }
                else
                {
                    mmed--;
                }
            }
        }
        // Unlike the normal set, the unplayed microgame is added only if the difficulty blocks did
        // not already pick it.
        if (tutorialGame != null && !microgamesInSet.Contains(tutorialGame))
        {
            microgamesInSet.Add(tutorialGame);
            microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet++;
            lastCopy = tutorialGame;
        }

        // Randomly add microgames until we're at full set length
        while (microgamesInSet.Count < numMicrogames && allMicrogamesCopy.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, allMicrogamesCopy.Count);
            if (!microgamesInSet.Contains(allMicrogamesCopy[randIndex]))
            {
                microgamesInSet.Add(allMicrogamesCopy[randIndex]);
                microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                lastCopy = allMicrogamesCopy[randIndex];
            }
            else if (microgamesInSet.Count >= allMicrogamesCopy.Count && lastCopy != allMicrogamesCopy[randIndex])
            {
                microgamesInSet.Add(allMicrogamesCopy[randIndex]);
                microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                lastCopy = allMicrogamesCopy[randIndex];
            }
        }

        microgamesInSet.Reverse();

        CurrentChallengeSet = new ChallengeSet(numLives, microgamesInSet, randomChallengeEvents, new List<Microgame.Category> { Microgame.Category.Controls }, megaMicrogame);
        GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet = CurrentChallengeSet;
        GameSave.Instance.Save();
    }

    /// <summary>
    /// Mega counterpart of RefreshChallengeSetGames: it keeps the saved length, events, categories
    /// and mega game, and re-rolls only the regular microgames. It needs a saved mega set to exist.
    /// </summary>
    public void RefreshMegaChallengeSetGames()
    {
        if (GameSave.Instance == null)
        {
            return;
        }
        // Get the microgames we can use. At the start of a new game, we only have one - the tutorial, which is handled.
        List<Microgame> microgameDefinitions = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames;

        int numMicrogames = GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet.StartingMicrogameCount;
        List<Microgame.Category> challengeSetCategories = GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet.Categories;
        List<ChallengeSet.ChallengeEvent> challengeEvents = GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet.ChallengeEvents;

        // Get the number of lives which increases by one when the Microgame count is larger than the ELife #
        int numLives = Mathf.CeilToInt(numMicrogames / 5f) - 1 + Mathf.FloorToInt((5f - GameSave.Instance.Data.MegaChallengeSetSave.GetSetWinsInLast5()) / 2f);
        // Make sure lives are in min/max ranges as described in this class.

        if (numLives < MinChallengeSetLives)
        {
            numLives = MinChallengeSetLives;
        }
        else if (numLives > MaxChallengeSetLives)
        {
            numLives = MaxChallengeSetLives;
        }

        List<Microgame> allMicrogamesCopy = microgameDefinitions;
        List<Microgame> difficulty2Pool = microgameDefinitions;
        List<Microgame> difficulty3Pool = microgameDefinitions;

        // Parse the number of steering difficulty events. This will have been determined when the set was created.
        int numLevelEvents = 0;
        int numSteeringEvents2 = 0;
        int numSteeringEvents3 = 0;
        for (int p = 0, len = challengeEvents.Count; p < len; p++)
        {
            if (challengeEvents[p] == ChallengeSet.ChallengeEvent.LevelUp)
            {
                numLevelEvents++;
            }
            if (numLevelEvents >= 2)
            {
                numSteeringEvents3++;
            }
            else if (numLevelEvents >= 1)
            {
                numSteeringEvents2++;
            }
        }

        List<Microgame> microgamesInSet = new List<Microgame>();
        Microgame lastCopy = null;
        if (numLevelEvents > 1)
        {
            for (int mhard = 0; mhard < numSteeringEvents3; mhard++)
            {
                int randIndex = UnityEngine.Random.Range(0, difficulty3Pool.Count);
                if (!microgamesInSet.Contains(difficulty3Pool[randIndex]))
                {
                    microgamesInSet.Add(difficulty3Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty3Pool[randIndex];
                }
                else if (microgamesInSet.Count >= difficulty3Pool.Count && lastCopy != difficulty3Pool[randIndex])
                {
                    microgamesInSet.Add(difficulty3Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty3Pool[randIndex];
                }
                else
                {
                    mhard--;
                }
            }
        }
        if (numLevelEvents > 0)
        {
            for (int mmed = 0; mmed < numSteeringEvents2; mmed++)
            {
                int randIndex = UnityEngine.Random.Range(0, difficulty2Pool.Count);
                if (!microgamesInSet.Contains(difficulty2Pool[randIndex]))
                {
                    microgamesInSet.Add(difficulty2Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty2Pool[randIndex];
                }
                else if (microgamesInSet.Count >= difficulty2Pool.Count && lastCopy != difficulty2Pool[randIndex])
                {
                    microgamesInSet.Add(difficulty2Pool[randIndex]);
                    microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                    lastCopy = difficulty2Pool[randIndex];
                }
                else
                {
                    mmed--;
                }
            }
        }

        // Randomly add microgames until we're at full set length
        while (microgamesInSet.Count < numMicrogames && allMicrogamesCopy.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, allMicrogamesCopy.Count);
            if (!microgamesInSet.Contains(allMicrogamesCopy[randIndex]))
            {
                microgamesInSet.Add(allMicrogamesCopy[randIndex]);
                microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                lastCopy = allMicrogamesCopy[randIndex];
            }
            else if (microgamesInSet.Count >= allMicrogamesCopy.Count && lastCopy != allMicrogamesCopy[randIndex])
            {
                microgamesInSet.Add(allMicrogamesCopy[randIndex]);
                microgamesInSet[microgamesInSet.Count - 1].NumberOfTimesIncludedInSet += 1;
                lastCopy = allMicrogamesCopy[randIndex];
            }
        }

        microgamesInSet.Reverse();

        Microgame megaGame = GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet.MegaGame;
        CurrentChallengeSet = new ChallengeSet(numLives, microgamesInSet, challengeEvents, challengeSetCategories, megaGame);
        GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet = CurrentChallengeSet;
        GameSave.Instance.Save();
    }

    /// <summary>
    /// These flags are read when a set starts and cleared at the end of CloseChallengeSet, so they
    /// must be set before each Play call.
    /// </summary>
    public void SetPowerUpsActive(bool coinDoubler, bool gameTrimmer, bool extraLife, bool speedDown)
    {
        isPowerCoinDoublerActive = coinDoubler;
        isPowerGameTrimmerActive = gameTrimmer;
        isPowerExtraLifeActive = extraLife;
        isPowerSpeedDownActive = speedDown;
    }

    /// <summary>
    /// Refreshes the challenge sets.
    /// </summary>
    public void RefreshChallengeSets()
    {
        if (GameSave.Instance != null)
        {
            // Spends one refresher. The analytics count adds it back to report what the player
            // held before spending.
            GameSave.Instance.Data.PlayerSave.ChallengeRefreshers--;
            GameSave.Instance.Data.PlayerSave.ChallengeRefreshersUsed++;
            GameSave.Instance.Save();

            if (AmplitudeWrapper.Instance != null)
            {
                Dictionary<string, object> eventProperties = new Dictionary<string, object>();
                eventProperties.Add("Type", "Challenge Refresher");
                eventProperties.Add("Quantity on Hand", (GameSave.Instance.Data.PlayerSave.ChallengeRefreshers + 1));
                AmplitudeWrapper.Instance.LogEvent("Refresh Spent", eventProperties);
            }
        }

        // Both sets are replaced and their attempt counters reset.
        CreateChallengeSet();
        CreateMegaChallengeSet();
        if (OnChallengeSetsRefreshed != null)
        {
            OnChallengeSetsRefreshed();
        }
    }

    /// <summary>
    /// Hards the stop.
    /// </summary>
    public void HardStop()
    {
        // Debug-only abort: clears the state and reports a failed microgame but a successful set,
        // skipping rewards and saving. A microgame start still waiting for the screen to hide is stopped too.
        if (IsDebugMode)
        {
            StopAllCoroutines();
            IsChallengeSetActive = false;
            CurrentMicrogame = null;
            CurrentMicrogamePlayer = null;
            CurrentChallengeSet = null;

            if (OnEndMicrogame != null)
            {
                OnEndMicrogame(false);
            }

            if (OnChallengeSetComplete != null)
            {
                OnChallengeSetComplete(true);
            }

            SceneLoader.Instance.LoadScene("EmptyScene");
        }
        else
        {
            Debug.Log("Challenge Manager > Hard Stop can only be used in Debug Mode");
        }
    }

    /// <summary>
    /// Creates the challenge set.
    /// </summary>
    /// <param name="numOfMicrogames">Number of microgames.</param>
    /// <param name="allowDuplicates">If set to <c>true</c> allow duplicates.</param>
    public void CreateChallengeSet(int numOfMicrogames, bool allowDuplicates = false)
    {
        List<Microgame> randomMicrogames = new List<Microgame>();
        List<Microgame> fromMicrogames = new List<Microgame>();
        // The pool holds copies of the list entries, so difficulty changes in this debug set do
        // not touch the shared definitions.
        for (int m=0, len=MicrogameList.Count; m < len; m++)
        {
            fromMicrogames.Add( new Microgame(MicrogameList.Microgames[m]));
        }

        while (randomMicrogames.Count < numOfMicrogames)
        {
            int randIndex = UnityEngine.Random.Range(0, MicrogameList.Count);
            if ((!allowDuplicates && !randomMicrogames.Contains(fromMicrogames[randIndex])) || allowDuplicates)
            {
                randomMicrogames.Add(fromMicrogames[randIndex]);
            }

            // Without duplicates, asking for more games than exist stops after the first draw,
            // leaving at most one game.
            if (!allowDuplicates && numOfMicrogames > MicrogameList.Count)
            {
                break;
            }
        }

        CurrentChallengeSet = new ChallengeSet(4, randomMicrogames);
    }

    /// <summary>
    /// Creates the challenge set.
    /// </summary>
    /// <param name="scenePaths">Scene paths.</param>
    /// <param name="lives">Lives.</param>
    public void CreateChallengeSet(string[] scenePaths, int lives)
    {
        List<Microgame> randomMicrogames = new List<Microgame>();

        // Scene paths with no matching definition are skipped silently, so the set can be shorter
        // than the input.
        for (int i = 0, countLength = scenePaths.Length; i < countLength; i++)
        {
            for (int a = 0, aLength = MicrogameList.Count; a < aLength; a++)
            {
                if (MicrogameList.Microgames[a].ScenePath == scenePaths[i])
                {
                    Microgame randomMicrogame = new Microgame(MicrogameList.Microgames[a]);
                    randomMicrogames.Add(randomMicrogame);
                    break;
                }
            }
        }

        CurrentChallengeSet = new ChallengeSet(lives, randomMicrogames);
    }

    /// <summary>
    /// Creates the challenge set.
    /// </summary>
    /// <param name="scenePath">Scene path.</param>
    /// <param name="difficulty">Difficulty.</param>
    public void CreateChallengeSet(string scenePath, Microgame.Difficulty difficulty)
    {
        List<Microgame> randomMicrogames = new List<Microgame>();

        for (int i = 0, len = MicrogameList.Count; i < len; i++)
        {
            if (MicrogameList.Microgames[i].ScenePath == scenePath)
            {
                Microgame randomMicrogame = new Microgame(MicrogameList.Microgames[i]);
                randomMicrogame.GameDifficulty = difficulty;
                randomMicrogames.Add(randomMicrogame);
                break;
            }
        }

        CurrentChallengeSet = new ChallengeSet(4, randomMicrogames);
    }

    public void CreateWebGLChallengeSet()
    {
        // Randomly add these - make it less predicatble as the game goes...
        Stack<ChallengeSet.ChallengeEvent> challengeEvents = new Stack<ChallengeSet.ChallengeEvent>();

        challengeEvents.Push(ChallengeSet.ChallengeEvent.None);
        challengeEvents.Push(ChallengeSet.ChallengeEvent.None);
        challengeEvents.Push(ChallengeSet.ChallengeEvent.None);
        challengeEvents.Push(ChallengeSet.ChallengeEvent.SpeedUp);

        challengeEvents.Push(ChallengeSet.ChallengeEvent.None);
        challengeEvents.Push(ChallengeSet.ChallengeEvent.None);
        challengeEvents.Push(ChallengeSet.ChallengeEvent.LevelUp);

        challengeEvents.Push(ChallengeSet.ChallengeEvent.None);
        challengeEvents.Push(ChallengeSet.ChallengeEvent.None);

        List<Microgame> roundOneMicrogames = new List<Microgame>();

        string[] sceneNames = new string[] {

            "0004_Park", "0005_BackUpv1", "0006_BackUpv2", "0012_FindCarv2", "0026_ChangeLanes", "0035_Swat",
            "0047_ChangeTire", "0054_Secure", "0076_Drive_Portrait"                                
        };

        for (int i = 0, len = sceneNames.Length; i < len; i++)
        {
            Microgame randomMicrogame = new Microgame(sceneNames[i], Microgame.Category.Controls);
            roundOneMicrogames.Add(randomMicrogame);
        }

        // Swap shuffle over indices 1 and up. Each slot swaps with a random later-or-any position,
        // so the ordering is random.
        for(int m=0, len = roundOneMicrogames.Count; m<len; m++)
        {
            Microgame tempMicrogame = new Microgame(roundOneMicrogames[m]);
            int randIndex = UnityEngine.Random.Range(1, len);
            if (randIndex != m)
            {
                roundOneMicrogames[m] = roundOneMicrogames[randIndex];
                roundOneMicrogames[randIndex] = tempMicrogame;
            }
        }

        // After the shuffle the first three games are Medium and the rest Easy.
        for (int m= 0; m< roundOneMicrogames.Count; m++)
        {
            if (m < 3)
            {
                roundOneMicrogames[m].GameDifficulty = Microgame.Difficulty.Medium;
            }
            else
            {
                roundOneMicrogames[m].GameDifficulty = Microgame.Difficulty.Easy;
            }
        }

        Microgame megaGame = new Microgame("M001_FreewayPark", Microgame.Category.Steering);
        megaGame.Instruction = "Park!";

        CurrentChallengeSet = new ChallengeSet(4, roundOneMicrogames, challengeEvents, megaGame);

    }

    //***END CHALLENGE MANAGER FUNCTIONS

    //***MONOBEHAVIOUR HANDLERS***//

    void HandleOnSceneLoaded()
    {
        // Scene loads that happen outside an active set, such as the menu or EmptyScene, start no
        // microgame.
        if (IsChallengeSetActive)
        {
            StartCoroutine(DoTriggerMicrogameStart());
        }
    }

    IEnumerator DoTriggerMicrogameStart()
    {
        // Wait some initial value for the most basic form of Microgames - right after the Microgame scene has been loaded
        // and the Pre/PostUI has faded away. Get a reference to the MicrogamePlayer, which when it is destroyed, it should
        // signify that the Microgame is over.
        yield return Yielders.Get(0.2f);
        CurrentMicrogamePlayer = FindObjectOfType<MicrogamePlayer>();
        if (CurrentMicrogamePlayer)
        {
            CurrentMicrogamePlayer.OnMicrogameFinished += HandleOnMicrogameFinished;
        }
        else
        {
            Debug.LogError("Challenge Manager > This scene does not contain microgame conditions, so we cannot know when it will finish.");
        }

        // The microgame starts only after the pre/post UI reports hidden. The count of times
        // played goes up only when it actually starts.
        yield return new WaitUntil(() => IsPrePostUIHidden);

        BackgroundTransitioner.Instance.TurnOffAllImmediate();

        if (OnStartMicrogame != null)
        {
            OnStartMicrogame();
        }
        // Increment this for the microgame.
        CurrentMicrogame.NumberOfTimesPlayed++;
    }

    /// <summary>
    /// Event handler when current microgame has ended and shows the PostUI
    /// </summary>
    /// <param name="wasSuccessful">If set to <c>true</c> was successful.</param>
    void HandleOnMicrogameFinished(bool wasSuccessful)
    {
        // Unsubscribing before clearing the player stops a player that raises the event again from
        // advancing the set twice.
        CurrentMicrogamePlayer.OnMicrogameFinished -= HandleOnMicrogameFinished;
        CurrentMicrogamePlayer = null;

        if (OnEndMicrogame != null)
        {
            OnEndMicrogame(wasSuccessful);
        }
        
        // The mega game does not advance the index, so a mega set finishes at Microgames.Count.
        if(!IsMegaChallengeActive)
        {
            CurrentGameNumber++;
        }

        // Endless keeps track of attempts since last comeback challenge.
        if(CurrentChallengeType != ChallengeType.Endless)
        {
            GameSave.Instance.Data.EndlessChallengeSave.NumberOfGamesPlayedSinceLastChallenge++;
        }

        if (wasSuccessful)
        {
            MicrogamesSuccessfullyCompleted++;

            if(CurrentMicrogame.GameDifficulty == Microgame.Difficulty.Medium)
            {
                MediumGamesSuccessfullyCompleted++;
            }
            else if (CurrentMicrogame.GameDifficulty == Microgame.Difficulty.Hard)
            {
                HardGamesSuccessfullyCompleted++;
            }
            else
            {
                EasyGamesSuccessfullyCompleted++;
            }

            if(CurrentMicrogame.NumberOfTimesUnlocked >= CurrentMicrogame.Level3Threshold)
            {
                Level3GamesSuccessfullyCompleted++;
            }
            else if (CurrentMicrogame.NumberOfTimesUnlocked >= CurrentMicrogame.Level2Threshold)
            {
                Level2GamesSuccessfullyCompleted++;
            }
            else
            {
                Level1GamesSuccessfullyCompleted++;
            }
        }
        else
        {
            RemainingLives--;
        }

        if(!IsDebugMode)
        {
            int rewardCategory = 0;
            if(wasSuccessful)
            {
                if(CurrentMicrogame.NumberOfTimesUnlocked >= CurrentMicrogame.Level3Threshold)
                {
                    rewardCategory = 3;
                }
                else if(CurrentMicrogame.NumberOfTimesUnlocked >= CurrentMicrogame.Level2Threshold)
                {
                    rewardCategory = 2;
                }
                else
                {
                    rewardCategory = 1;
                }
            }
            // Losing the last life ends any mode, ahead of the pass checks. The return skips
            // queuing a next microgame.
            if (RemainingLives <= 0)
            {
                Debug.Log("Challenge Manager > Challenge Set Failed");

                if(OnShowPrePostUI != null)
                {
                    OnShowPrePostUI(false, true, false,  ChallengeSet.ChallengeEvent.None, rewardCategory);
                }

                StartCoroutine(CloseChallengeSet(false));
                return;
            }

            if (CurrentChallengeType != ChallengeType.Endless)
            {
                // A normal set passes when its index runs past the list. A mega set passes only
                // when the mega game is won, and a failed mega game leaves a life to retry it.
                if (CurrentGameNumber >= CurrentChallengeSet.Microgames.Count && !CurrentChallengeSet.IsMegaChallenge)
                {
                    Debug.Log("Challenge Manager > Challenge Set Passed");

                    if(OnShowPrePostUI != null)
                    {
                        OnShowPrePostUI(false, true, wasSuccessful,  ChallengeSet.ChallengeEvent.None, rewardCategory);
                    }

                    StartCoroutine(CloseChallengeSet(true));
                    return;
                }
                else if (CurrentGameNumber >= CurrentChallengeSet.Microgames.Count && IsMegaChallengeActive && wasSuccessful)
                {
                    Debug.Log("Challenge Manager > Mega Challenge Set Passed");

                    if(OnShowPrePostUI != null)
                    {
                        OnShowPrePostUI(false, true, wasSuccessful, ChallengeSet.ChallengeEvent.None, rewardCategory);
                    }

                    StartCoroutine(CloseChallengeSet(true));
                    return;
                }
            }

            if(OnShowPrePostUI != null)
            {
                if(CurrentChallengeType != ChallengeType.Endless)
                {
                    if(CurrentGameNumber >= CurrentChallengeSet.Microgames.Count && CurrentChallengeSet.IsMegaChallenge)
                    {
                        OnShowPrePostUI(false, false, wasSuccessful, ChallengeSet.ChallengeEvent.MegaGame,  rewardCategory);
                    }
                    else if(CurrentGameNumber < CurrentChallengeSet.Microgames.Count)
                    {
                        OnShowPrePostUI(false, false, wasSuccessful, CurrentChallengeSet.ChallengeEvents[CurrentGameNumber],  rewardCategory);
                    }
                }
                
            }

            // Restore the show to the board.
            if(CurrentChallengeType == ChallengeType.Endless)
            {
                PlayCurrentEndlessChallengeSet(wasSuccessful);
            }
            else
            {
                PlayCurrentChallengeSet();
            }
        }
    }

    /// <summary>
    /// Closes the challenge set with either a failure or success result and shows the post results UI.
    /// </summary>
    /// <returns>The challenge set.</returns>
    /// <param name="wasChallengeSuccessful">If set to <c>true</c> was challenge successful.</param>
    IEnumerator CloseChallengeSet(bool wasChallengeSuccessful)
    {
        // Clearing the active flag first keeps the EmptyScene load from starting a microgame, and
        // the time scale is reset from any speed changes.
        IsChallengeSetActive = false;
        Time.timeScale = 1f;

        SceneLoader.Instance.LoadSceneAsync("EmptyScene");

        if(CurrentChallengeType == ChallengeType.Endless)
        {
            // Endless results are not added to the challenge set history.
        }
        else if(CurrentChallengeSet.IsMegaChallenge)
        {
            GameSave.Instance.Data.MegaChallengeSetSave.AddResult(wasChallengeSuccessful);
        }
        else
        {
            GameSave.Instance.Data.ChallengeSetSave.AddResult(wasChallengeSuccessful);
        }

        // Get final coin earnings
        int coinsEarned = 0;
        int microgameCoinsEarned = 0;
        int percentageCoinsEarned = 0;
        int doublerCoinsEarned = 0;
        int permanentDoublerCoinsEarned = 0;
        int livesLeftCoinsEarned = 0;
        int megaBonus = 0;

        bool isNewTopScore = false;

        if (CurrentChallengeType == ChallengeType.Normal || CurrentChallengeType == ChallengeType.Mega)
        {
            if(CurrentChallengeSet.IsMegaChallenge)
            {
                // A won mega set pays 50 bonus coins for the first three collected in a day and 10
                // after that. This method only increments the daily count.
                if(wasChallengeSuccessful && GameSave.Instance.Data.MegaChallengeSetSave.MegaBonusesCollectedToday < 3)
                {
                    megaBonus += 50;
                    GameSave.Instance.Data.MegaChallengeSetSave.MegaBonusesCollectedToday++;
                }
                else if(wasChallengeSuccessful)
                {
                    megaBonus += 10;
                }
            }

            if(wasChallengeSuccessful)
            {
                // The completion bonus scales with games actually played. For example 12 games
                // with a trimmed start of 3 gives floor(sqrt(36)) = 6.
                percentageCoinsEarned = Mathf.FloorToInt(Mathf.Sqrt((CurrentChallengeSet.StartingMicrogameCount-GameStartingNumber)*4));
            }

            // Coins per win are 1, 2 or 3 by the microgame's level tier. Each doubler adds that
            // amount once more, and remaining lives add one coin each.
            microgameCoinsEarned = Level1GamesSuccessfullyCompleted + Level2GamesSuccessfullyCompleted*2 + Level3GamesSuccessfullyCompleted*3;

            if(DoDoubleCoinsThisSet)
            {
                doublerCoinsEarned = microgameCoinsEarned;
            }

            if (GameSave.Instance.Data.PlayerSave.PermanentCoinDoubler)
            {
                permanentDoublerCoinsEarned = microgameCoinsEarned;
            }

            livesLeftCoinsEarned = RemainingLives;

            coinsEarned = microgameCoinsEarned + megaBonus + percentageCoinsEarned + livesLeftCoinsEarned + doublerCoinsEarned + permanentDoublerCoinsEarned;
        }
        else if(CurrentChallengeType == ChallengeType.Endless)
        {
            microgameCoinsEarned = Level1GamesSuccessfullyCompleted + Level2GamesSuccessfullyCompleted*2 + Level3GamesSuccessfullyCompleted*3;

            // Endless pays only the per-win coins, capped at EndlessMaxCoins. The top score is the
            // number of games reached.
            if(microgameCoinsEarned < EndlessMaxCoins)
            {
                coinsEarned = microgameCoinsEarned;
            }
            else
            {
                coinsEarned = EndlessMaxCoins;
            }

            if(GameSave.Instance.Data.EndlessChallengeSave.TopScore < CurrentGameNumber)
            {
                GameSave.Instance.Data.EndlessChallengeSave.TopScore = CurrentGameNumber;
                isNewTopScore = true;
            }
        }
            if(LeaderboardManager.Instance != null)
            {
                if(isNewTopScore)
                {
                    LeaderboardManager.Instance.SubmitScore(GameSave.Instance.Data.EndlessChallengeSave.TopScore);
                }

                if(CurrentChallengeType == ChallengeType.Endless && CurrentGameNumber >= 50)
                {
                    LeaderboardManager.Instance.SubmitAchievement(LeaderboardManager.AchievementName.ReachEndlessGame50, 100f);
                }
                else if (CurrentChallengeType == ChallengeType.Normal && wasChallengeSuccessful && GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsComplete <= 10)
                {
                    LeaderboardManager.Instance.SubmitAchievement(LeaderboardManager.AchievementName.Complete10NormalChallenges,(GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsComplete/10f)*100);
                }
                else if (CurrentChallengeType == ChallengeType.Mega && wasChallengeSuccessful)
                {
                    LeaderboardManager.Instance.SubmitAchievement(LeaderboardManager.AchievementName.CompleteAMegaChallenge,100f);
                }
            }

        GameSave.Instance.Data.PlayerSave.Coins += coinsEarned;
        GameSave.Instance.Save();

        Dictionary<string, object> eventProperties = new Dictionary<string, object>();

        string typeOfChallengeSet = "None";
        string megaGameName = "None";

      if(CurrentChallengeType == ChallengeType.Endless)
        {
            typeOfChallengeSet = "Endless Challenge";
        }
      else if(CurrentChallengeType == ChallengeType.Mega)
        {
            typeOfChallengeSet = "Mega Challenge Set";
            megaGameName = CurrentChallengeSet.MegaGame.UnlocalizedName;
        }
        else
        {
            typeOfChallengeSet = "Challenge Set";
        }
        eventProperties.Add("Type", typeOfChallengeSet);

        if(CurrentChallengeType != ChallengeType.Endless)
        {
            eventProperties.Add("Game Count", CurrentChallengeSet.StartingMicrogameCount);
        }
        else
        {
            eventProperties.Add("Game Count", CurrentGameNumber);
        }

        if(CurrentChallengeType == ChallengeType.Endless)
        {
            eventProperties.Add("Num Attempts", 1);
        }
        else if(CurrentChallengeType == ChallengeType.Mega)
        {
            eventProperties.Add("Num Attempts", GameSave.Instance.Data.MegaChallengeSetSave.NumOfAttemptsCurrentSet);
        }
        else
        {
            eventProperties.Add("Num Attempts", GameSave.Instance.Data.ChallengeSetSave.NumOfAttemptsCurrentSet);
        }

        string resultString = string.Empty;
        string losingMicrogame = string.Empty;
        if (wasChallengeSuccessful)
        {
            resultString = "Pass";
        }
        else
        {
            resultString = "Fail";
            losingMicrogame = CurrentMicrogame.UnlocalizedName;
        }

        eventProperties.Add("Result", resultString);
        eventProperties.Add("Mega Game Name", megaGameName);
        eventProperties.Add("Game Failed On", losingMicrogame);

        int gamesRemaining = 0;
        if (!wasChallengeSuccessful && CurrentChallengeType != ChallengeType.Endless)
        {
            gamesRemaining = CurrentChallengeSet.StartingMicrogameCount - CurrentGameNumber;
        }

        eventProperties.Add("Games Remaining", gamesRemaining);

        if(CurrentChallengeType == ChallengeType.Endless)
        {
            eventProperties.Add("Life Count", EndlessStartingLives);
        }
        else
        {
            eventProperties.Add("Life Count", CurrentChallengeSet.PlayerStartingLives);
        }

        eventProperties.Add("Lives Remaining", RemainingLives);
        eventProperties.Add("Coins Earned", coinsEarned);

        int powerupsUsed = 0;
        if (isPowerCoinDoublerActive && wasCoinDoublerJustUsed)
        {
            powerupsUsed++;
        }
        if (isPowerExtraLifeActive)
        {
            powerupsUsed++;
        }
        if (isPowerGameTrimmerActive)
        {
            powerupsUsed++;
        }
        if (isPowerSpeedDownActive)
        {
            powerupsUsed++;
        }
        eventProperties.Add("Extra Life Used", isPowerExtraLifeActive);
        eventProperties.Add("Game Trimmer Used", isPowerGameTrimmerActive);
        eventProperties.Add("Speed Down Used", isPowerSpeedDownActive);
        eventProperties.Add("Powerups Used", powerupsUsed);
        AmplitudeWrapper.Instance.LogEvent("Challenge Complete", eventProperties);

        // Reset here so a later set does not count the doubler as used unless the start check sets
        // it again.
        wasCoinDoublerJustUsed = false;

        // Results wait until the post UI is hidden, and the reset and set rebuild wait until the
        // results UI closes. The short yields give each UI a frame to report it is showing first.
        yield return Yielders.Get(0.2f);

        yield return new WaitUntil(() => IsPrePostUIHidden);

        // Send off the stats to this screen showing how we completed
        if(OnShowResultsUI != null)
        {
            OnShowResultsUI(wasChallengeSuccessful, new int[] { percentageCoinsEarned, microgameCoinsEarned, doublerCoinsEarned, permanentDoublerCoinsEarned, livesLeftCoinsEarned, megaBonus }, isNewTopScore);
        }


        if (GameSave.Instance != null && GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsPlayed < 2 && PassengerTalker.Instance != null)
        {
            PassengerTalker.Instance.StartTutorial(2);
        }


        yield return Yielders.Get(0.2f);

        yield return new WaitUntil(() => IsResultsUIHidden);

        BackgroundTransitioner.Instance.TransitionTo(BackgroundTransitioner.BackgroundType.MainMenu, 1f, 1f);
        
        CurrentMicrogame = null;
        CurrentMicrogamePlayer = null;
        CurrentGameNumber = 0;
        // Powerups last for one set only.
        isPowerCoinDoublerActive = false;
        isPowerExtraLifeActive = false;
        isPowerGameTrimmerActive = false;
        isPowerSpeedDownActive = false;

        if(CurrentChallengeType == ChallengeType.Endless)
        {
            GameSave.Instance.Data.EndlessChallengeSave.NumberOfGamesPlayedSinceLastChallenge = 0;
        }
        // Records the result before rebuilding. The next Play call reads the flag to keep the new
        // set after a win or re-roll it after a loss. That re-roll happens again there on top of
        // the one here.
        if(CurrentChallengeType == ChallengeType.Mega)
        {
            wasLastMegaChallengeSetComplete = wasChallengeSuccessful;
            // If we won, generate a new mega.
            if(wasChallengeSuccessful)
            {
                CreateMegaChallengeSet();
            }
            // If we lost, we going to try that again.
            else
            {
                RefreshMegaChallengeSetGames();
            }
        }
        else if(CurrentChallengeType == ChallengeType.Normal)
        {
            wasLastChallengeSetCompleted = wasChallengeSuccessful;
            if(wasChallengeSuccessful)
            {
                CreateChallengeSet();
            }
            else
            {
                RefreshChallengeSetGames();
            }
        }

        if (OnChallengeSetComplete != null)
        {
            OnChallengeSetComplete(wasChallengeSuccessful);
        }

        SceneLoader.Instance.LoadScene(LoadSceneOnComplete);
    }

    #region UIManager Handlers

    /// <summary>
    /// The UI reports true when active, so hidden is its inverse. The start and close coroutines
    /// wait on these flags.
    /// </summary>
    void HandleOnPrePostUIStateChanged(bool state)
    {
        IsPrePostUIHidden = !state;
    }

    void HandleOnResultsUIStateChanged(bool state)
    {
        IsResultsUIHidden = !state;
    }

    #endregion
}
