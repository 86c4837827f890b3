using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TapMicrogameTests
	{
		/// <summary>
		/// Plays a microgame from the debug menu, one round a " // " part (Easy, Medium, ...), each to the
		/// next start. Lines are typed; `until NAME` watches (at most 10 s) for that object to show.
		/// </summary>
		static List<bool> Results(string scene, string rounds)
		{
			using (var play = new Play())
			{
				play.StartMicrogame(scene);
				foreach (string round in rounds.Split(" // "))
				{
					foreach (string line in round.Split('|'))
					{
						if (!line.StartsWith("until ")) play.Do(line);
						for (int i = 0; i < 600 && line.StartsWith("until ") && !Engine.Objects.Any(g => g.name == line.Substring(6) && g.activeInHierarchy); i++) Engine.Step();
					}
					play.WaitForStart();
				}
				return play.Results;
			}
		}

		[Theory]
		[InlineData("0001_HandPump", "press 375 900|move 375 700|wait 0.1|move 375 900|wait 0.1|move 375 700|wait 0.1|move 375 900|wait 0.1|move 375 700|release")]
		[InlineData("0002_FootPump", "tap 375 400|wait 0.1|tap 375 400|wait 0.1|tap 375 400")]
		[InlineData("0003_AutoPump", "wait 2.3|tap 375 400")]
		[InlineData("0007_GreenLight", "until Green|tap 375 400")]
		[InlineData("0008_StopAtRed", "until Yellow|tap 375 400")]
		[InlineData("0009_Honk", "wait 3.2|tap 375 400|wait 0.47|tap 375 400|wait 0.47|tap 375 400")]
		[InlineData("0010_LineItUp", "wait 2.6|tap 375 400")]
		[InlineData("0011_Coolant", "wait 1.45|tap 375 400")]
		[InlineData("0005_BackUpv1", "until OKGesture|tap 375 400")]
		[InlineData("0006_BackUpv2", "until OKGesture|tap 375 400")]
		public void RightTapsWinOnEasy(string scene, string input)
		{
			Assert.Equal(new[] { true }, Results(scene, input));
		}

		[Fact]
		public void WrongOrLateTapsLose()
		{
			// Three stomps fill an Easy tire, not a Medium one.
			Assert.Equal(new[] { false, false }, Results("0002_FootPump", "tap 375 400|wait 0.1|tap 375 400 // tap 375 400|wait 0.1|tap 375 400|wait 0.1|tap 375 400"));
			// No tap in the window after full: the tire pops.
			Assert.Equal(new[] { false }, Results("0003_AutoPump", "wait 0.1"));
			// On red; then after Medium's 0.6 s of green.
			Assert.Equal(new[] { false, false }, Results("0007_GreenLight", "tap 375 400 // until Green|wait 0.7|tap 375 400"));
			// Stopping while the light ahead is green; then driving through the red.
			Assert.Equal(new[] { false, false }, Results("0008_StopAtRed", "tap 375 400 // wait 0.1"));
			// A gap of 0.3 s where the goose left 0.5 s.
			Assert.Equal(new[] { false }, Results("0009_Honk", "wait 3.2|tap 375 400|wait 0.3|tap 375 400|wait 0.47|tap 375 400"));
			// Short of the spot; then 0.5 past its middle, inside Easy's spot but not Medium's.
			Assert.Equal(new[] { false, false }, Results("0010_LineItUp", "wait 2|tap 375 400 // wait 3|tap 375 400"));
			// Before the coolant pours; then no tap until it overflows.
			Assert.Equal(new[] { false, false }, Results("0011_Coolant", "tap 375 400 // wait 0.1"));
			// Before the friend's OK (the friend asks what); then no tap until the car hits the curb / parked car.
			Assert.Equal(new[] { false, false }, Results("0005_BackUpv1", "wait 1|tap 375 400 // wait 0.1"));
			Assert.Equal(new[] { false }, Results("0006_BackUpv2", "wait 0.1"));
		}
	}
}
