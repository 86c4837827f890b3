using System.Collections.Generic;

/// <summary>
/// A ChallengeSet contains the list of microgames to play, and details on how they 
/// should be played. It can be traited up or sped up depending on the end result of each
/// microgame.
/// </summary>
[System.Serializable]
public class ChallengeSet
{
    /// <summary>
    /// Unity stores these values as integers in assets, so new events go at the end; reordering
    /// would remap the events already saved in ChallengeSetDefinition assets.
    /// </summary>
    public enum ChallengeEvent
    {
        None,
        SpeedUp,
        LevelUp,
        MegaGame
    }

    //game categories for focused mode
    public List<Microgame.Category> Categories;

    /// <summary>
    /// Microgames and ChallengeEvents are read as parallel lists, one event per game index. Only
    /// the games-only constructor builds them at matching length.
    /// </summary>
    public List<Microgame> Microgames;
    public Microgame  MegaGame;

    /// <summary>
    /// The number of lives allocated for the player to start.
    /// </summary>
    public int PlayerStartingLives = 4;

    /// <summary>
    /// The list of events paired for each game of the Challenge Set.
    /// </summary>
    public List<ChallengeEvent> ChallengeEvents;

    /// <summary>
    /// Returns the number of Microgames in the Challenge Set.
    /// </summary>
    public int StartingMicrogameCount { get; private set; }
    /// <summary>
    /// The two mega constructors set this to true even when megaGame is null. The definition
    /// constructor sets it only when the asset has a MegaGame.
    /// </summary>
    public bool IsMegaChallenge { get; private set; }

    /// <summary>
    /// An empty set with no games, a starting count of zero and no mega game.
    /// </summary>
    public ChallengeSet()
    {
        PlayerStartingLives = 4;

        Microgames = new List<Microgame>();
        ChallengeEvents = new List<ChallengeEvent>();

        StartingMicrogameCount = 0;
        MegaGame = null;

        IsMegaChallenge = false;

        Categories = new List<Microgame.Category>();
    }

    /// <summary>
    /// Copying creates new lists, so adding or removing entries leaves the source unchanged. The
    /// Microgame references inside Microgames are still shared with the source; only the mega game
    /// is rebuilt through new Microgame.
    /// </summary>
    public ChallengeSet(ChallengeSet c)
    {
        PlayerStartingLives = c.PlayerStartingLives;
        Microgames = new List<Microgame>(c.Microgames);
        ChallengeEvents = new List<ChallengeEvent>(c.ChallengeEvents);
        StartingMicrogameCount = c.StartingMicrogameCount;

        MegaGame = new Microgame(c.MegaGame);
        IsMegaChallenge = c.IsMegaChallenge;
        Categories = new List<Microgame.Category>(c.Categories);
    }

    /// <summary>
    /// The constructor for a CHallenge Set.
    /// </summary>
    /// <param name="playerStartingLives">The starting lives the player gets.</param>
    /// <param name="games">The list of games that should appear in the Challenge Set.</param>
    public ChallengeSet(int playerStartingLives, IEnumerable<Microgame> games)
    {
        PlayerStartingLives = playerStartingLives;
        Microgames = new List<Microgame>(games);
        ChallengeEvents = new List<ChallengeEvent>();

        // Adds one None event per game so the event list lines up with Microgames.
        for (int i = 0, j = Microgames.Count; i < j; i++)
            ChallengeEvents.Add(ChallengeEvent.None);

        // This is captured once here, so later changes to Microgames do not update it.
        StartingMicrogameCount = Microgames.Count;
        MegaGame = null;
        IsMegaChallenge = false;
        Categories = new List<Microgame.Category>();
    }

    /// <summary>
    /// Constructor for a Challenge Set with event triggers.
    /// </summary>
    /// <param name="playerStartingLives">The number of starting lives.</param>
    /// <param name="games">The list of games.</param>
    /// <param name="events">The list of events.</param>
    public ChallengeSet(int playerStartingLives, IEnumerable<Microgame> games, IEnumerable<ChallengeEvent> events)
    {
        // Events are taken as given, with no length check against the games.
        PlayerStartingLives = playerStartingLives;
        Microgames = new List<Microgame>(games);
        ChallengeEvents = new List<ChallengeEvent>(events);
        StartingMicrogameCount = Microgames.Count;
        MegaGame = null;
        IsMegaChallenge = false;
        Categories = new List<Microgame.Category>();
    }

    /// <summary>
    /// Constructor for a Challenge Set with event triggers and custom categories
    /// </summary>
    /// <param name="playerStartingLives">The number of starting lives.</param>
    /// <param name="games">The list of games.</param>
    /// <param name="events">The list of events.</param>
    /// <param name="categories">The list of categories for the set</param>
    public ChallengeSet(int playerStartingLives, IEnumerable<Microgame> games, IEnumerable<ChallengeEvent> events, IEnumerable<Microgame.Category> categories)
    {
        PlayerStartingLives = playerStartingLives;
        Microgames = new List<Microgame>(games);
        ChallengeEvents = new List<ChallengeEvent>(events);
        StartingMicrogameCount = Microgames.Count;
        MegaGame = null;
        IsMegaChallenge = false;
        Categories = new List<Microgame.Category>(categories);
    }


    /// <summary>
    /// Constructor for a Challenge Set with event triggers.
    /// </summary>
    /// <param name="playerStartingLives">The number of starting lives.</param>
    /// <param name="games">The list of games.</param>
    /// <param name="events">The list of events.</param>
    /// <param name="megaGame">The Microgame to be played during an event.</param>
    public ChallengeSet(int playerStartingLives, IEnumerable<Microgame> games, IEnumerable<ChallengeEvent> events, Microgame megaGame)
    {
        PlayerStartingLives = playerStartingLives;
        Microgames = new List<Microgame>(games);
        ChallengeEvents = new List<ChallengeEvent>(events);
        StartingMicrogameCount = Microgames.Count;
        MegaGame = megaGame;
        IsMegaChallenge = true;
        Categories = new List<Microgame.Category>();
    }

    /// <summary>
    /// Constructor for a Challenge Set with event triggers.
    /// </summary>
    /// <param name="playerStartingLives">The number of starting lives.</param>
    /// <param name="games">The list of games.</param>
    /// <param name="events">The list of events.</param>
    /// <param name="megaGame">The Microgame to be played during an event.</param>
    public ChallengeSet(int playerStartingLives, IEnumerable<Microgame> games, IEnumerable<ChallengeEvent> events, IEnumerable<Microgame.Category> categories, Microgame megaGame)
    {
        PlayerStartingLives = playerStartingLives;
        Microgames = new List<Microgame>(games);
        ChallengeEvents = new List<ChallengeEvent>(events);
        StartingMicrogameCount = Microgames.Count;
        MegaGame = megaGame;
        IsMegaChallenge = true;
        Categories = new List<Microgame.Category>(categories);
    }

    /// <summary>
    /// The constructor to be used when creating the Challenge Set from a Scriptable Object Definition.
    /// </summary>
    /// <param name="challengeSet">The Scriptable Object Definition.</param>
	public ChallengeSet (ChallengeSetDefinition challengeSet)
    {
        // Starting lives come from the asset, whose default is 3 rather than this class's 4.
        PlayerStartingLives = challengeSet.StartingLives;
        ChallengeEvents = new List<ChallengeEvent>(challengeSet.Events);
        StartingMicrogameCount = challengeSet.Microgames.Count;

        Microgames = new List<Microgame>();
        // Each entry builds its own Microgame from its definition.
        for (int i = 0, j = challengeSet.Microgames.Count; i < j; i++)
        {
            var microgame = new Microgame(challengeSet.Microgames[i]);
            Microgames.Add(microgame);
        }

        // A null MegaGame on the asset leaves MegaGame null and IsMegaChallenge false.
        if (challengeSet.MegaGame != null)
        {
            MegaGame = new Microgame(challengeSet.MegaGame);
            IsMegaChallenge = true;
        }

        Categories = new List<Microgame.Category>();
        // Categories are derived from the games: each distinct category appears once, in order of
        // first appearance. For example, games in categories A, B, A give A, B.
        for (int i = 0, j = Microgames.Count; i < j; i++)
        {
            if (!Categories.Contains(Microgames[i].GameCategory))
                Categories.Add(Microgames[i].GameCategory);
        }
    }
}
