/*
 * Tests for the trunk screen. Each test boots a fresh Play in its own data folder and drives it
 * with clicks, swipes and waits. Assertions read live scene objects by name and the player's save,
 * often after GameSave.Instance.Load(), so that what reached disk is checked and not only what is
 * in memory. The checks cover a trunk's coin cost, the item it gives, a microgame's unlock count
 * and level, and each power-up pack's price, stock and store counter.
 */
using System;
using System.Linq;
using Example;
using Spine.Unity;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GachaTests
	{
		/// <summary>
		/// Read again from GameSave on every access, so it follows whatever GameSave.Instance.Data
		/// holds after a Load().
		/// </summary>
		static PlayerData Player { get { return GameSave.Instance.Data.PlayerSave; } }
		/// <summary>
		/// First throws when no object has exactly this name, so a missing UI object fails the test
		/// at the lookup.
		/// </summary>
		static GameObject Named(string name) { return Engine.Objects.First(g => g.name == name); }
		static GachaAsset FirstItem { get { return Named("Lowrider").GetComponent<GachaTrunk>().firstItem.Asset; } }
		/// <summary>
		/// Links the Lowrider trunk's first item to its save record by matching ScenePath to the
		/// asset's name; the tests check that record's count and level.
		/// </summary>
		static Microgame First { get { return GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames.First(m => m.ScenePath == FirstItem.name); } }

		/// <summary>
		/// The caller owns and disposes the returned Play; the 1 s wait lets the trunk screen show
		/// before any click.
		/// </summary>
		static Play Gacha() { return new Play().Do("click Gacha", "wait 1"); }

		[Fact]
		public void FirstTrunkPaysItsCostLevelsItsFirstItemAndSavesShortOfCoinsOpensTheCoinStore()
		{
			using (var play = Gacha())
			{
				play.Do("click Lowrider", "wait 6");
				Assert.Equal(FirstItem.UnlocalizedName, Named("ItemLabel").GetComponent<TMP_Text>().text);
				// The reveal outlasts the press's pause: a swipe under it moves no car.
				play.Do("press 375 667", "move 300 667", "release", "wait 1");
				Assert.Equal(Vector3.zero, Named("LowriderCar").transform.localPosition);
				// After reloading: coins 200 and CoinsSpentOnGacha 100 mean the trunk cost 100,
				// and a count of 2 means the first item was already owned once.
				GameSave.Instance.Load();
				Assert.Equal(200, Player.Coins);
				Assert.Equal(100, Player.CoinsSpentOnGacha);
				Assert.Equal(2, First.NumberOfTimesUnlocked);

				// Two swipes bring the sports car into focus; at 500 coins it sends to the coin store.
				play.Do("click GachaRevealClose", "wait 1", "press 375 667", "move 300 667", "release", "wait 1", "press 375 667", "move 300 667", "release", "wait 2");
				Assert.Equal(Vector3.zero, Named("Sports CarCar").transform.localPosition);
				Assert.Equal("open_sportscar_presentloop", Named("Sports CarSkeleton").GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name);
				// With 200 coins the click opens the coin store instead of a trunk, so neither
				// coins nor the sports car trunk count change.
				play.Do("click Sports Car");
				Assert.True(Named("IAPcoins").activeSelf);
				Assert.Equal(200, Player.Coins);
				Assert.Equal(0, Player.NumOfSportsCarTrunksOpened);
			}
		}

		[Fact]
		public void ATrunkGivesAGameNotYetOwnedAsNewAndItsCountRises()
		{
			using (var play = Gacha())
			{
				// The label wraps the owned count in a color tag; it reads 3 of 11 before any
				// trunk and 4 after a new game.
				string Count() { return Named("LowriderUnlocked").GetComponent<TMP_Text>().text; }
				Assert.Equal("- Games Unlocked: <color=#F8D836FF>3</color> / 11 -", Count());
				// The first trunk gives its first item, one of the starting games; the second draws from the pool.
				play.Do("click Lowrider", "wait 6", "click GachaRevealClose", "wait 1", "click Lowrider", "wait 6");
				// "NEW You Got: " is 13 characters, so Substring(13) leaves the scene name; Single
				// requires exactly one such line, so only the second open gave a new game.
				string scene = play.Log.Split('\n').Single(l => l.StartsWith("NEW You Got: ")).Substring(13);
				Assert.DoesNotContain(Scenes.StartingMicrogameList.Microgames, m => m.name == scene);
				Assert.True(Named("Unlock").activeInHierarchy);
				play.Do("click GachaRevealClose", "wait 1");
				Assert.Equal("- Games Unlocked: <color=#F8D836FF>4</color> / 11 -", Count());
				GameSave.Instance.Load();
				Assert.Equal(1, GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames.Single(m => m.ScenePath == scene).NumberOfTimesUnlocked);
			}
		}

		[Fact]
		public void AMicrogameReachesLevel2At6AndLevel3At16UnlocksThenTrunksGivePowerUps()
		{
			using (var play = Gacha())
			{
				// The lowrider's first item, a microgame: 6 unlocks, then 16, then past level 3 a power-up.
				foreach (var (before, level) in new[] { (5, 2), (15, 3), (16, 3) })
				{
					// Sets the count one short of each step: 5 becomes 6 (level 2), 15 becomes 16
					// (level 3), 16 becomes 17, which is past level 3 and gives a power-up
					// instead; on the last pass the count is already 16, so nothing is written.
					if (First.NumberOfTimesUnlocked != before) First.NumberOfTimesUnlocked = before;
					Player.NumOfLowRiderTrunksOpened = 0; // the next open gives the first item
					int powerups = Player.TotalPowerups;
					play.Do("click Lowrider", "wait 7");
					Assert.Equal(level, First.Level);
					Assert.Equal(level.ToString(), Named("LevelNumber").GetComponent<TMP_Text>().text);
					Assert.Equal(before == 16 ? powerups + 1 : powerups, Player.TotalPowerups);
					play.Do("click GachaRevealClose", "wait 1");
				}
				Assert.Equal(17, First.NumberOfTimesUnlocked);
				// Each level threshold is counted once for this one game.
				Assert.Equal(1, GameSave.Instance.Data.MicrogameSave.Level2GamesUnlocked);
				Assert.Equal(1, GameSave.Instance.Data.MicrogameSave.Level3GamesUnlocked);
			}
		}

		[Fact]
		public void EachPowerUpPackTakesItsPriceAddsItsCountAndItsStoreCounter()
		{
			using (var play = new Play())
			{
				Player.ExtraLives = 0; // out of extra lives, their toggle opens the store
				Player.Coins = 4000;
				play.Do("click Normal", "wait 1", "click ExtraLife");
				Assert.True(Named("IAPPowerUps").activeSelf);
				// Indexed by PowerUp value: i / 3 picks the stock (trimmers, lives, speed-downs)
				// and i % 3 the pack size 2, 5 or 9; for example, pack 4 costs 400 and adds 5
				// extra lives.
				int[] prices = { 300, 600, 900, 200, 400, 600, 150, 300, 450 };
				Func<int>[] stocks = { () => Player.GameTrimmers, () => Player.ExtraLives, () => Player.SpeedDowns };
				foreach (PowerUp pack in Enum.GetValues(typeof(PowerUp)))
				{
					int i = (int)pack, coins = Player.Coins, stock = stocks[i / 3]();
					play.Do("click " + pack);
					GameSave.Instance.Load();
					Assert.Equal(coins - prices[i], Player.Coins);
					Assert.Equal(stock + new[] { 2, 5, 9 }[i % 3], stocks[i / 3]());
					// Builds the field name by capitalising each '_'-separated word of the enum
					// name and appending "Bought"; for example, x_y becomes XYBought. GetField
					// returns null for a name with no public field, and the test then fails.
					string counter = string.Concat(pack.ToString().Split('_').Select(w => char.ToUpper(w[0]) + w.Substring(1))) + "Bought";
					Assert.Equal(1, (int)typeof(StoreData).GetField(counter).GetValue(GameSave.Instance.Data.StoreSave));
				}
				// The nine prices add up to 1800 + 1200 + 900 = 3900.
				Assert.Equal(3900, Player.CoinsSpentOnPowerups);
				// Extra lives start at 0, and the three life packs add 2 + 5 + 9 = 16.
				Assert.Equal("16", Named("ExtraLifeCount").GetComponent<TMP_Text>().text);
			}
		}
	}
}
