/*
 * Plays challenge sets through the menus with a Play session and checks lives, power-ups, coin
 * counters, music and the saved data they leave behind. Most tests save a set built from the
 * eating game, which three taps win and waiting loses, so the script decides each round's outcome.
 * One test calls CreateChallengeSet thirty times and recomputes the length, lives and event rules
 * from each result. Other tests cover the endless top score, unlocking and paying the mega set,
 * and the refresh button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class ChallengeSetTests
	{
		static string Text(string name) { return Engine.Objects.First(g => g.name == name).GetComponent<TMP_Text>().text; }

		/// <summary>
		/// The counters come in screen order: set bonus, games won, coin doubler, permanent
		/// doubler, lives left, mega bonus. Every six-value assertion below uses that order.
		/// </summary>
		static string[] Coins()
		{
			string[] counters = { "SetBonusCoinsCount", "GamesWonCoinsCount", "CoinDoublerCoinsCount", "PermanentDoublerCoinsCount", "LivesLeftCoinsCount", "MegaBonusCoinsCount" };
			return counters.Select(Text).ToArray();
		}

		/// <summary>The saved current set made of the eating game, so that taps win each game.</summary>
		static ChallengeSet EatSet(int games, int lives)
		{
			var eat = Scenes.Definitions["0014_Eat"];
			// Makes games separate Microgame copies of one definition; the set is returned so a
			// test can change its events.
			var set = new ChallengeSet(lives, Enumerable.Range(0, games).Select(i => new Microgame(eat)));
			GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet = set;
			return set;
		}

		static void EatAll(Play play, int games)
		{
			for (int i = 0; i < games; i++)
			{
				// WaitForStart must succeed before each game's three taps, so a game that never
				// starts fails here.
				Assert.True(play.WaitForStart());
				play.Do("click Food", "click Food", "click Food");
			}
		}

		[Fact]
		public void NormalSetWonFromTheMenuPaysItsCoinsAndSavesTheResult()
		{
			using (var play = new Play())
			{
				EatSet(3, 3);
				// The very first set a player plays is left out of the last five results.
				GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsPlayed = 1;
				int coins = GameSave.Instance.Data.PlayerSave.Coins;
				play.Do("click Options", "wait 0.5", "click Achievements", "click Options"); // signs in
				play.Do("click Normal", "wait 1", "click Play", "click Let's go");
				EatAll(play, 3);
				play.Do("wait 8");
				// Completion bonus floor(sqrt(3 * 4)) = 3, three level-1 wins, three lives left.
				Assert.Equal(new[] { "3", "3", "0", "0", "3", "0" }, Coins());
				// The 9 is 3 + 3 + 3 from the counters above.
				Assert.Equal(coins + 9, GameSave.Instance.Data.PlayerSave.Coins);
				// One set of ten towards the achievement, reported as the set ends.
				Assert.Equal(10, Social.Achievements["ACHIEVEMENT_ID_PLACEHOLDER_4"]);
				play.Do("click Continue", "wait 1");
				// Reloading the save checks what was written to disk, not only the values held in
				// memory.
				GameSave.Instance.Load();
				ChallengeSetData saved = GameSave.Instance.Data.ChallengeSetSave;
				Assert.Equal(new List<bool> { true }, saved.Last5Results);
				Assert.Equal(1, saved.TotalNumberOfChallengeSetsComplete);
				Assert.Equal(2, saved.TotalNumberOfChallengeSetsPlayed);
				Assert.Equal(coins + 9, GameSave.Instance.Data.PlayerSave.Coins);
			}
		}

		[Fact]
		public void LostSetKeepsItsStructureAndRerollsItsGames()
		{
			using (var play = new Play())
			{
				GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsComplete = 1;
				// Twelve games and one life, so waiting out the first game loses the whole set.
				ChallengeSet set = EatSet(12, 1);
				// Marking the event at index 4 lets the check below show that the events carry
				// over to the next set.
				set.ChallengeEvents[4] = ChallengeSet.ChallengeEvent.SpeedUp;
				play.Do("click Normal", "wait 1", "click Play", "click Let's go");
				Assert.True(play.WaitForStart());
				play.Do("wait 16", "click Continue", "wait 1");
				Assert.Equal(new[] { false }, play.Results);
				ChallengeSet next = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet;
				Assert.Equal(12, next.StartingMicrogameCount);
				Assert.Equal(set.ChallengeEvents, next.ChallengeEvents);
				// At least one game is no longer the eating game, so the games were drawn again.
				Assert.Contains(next.Microgames, m => m.ScenePath != "0014_Eat");
			}
		}

		[Fact]
		public void PowerUpsAddALifeTrimTheSetSlowTimeAndDoubleTheWinCoins()
		{
			using (var play = new Play())
			{
				EatSet(5, 3);
				PlayerData player = GameSave.Instance.Data.PlayerSave;
				player.CoinDoublers = 1;
				// CoinDoublers is set to 1 above, so that button uses a held doubler instead of
				// opening the store.
				play.Do("click Normal", "wait 1", "click ExtraLife", "click GameTrimmer", "click SpeedDown", "click CoinDoubler", "click Play", "click Let's go");
				Assert.Equal(0, player.ExtraLives);
				Assert.Equal(new[] { 0, 0, 0 }, new[] { player.GameTrimmers, player.SpeedDowns, player.CoinDoublers });
				// The extra life turns 3 lives into 4, and the trimmer starts the five-game set at
				// game 3, so only two games are played.
				Assert.Equal(4, ChallengeManager.Instance.RemainingLives);
				Assert.Equal(3, ChallengeManager.Instance.CurrentGameNumber);
				Assert.Equal(0.85f, Time.timeScale, 3);
				EatAll(play, 2);
				play.Do("wait 10");
				// Two games played: bonus floor(sqrt(2 * 4)) = 2, two wins doubled, four lives.
				Assert.Equal(new[] { "2", "2", "2", "0", "4", "0" }, Coins());
				play.Do("click Continue", "wait 1");
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void APowerUpNotHeldOpensTheStoreAndTheTrimmerPlaysTheFirstSetFromGame3()
		{
			using (var play = new Play())
			{
				PlayerData player = GameSave.Instance.Data.PlayerSave;
				play.Do("click Normal", "wait 1", "click CoinDoubler");
				// With no coin doubler held, its button opens the IAPPowerUps store instead.
				Assert.True(Engine.Objects.First(g => g.name == "IAPPowerUps").activeInHierarchy);
				play.Do("click IAPPowerUpsClose", "click GameTrimmer", "click Play", "click Let's go");
				Assert.True(play.WaitForStart());
				// With the trimmer in use, the saved first set starts at its third game, which
				// must be the parking game.
				Assert.Equal("0004_Park", ChallengeManager.Instance.CurrentMicrogame.ScenePath);
				// Park: held from 0.4 s + 0.5 s a space on, the car turns into that space.
				GameObject spot = Engine.Objects.First(g => g.scene == SceneManager.GetActiveScene() && g.activeInHierarchy && g.name.StartsWith("Spot"));
				// A spot's name ends in a number N after four letters, and the wait is 0.4 + 0.5 *
				// N s: Spot2 gives 1.40 s. Invariant keeps the decimal point in any culture.
				play.Do(FormattableString.Invariant($"wait {0.4f + 0.5f * int.Parse(spot.name.Substring(4)):F2}"), "press 375 300", "wait 8");
				// One game of four played: bonus floor(sqrt(1 * 4)) = 2, one win, not doubled.
				Assert.Equal(new[] { "2", "1", "0", "0", "3", "0" }, Coins());
				Assert.Equal(new[] { 0, 0 }, new[] { player.GameTrimmers, player.CoinDoublers });
			}
		}

		[Fact]
		public void MusicAndMixerFollowTheSet()
		{
			using (var play = new Play())
			{
				AudioMixer mixer = AudioManager.Instance.Mixer;
				AudioSource menuMusic = Engine.Objects.First(g => g.name == "MenuMusic").GetComponent<AudioSource>();
				Assert.True(menuMusic.isPlaying);
				EatSet(1, 3);
				ChallengeManager.Instance.PlayChallengeSet();
				Assert.True(play.WaitForStart());
				// During a game the mixer uses its MicrogameActive snapshot and the menu music
				// stops; after the set the snapshot goes back to Default.
				Assert.Equal("MicrogameActive", mixer.CurrentSnapshot.name);
				Assert.False(menuMusic.isPlaying);
				play.Do("click Food", "click Food", "click Food", "wait 8");
				Assert.Equal("Default", mixer.CurrentSnapshot.name);
				play.Do("click Continue", "wait 3");
				Assert.True(menuMusic.isPlaying);
			}
		}

		[Fact]
		public void NewSetsFollowTheLengthLivesAndEventRules()
		{
			using (var play = new Play())
			{
				ChallengeManager manager = ChallengeManager.Instance;
				ChallengeSetData data = GameSave.Instance.Data.ChallengeSetSave;
				data.AddResult(true);
				int unlocked = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames.Count;
				// Thirty sets are generated because each length falls anywhere in an allowed
				// range.
				for (int i = 0; i < 30; i++)
				{
					int previous = data.CurrentChallengeSet.StartingMicrogameCount;
					manager.CreateChallengeSet();
					ChallengeSet set = data.CurrentChallengeSet;
					int n = set.Microgames.Count;
					// Example: a previous length of 10 and 15 unlocked games give (30 - 10) *
					// min(1, 15 * 0.6667 / 30) = 20 * 0.333 = 6.67, floored to 6, so n must lie in
					// 5..11.
					int longest = Mathf.Max(3, Mathf.FloorToInt((30 - previous) * Mathf.Min(1f, unlocked * 0.6667f / 30)));
					Assert.InRange(n, Mathf.Max(5, longest - 5), longest + 5);
					Assert.NotEqual(previous, n);
					// Lives grow by one for every five games: n = 12 gives ceil(2.4) - 1 + 2 = 4,
					// which lies inside 1..5.
					Assert.Equal(Mathf.Clamp(Mathf.CeilToInt(n / 5f) - 1 + 2, 1, 5), set.PlayerStartingLives);
					Assert.Equal(n, set.ChallengeEvents.Count);
					// Speed-ups number floor(sqrt(n)) - 1, which is 2 for n = 12. Level-ups are
					// capped at min(2, (n - 1) / 10), which is 1 for n = 12.
					Assert.Equal(Mathf.FloorToInt(Mathf.Sqrt(n)) - 1, set.ChallengeEvents.Count(e => e == ChallengeSet.ChallengeEvent.SpeedUp));
					Assert.InRange(set.ChallengeEvents.Count(e => e == ChallengeSet.ChallengeEvent.LevelUp), 0, Mathf.Min(2, (n - 1) / 10));
				}
			}
		}

		[Fact]
		public void EndlessRunSavesTheGamesReachedAsTopScoreOnlyWhenHigher()
		{
			using (var play = new Play())
			{
				// Two unlocked entries of the eating game, so every endless game is won by taps or lost by waiting.
				var eat = new Microgame(Scenes.Definitions["0014_Eat"]);
				GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames = new List<Microgame> { eat, new Microgame(eat) };
				play.Do("click Endless", "wait 1", "click Play", "click Let's go");
				EatAll(play, 2);
				play.Do("wait 60", "click Continue", "wait 3");
				// Two games are won and then four are lost while waiting; the run reached six
				// games, and that is saved as the top score.
				Assert.Equal(new[] { true, true, false, false, false, false }, play.Results);
				Assert.Equal(6, GameSave.Instance.Data.EndlessChallengeSave.TopScore);
				// The second run has no taps and produces four results, so its score is lower and
				// the saved 6 stays.
				play.Do("click Endless", "wait 1", "click Play", "wait 60", "click Continue", "wait 3");
				Assert.Equal(10, play.Results.Count);
				Assert.Equal(6, GameSave.Instance.Data.EndlessChallengeSave.TopScore);
				Assert.Equal("6", Text("TopScore"));
			}
		}

		static void WinEatSet(Play play, string button)
		{
			EatSet(1, 3);
			play.Do("click " + button, "wait 1", "click Play", "click Let's go");
			EatAll(play, 1);
			play.Do("wait 8", "click Continue", "wait 1");
		}

		[Fact]
		public void ThreeNormalWinsUnlockTheMegaSetWhoseWinPaysTheDailyBonus()
		{
			using (var play = new Play())
			{
				MegaChallengeSetData mega = GameSave.Instance.Data.MegaChallengeSetSave;
				play.Do("click Mega");
				// Before any normal wins, the Mega button only shows the locked popup.
				Assert.True(Engine.Objects.First(g => g.name == "MegaChallengeLockedPopup").activeSelf);
				for (int i = 0; i < 3; i++) WinEatSet(play, "Normal");
				Assert.Equal(0, mega.ChallengeSetsUntilUnlock);
				Assert.Equal("50", Text("MegaBonusAmount"));
				// After the unlock exactly one mega game is unlocked, or Single throws. It becomes
				// the boss of a one-game mega set with no event.
				var boss = GameSave.Instance.Data.MicrogameSave.UnlockedMegaGames.Single();
				mega.CurrentMegaChallengeSet = new ChallengeSet(3, new[] { new Microgame(Scenes.Definitions["0014_Eat"]) }, new[] { ChallengeSet.ChallengeEvent.None }, boss);
				play.Do("click Mega", "wait 1");
				Assert.False(Engine.Objects.First(g => g.name == "MegaChallengeLockedPopup").activeSelf);
				play.Do("click Play");
				EatAll(play, 1);
				Assert.True(play.WaitForStart());
				MegaGameTests.Drive(play, false);
				play.Do("wait 20");
				Assert.Equal("50", Text("MegaBonusCoinsCount"));
				Assert.Equal(1, mega.MegaBonusesCollectedToday);
				// The mega win pays the 50 bonus, counts one bonus for today and completes the
				// achievement at 100.
				Assert.Equal(100f, GameSave.Instance.Data.AchievementSave.CompleteAMegaChallenge);
				// Three bonuses a day pay 50; then 10 until the day's reset date has passed.
				mega.MegaBonusesCollectedToday = 3;
				play.Do("click Continue", "wait 1");
				Assert.Equal("10", Text("MegaBonusAmount"));
				// Setting the reset date to today's UTC midnight, which has already passed, makes
				// the day's count read 0.
				mega.MegaBonusResetDateUTC = System.DateTime.UtcNow.Date;
				Assert.Equal(0, mega.MegaBonusesCollectedToday);
			}
		}

		[Fact]
		public void RefreshSpendsARefresherAndReplacesBothSets()
		{
			using (var play = new Play())
			{
				PlayerData player = GameSave.Instance.Data.PlayerSave;
				player.ChallengeRefreshers = 1;
				ChallengeSet normal = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet;
				ChallengeSet mega = GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet;
				play.Do("click Refresh");
				Assert.Equal(0, player.ChallengeRefreshers);
				Assert.Equal(1, player.ChallengeRefreshersUsed);
				ChallengeSet newNormal = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet;
				// The new normal set's length differs from the old one, as the generation rule
				// requires, and the mega set is replaced by a different object.
				Assert.NotEqual(normal.StartingMicrogameCount, newNormal.StartingMicrogameCount);
				Assert.NotSame(mega, GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet);
				Assert.Equal(newNormal.StartingMicrogameCount.ToString(), Text("Start Challenge Set Games"));
			}
		}
	}
}
