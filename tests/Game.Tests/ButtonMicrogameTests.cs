/*
 * Plays six button-driven microgames from the debug menu through a Play session. Each test finds
 * the right button from what the screen shows and then checks the recorded result. Small helpers
 * look up objects by name, list the buttons a game shows, read a button's picture and turn a z
 * rotation into a signed angle. One test loses every game in turn, with a wrong press or by
 * waiting.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>M13, M18, M19, M20 and M24 played from the debug menu, as a person at the screen would.</summary>
	public class ButtonMicrogameTests
	{
		static GameObject Named(string name) { return Engine.Objects.First(g => g.name == name); }

		/// <summary>
		/// The names come from the game objects of the found components of type T, so a "click" on
		/// one of them presses that button.
		/// </summary>
		static GameObject[] Shown<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Select(c => c.gameObject).ToArray(); }

		/// <summary>The picture on a car or icon button: its first child's Image.</summary>
		static Image Picture(GameObject button) { return button.transform.GetChild(0).GetComponent<Image>(); }

		/// <summary>
		/// Maps localEulerAngles.z from 0..360 to -180..180, so 350 becomes -10, and the needle and
		/// the mark can be compared across zero.
		/// </summary>
		static float Angle(Transform t) { float z = t.localEulerAngles.z; return z > 180 ? z - 360 : z; }

		static void Won(Play play, params string[] lines)
		{
			// Waits 2 s after the input, then expects exactly one result, and that result must be
			// a win.
			play.Do(lines).Do("wait 2");
			Assert.Equal(new[] { true }, play.Results);
		}

		[Fact]
		public void ParkingMeterTakesMaxTimeThenTheTicket()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0081_ParkingMeter");
				Assert.Equal("Buy Max Time", Named("InstructionText").GetComponent<TMP_Text>().text);
				// Buys until the readout says MAX, but at most five times, so a meter that never
				// fills still ends the loop.
				for (int i = 0; i < 5 && Named("BoughtTime").GetComponent<TMP_Text>().text != "MAX"; i++) play.Do("click BuyTimeButton");
				Won(play, "click BuyTicketButton");
			}
		}

		[Fact]
		public void FindCarv1IsWonByTappingTheCarShownBetweenGames()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0082_FindCarv1");
				Color shown = Named("InstructionImage").GetComponent<Image>().color;
				// Single throws unless exactly one shown car has a picture in the instruction
				// image's color.
				Won(play, "click " + Shown<CheckIfClickRightButton>().Single(c => Picture(c).color == shown).name);
			}
		}

		[Fact]
		public void FindCarv2IsWonByTappingTheCarThatAnswersTheKey()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0012_FindCarv2").Do("click KeyButton", "wait 1");
				Won(play, "click " + GameObject.FindGameObjectWithTag("WinButton").name);
			}
		}

		[Fact]
		public void SpotIconIsWonByTappingTheIconShownBetweenGames()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0083_SpotIcon");
				Sprite shown = Named("InstructionImage").GetComponent<Image>().sprite;
				Won(play, "click " + Shown<PressButtonCheck>().Single(b => Picture(b).sprite == shown).name);
			}
		}

		[Fact]
		public void SwatIsWonBySwattingAllFourBugs()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0035_Swat");
				Won(play, "click Bug1", "click Bug2", "click Bug3", "click Bug4");
			}
		}

		[Fact]
		public void NeedleIsWonByHoldingItOnTheMarkUntilTheCheck()
		{
			using (var play = new Play())
			{
				play.StartMicrogame("0084_Needle");
				Transform needle = Named("NeedlePivot").transform;
				float mark = Angle(Engine.Objects.First(g => g.name.StartsWith("Mark") && g.activeInHierarchy).transform);
				// Hold while the needle is short of the mark, let go once past it.
				for (int i = 0; i < 300 && play.Results.Count == 0; i++) play.Do(Angle(needle) > mark ? "press 375 600" : "release");
				Assert.Equal(new[] { true }, play.Results);
			}
		}

		[Fact]
		public void WrongButtonsAndTimeoutsLose()
		{
			using (var play = new Play())
			{
				// Each game's own result; Stop then ends the debug loop's next round too.
				bool Result(string scene, Func<string> input)
				{
					int results = play.Results.Count;
					// input is called only after the scene has started, so lambdas that read the
					// instruction image see the current game.
					play.StartMicrogame(scene).Do(input());
					// Waits in 0.02 s steps, up to 600 of them (12 s), until a new result is
					// recorded.
					for (int i = 0; i < 600 && play.Results.Count == results; i++) play.Do("wait 0.02");
					bool won = play.Results[results];
					play.Do("click Stop", "wait 1");
					return won;
				}
				Image shown() { return Named("InstructionImage").GetComponent<Image>(); }
				// new bool[6] is six false values, so every game must be lost.
				Assert.Equal(new bool[6], new[]
				{
					Result("0081_ParkingMeter", () => "click BuyTicketButton"),
					Result("0082_FindCarv1", () => "click " + Shown<CheckIfClickRightButton>().First(c => Picture(c).color != shown().color).name),
					Result("0012_FindCarv2", () => "click KeyButton"),
					Result("0083_SpotIcon", () => "click " + Shown<PressButtonCheck>().First(b => Picture(b).sprite != shown().sprite).name),
					Result("0035_Swat", () => "click Bug1"),
					Result("0084_Needle", () => "wait 1"),
				});
			}
		}
	}
}
