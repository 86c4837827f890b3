/*
 * Plays whole rounds through a Play session, scripted with command strings such as "click Food" or
 * "wait 2", then checks the recorded results, the TMP texts on screen and the saved data. Each
 * test disposes its session through a using block. Together the tests cover a two-game challenge
 * set from the instruction screen to the coin payout, the debug menu's difficulty loop and its
 * Stop button, and the eating game's win and loss.
 */
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class BetweenGamesTests
	{
		/// <summary>
		/// Reads the TMP text of the first object with that name; First throws when there is none,
		/// so a missing label fails the test.
		/// </summary>
		static string Text(string name) { return Engine.Objects.First(g => g.name == name).GetComponent<TMP_Text>().text; }

		[Fact]
		public void TwoGameSetShowsInstructionDropsALifeAndPaysTheComputedCoins()
		{
			using (var play = new Play())
			{
				var eat = new Microgame(Scenes.Definitions["0014_Eat"]);
				// Three lives and two copies of the eating game, so three taps win the first round
				// and waiting out the second round loses it.
				GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet = new ChallengeSet(3, new[] { eat, new Microgame(eat) });
				int coins = GameSave.Instance.Data.PlayerSave.Coins;
				ChallengeManager.Instance.PlayChallengeSet();
				Assert.True(play.WaitForStart());
				Assert.Equal("Eat!", Text("InstructionText"));
				Assert.Equal("3", Text("LivesText"));
				play.Do("click Food", "click Food", "click Food");
				Assert.True(play.WaitForStart());
				// The countdown car drives from its start towards the garage door, and crashes into it as time runs out.
				CountdownUICar car = Object.FindObjectOfType<CountdownUICar>();
				play.Do("wait 2");
				// After 2 s the car's x must lie between one unit past the target's x and 299, so
				// it has not yet reached the garage door.
				Assert.InRange(car.car.anchoredPosition.x, car.normalTargetPos.anchoredPosition.x + 1f, 299f);
				Assert.Equal("Car", car.carImage.sprite.name);
				// Six digits share the game's 5 beats, so 0 shows for the last 5/6 s.
				play.Do("wait 2.5");
				Assert.Equal("0", Text("CarTimerText"));
				play.Do("wait 3.5");
				Assert.Equal("CrashedCar", car.carImage.sprite.name);
				Assert.Equal(new[] { true, false }, play.Results);
				Assert.Equal("2", Text("LivesText"));
				play.Do("wait 4");
				Assert.True(Engine.Objects.First(g => g.name == "ResultsRoot").activeInHierarchy);
				// The set is won with lives left: completion bonus floor(sqrt(2 * 4)) = 2, one level-1 win, 2 lives.
				string[] counters = { "SetBonusCoinsCount", "GamesWonCoinsCount", "CoinDoublerCoinsCount", "PermanentDoublerCoinsCount", "LivesLeftCoinsCount", "MegaBonusCoinsCount" };
				Assert.Equal(new[] { "2", "1", "0", "0", "2", "0" }, counters.Select(Text));
				// The 5 is the sum of the counters above: 2 + 1 + 2.
				Assert.Equal(coins + 5, GameSave.Instance.Data.PlayerSave.Coins);
				play.Do("click Continue", "wait 1");
				Assert.False(ChallengeManager.Instance.IsChallengeSetActive);
				Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().name);
			}
		}

		[Fact]
		public void DebugMenuLoopsAMicrogameUpTheDifficultiesAndStopReturnsToTheMenu()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0014_Eat");
				Assert.Equal("Easy", Host.Label(Engine.Objects.First(g => g.name == "DifficultyText")));
				play.Do("click Food", "click Food", "click Food");
				Assert.True(play.WaitForStart());
				Assert.Equal("Medium", Host.Label(Engine.Objects.First(g => g.name == "DifficultyText")));
				Assert.Equal(Microgame.Difficulty.Medium, ChallengeManager.Instance.CurrentMicrogame.GameDifficulty);
				play.Do("click Stop", "wait 1");
				Assert.Equal(Scenes.DebugMicrogames, SceneManager.GetActiveScene().name);
				Assert.False(ChallengeManager.Instance.IsChallengeSetActive);

				// Stop while the next round's intro still shows: its start is dropped with the set.
				play.Do("click 0014_Eat", "wait 2", "click Stop", "wait 6");
				// The six-second wait gives a dropped start time to fire, and no error may be
				// logged by then.
				Assert.Equal(0, Debug.ErrorCount);
				Assert.Null(ChallengeManager.Instance.CurrentMicrogame);
				Assert.True(Engine.Objects.First(g => g.name == "DebugMenu").activeInHierarchy);
			}
		}

		[Fact]
		public void EatIsWonByItsBitesAndLostWhenTimeRunsOut()
		{
			using (var play = new Play())
			{
				// Two taps fall short and the 6 s wait runs the clock out, so the first round is
				// lost; the debug loop then starts the next round, where five taps win.
				play.StartMicrogame("0014_Eat").Do("click Food", "click Food", "wait 6");
				Assert.Equal(new[] { false }, play.Results);
				Assert.True(play.WaitForStart());
				play.Do("click Food", "click Food", "click Food", "click Food", "click Food", "wait 2");
				Assert.Equal(new[] { false, true }, play.Results);
			}
		}
	}
}
