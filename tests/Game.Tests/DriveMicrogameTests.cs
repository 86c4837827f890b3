using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>The driving, tilting and physics microgames, played from the debug menu as a person would.</summary>
	public class DriveMicrogameTests
	{
		/// <summary>What a person sees of the microgame: its active objects by name.</summary>
		static GameObject[] Seen(string prefix)
		{
			return Engine.Objects.Where(g => g.scene == SceneManager.GetActiveScene() && g.activeInHierarchy && g.name.StartsWith(prefix)).ToArray();
		}

		/// <summary>The screen point of a world point (camera at the origin, size 5).</summary>
		static string Screen(Vector3 w)
		{
			return FormattableString.Invariant($"{375f + w.x * 133.4f:F0} {667f + w.y * 133.4f:F0}");
		}

		static void Until(Play play, int results)
		{
			for (int i = 0; i < 1800 && play.Results.Count < results; i++) Engine.Step();
		}

		/// <summary>Plays a microgame (Easy) from the debug menu with the given input; its result.</summary>
		static bool Played(string scene, params string[] input)
		{
			using (var play = new Play())
			{
				play.StartMicrogame(scene).Do(input);
				Until(play, 1);
				return play.Results[0];
			}
		}

		/// <summary>Each frame, tilts the car toward the x the player picks, until the game ends.</summary>
		static void Steer(Play play, Func<WaveItem[], float> pick)
		{
			Transform car = Seen("Car")[0].transform;
			WaveItem[] items = Seen("Waves")[0].GetComponentsInChildren<WaveItem>(true);
			while (play.Results.Count == 0)
			{
				float x = pick(items.Where(i => i.gameObject.activeSelf && i.transform.position.y > 0.3f).ToArray());
				play.Do(FormattableString.Invariant($"tilt {Mathf.Clamp(x - car.position.x, -1f, 1f):F2} 0 -1"));
			}
		}

		[Fact]
		public void BombWavesIsWonByTiltingUnderEachBallAndAwayFromTheBombs()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0091_BombWaves");
				Camera cam = Seen("Main Camera")[0].GetComponent<Camera>();
				// The falling ball, else the spot farthest from the falling bombs (the view widens after each catch).
				Steer(play, falling => falling.Any(i => i.type == WaveItem.Type.Ball) ? falling.First(i => i.type == WaveItem.Type.Ball).transform.position.x
					: Enumerable.Range(-4, 9).Select(i => i * 0.1f * cam.orthographicSize)
						.OrderByDescending(c => falling.Select(b => Math.Abs(b.transform.position.x - c)).DefaultIfEmpty(9f).Min()).First());
				Assert.Equal(new[] { true }, play.Results);
			}
		}

		[Fact]
		public void VacuumIsWonByHoldingTheBeamOverEachCowOut()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0092_Vacuum");
				for (int game = 0; game < 3; game++)
				{
					play.Do("wait 0.1");
					GameObject[] cows = Seen("Cow").Where(c => c.name != "Cows").ToArray();
					Assert.Equal(game + 1, cows.Length);
					foreach (GameObject cow in cows) play.Do("press " + Screen(cow.transform.position + Vector3.up), "wait 0.6", "release");
					Until(play, game + 1);
					if (game < 2) Assert.True(play.WaitForStart());
				}
				Assert.Equal(new[] { true, true, true }, play.Results);
			}
		}

		[Fact]
		public void ParkIsWonByTurningIntoTheFreeSpace()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0004_Park");
				// The car passes a space every 0.5 s: held from 0.4 s + 0.5 s a space on, it turns into that space.
				int space = int.Parse(Seen("Spot")[0].name.Substring(4));
				play.Do(FormattableString.Invariant($"wait {0.4f + 0.5f * space:F2}"), "press 375 300");
				Until(play, 1);
				Assert.Equal(new[] { true }, play.Results);
			}
		}

		[Fact]
		public void SwingIsWonByTappingAsTheCarStraightensInTheSpace()
		{
			Assert.True(Played("0093_Swing", "wait 2.6", "tap 375 300"));
			Assert.True(Played("0094_Swingv2", "wait 2.6", "tap 375 300"));
		}

		[Fact]
		public void LanesAreWonByChangingLaneBeforeTheTrafficArrives()
		{
			Assert.True(Played("0026_ChangeLanes", "wait 1.8", "tap 100 600"));
			Assert.True(Played("0076_Drive_Portrait", "wait 2.2", "tap 375 600"));
		}

		[Fact]
		public void TiltRollIsWonByTiltingTheBallUpIntoTheGarage()
		{
			Assert.True(Played("0095_TiltRoll", "tilt 0 0.5 -0.87"));
		}

		[Fact]
		public void TiltPassIsWonByTiltingLeftAndOnHardBackRight()
		{
			using (var play = new Play())
			{
				// Easy: PassGameController fires nothing, so the tilt moves nothing and the time runs out.
				play.StartMicrogame("0096_TiltPass").Do("tilt -0.5 0 -0.87", "wait 0.5", "tilt 0 0 -1");
				Until(play, 1);
				Assert.True(play.WaitForStart());
				play.Do("tilt -0.5 0 -0.87", "wait 0.5", "tilt 0 0 -1");
				Until(play, 2);
				Assert.True(play.WaitForStart());
				play.Do("tilt -0.5 0 -0.87", "wait 0.5", "tilt 0.5 0 -0.87", "wait 0.5", "tilt 0 0 -1");
				Until(play, 3);
				Assert.Equal(new[] { false, true, true }, play.Results);
			}
		}

		[Fact]
		public void WrongInputOrNoInputLosesEachMicrogame()
		{
			// The ball left to fall, the car under a bomb, the beam over no cow, the turn at once (the curb), the tap
			// early or late (a corner out), the tap toward the edge and no tap (a crash), the tilt to the side (the ditch).
			Assert.False(Played("0091_BombWaves"));
			using (var play = new Play())
			{
				play.StartMicrogame("0091_BombWaves");
				Steer(play, falling => falling.Where(i => i.type == WaveItem.Type.Bomb).Select(i => i.transform.position.x).DefaultIfEmpty(0f).First());
				Assert.Equal(new[] { false }, play.Results);
			}
			Assert.False(Played("0092_Vacuum", "wait 0.1", "press 375 667", "wait 0.6", "release"));
			Assert.False(Played("0004_Park", "press 375 300"));
			Assert.False(Played("0093_Swing", "wait 2.2", "tap 375 300"));
			Assert.False(Played("0094_Swingv2", "wait 2.9", "tap 375 300"));
			Assert.False(Played("0026_ChangeLanes", "wait 1", "tap 600 600"));
			Assert.False(Played("0076_Drive_Portrait"));
			Assert.False(Played("0095_TiltRoll", "tilt 0.5 0 -0.87"));
			using (var play = new Play())
			{
				// TiltPass, after the Easy game: on Medium the first tilt to the right shuts out the left.
				play.StartMicrogame("0096_TiltPass");
				Until(play, 1);
				Assert.True(play.WaitForStart());
				play.Do("tilt 0.5 0 -0.87", "wait 0.5", "tilt -0.5 0 -0.87", "wait 0.5", "tilt 0 0 -1");
				Until(play, 2);
				Assert.Equal(new[] { false, false }, play.Results);
			}
		}
	}
}
