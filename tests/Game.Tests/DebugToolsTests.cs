/*
 * Drives the DebugTools scene and the debug Stop button through a Play session. The tests cover
 * the save-data hotkeys, a button that plays two chosen scenes, and a hard stop of a running
 * microgame.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DebugToolsTests
	{
		[Fact]
		public void SaveDataKeysAddCoinsSaveLoadAndEraseAfterTheRandomUnlocks()
		{
			using (var play = new Play())
			{
				PlayerData Player() { return GameSave.Instance.Data.PlayerSave; }
				play.Do("load DebugTools", "wait 1.5");
				var unlocked = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames;
				// After 1.5 s, ten distinct scenes are unlocked, each of them 1 to 9 times.
				Assert.Equal(10, unlocked.Select(m => m.ScenePath).Distinct().Count());
				Assert.All(unlocked, m => Assert.InRange(m.NumberOfTimesUnlocked, 1, 9));
				int coins = Player().Coins;
				// A adds 1000 coins, S saves, and A adds 1000 more; L then reloads the save, which
				// leaves coins + 1000.
				play.Do("key A", "key S", "key A");
				Assert.Equal(coins + 2000, Player().Coins);
				play.Do("key L");
				Assert.Equal(coins + 1000, Player().Coins);
				string file = Path.Combine(play.DataPath, "SaveData.dat");
				play.Do("key E");
				Assert.False(File.Exists(file));
			}
		}

		[Fact]
		public void AListOfTwoScenesWithOneLifePlaysThoseTwo()
		{
			using (var play = new Play())
			{
				play.Do("load DebugTools", "wait 1.5", "click Eat and Swat");
				Assert.True(play.WaitForStart());
				Assert.Equal("0014_Eat", ChallengeManager.Instance.CurrentMicrogame.ScenePath);
				// The Eat and Swat button plays those two scenes in order with a single life.
				Assert.Equal(1, ChallengeManager.Instance.RemainingLives);
				play.Do("click Food", "click Food", "click Food");
				Assert.True(play.WaitForStart());
				Assert.Equal("0035_Swat", ChallengeManager.Instance.CurrentMicrogame.ScenePath);
				play.Do("click Bug1", "click Bug2", "click Bug3", "click Bug4", "wait 3");
				Assert.Equal(new[] { true, true }, play.Results);
				Assert.Contains("Challenge Set Passed", play.Log);
			}
		}

		[Fact]
		public void HardStopEndsTheRunningSetAsALostGame()
		{
			using (var play = new Play())
			{
				bool? completed = null;
				ChallengeManager.Instance.OnChallengeSetComplete += won => completed = won;
				play.StartMicrogame("0014_Eat").Do("click Stop", "wait 0.5");
				Assert.Equal(new[] { false }, play.Results);
				// The completion handler gets true even though the game is recorded as lost;
				// afterwards no set remains and no MicrogamePlayer is found.
				Assert.True(completed);
				Assert.Null(ChallengeManager.Instance.CurrentChallengeSet);
				Assert.Null(Object.FindObjectOfType<MicrogamePlayer>());
			}
		}
	}
}
