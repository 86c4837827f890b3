using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class DragMicrogameTests
	{
		// Screen points (750 x 1334): world (x, y) is (375 + 133.4 x, 667 + 133.4 y).
		const string Up = "press 375 600;move 375 750;move 375 900;release", Down = "press 375 900;move 375 750;move 375 600;release";
		const string WrenchRound = "tap 175 667;tap 375 867;tap 575 667;tap 375 467";
		const string BlackClamp = "press 215 333;move 215 700;move 215 1035;release";

		/// <summary>Press, move halfway (the grab), move on, let go.</summary>
		static string Drag(int x0, int y0, int x1, int y1) { return $"press {x0} {y0};move {(x0 + x1) / 2} {(y0 + y1) / 2};move {x1} {y1};release"; }

		/// <summary>Games of one scene in the debug loop (Easy, Medium, ...), split by '|', each won by its input.</summary>
		[Theory]
		[InlineData("0061_JumpStart", BlackClamp + "|press 535 870;move 535 950;move 535 1035;release;press 535 463;move 535 350;move 535 267;release;" + BlackClamp)]
		[InlineData("0054_Secure", "press 175 867;move 175 600;move 175 267;release;press 375 867;move 375 600;move 375 267;release;press 575 867;move 575 600;move 575 267;release")]
		[InlineData("0062_Hook", "press 375 934;move 450 600;move 508 267;release")]
		[InlineData("0063_Dipstick", "press 375 600;move 375 800;move 375 1000;release")]
		[InlineData("0047_ChangeTire", WrenchRound)]
		[InlineData("0064_ScrewBulb", Down + ";" + Down)]
		[InlineData("0065_Swipes", Up + ";press 500 600;move 350 600;move 200 600;release")]
		public void DragMicrogameIsWonByItsInput(string scene, string games)
		{
			using (var play = new Play())
			{
				play.StartMicrogame(scene);
				foreach (string game in games.Split('|'))
				{
					if (play.Results.Count > 0) Assert.True(play.WaitForStart());
					play.Do(game.Split(';')).Do("wait 1.1");
				}
				Assert.Equal(games.Split('|').Select(g => true), play.Results);
			}
		}

		[Fact]
		public void ClampLetGoSpringsBackToItsOwnStartWhileAnotherIsGrabbed()
		{
			using (var play = new Play())
			{
				// Easy won; on Medium the black clamp and one red clamp are loose.
				play.StartMicrogame("0061_JumpStart").Do(BlackClamp.Split(';')).Do("wait 1.1");
				Assert.True(play.WaitForStart());
				ClampMoveGroup clamps = Object.FindObjectOfType<ClampMoveGroup>();
				Transform red = clamps.isAttached2 ? clamps.hook3.transform : clamps.hook2.transform;
				Vector3 redStart = red.localPosition;
				int redY = (int)Camera.main.WorldToScreenPoint(red.position).y;
				// Pull the black clamp halfway and let go; grab the red one as the black springs back, and let go.
				play.Do(Drag(215, 333, 215, 550).Split(';')).Do(Drag(535, redY, 535, 700).Split(';')).Do("wait 1");
				Assert.True((clamps.hook1.transform.localPosition - new Vector3(0f, -2.5f)).magnitude < 0.01f, clamps.hook1.transform.localPosition.ToString());
				Assert.True((red.localPosition - redStart).magnitude < 0.01f, red.localPosition.ToString());
			}
		}

		[Fact]
		public void EachSwipeTurnsTheBulbOneStepTowardItsSocket()
		{
			using (var play = new Play())
			{
				// Easy: two turns from x -1.5 to the socket at 1.5.
				play.StartMicrogame("0064_ScrewBulb").Do(Down.Split(';')).Do("wait 0.6");
				Assert.Equal(0f, Object.FindObjectOfType<ScrewInputBasedOnDifficulty>().bulbPosition.position.x, 3);
			}
		}

		[Fact]
		public void WrongDragsShortPullsAndTooFewTurnsOrSwipesLoseWhenTimeRunsOut()
		{
			using (var play = new Play())
			{
				string[] scenes = { "0061_JumpStart", "0054_Secure", "0062_Hook", "0063_Dipstick", "0064_ScrewBulb", "0047_ChangeTire", "0065_Swipes" };
				string[] wrong =
				{
					Drag(215, 333, 535, 1035), // the black clamp onto a red terminal
					Drag(175, 867, 175, 267) + ";" + Drag(375, 867, 375, 267), // two hooks of three
					Drag(375, 934, 375, 400), // let go short of the tow eye: the hook swings back
					Drag(375, 600, 375, 800), // the dipstick half out: it sinks back
					Up + ";" + Down, // one turn of two, and a swipe the wrong way
					WrenchRound, // a level up before: Medium wants two rounds
					Up + ";" + Down, // Medium wants three swipes
				};
				// One life a game, and the level up makes the wrench and the swipes Medium.
				var events = scenes.Select(s => s == "0047_ChangeTire" ? ChallengeSet.ChallengeEvent.LevelUp : ChallengeSet.ChallengeEvent.None);
				GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet = new ChallengeSet(8, scenes.Select(s => new Microgame(Scenes.Definitions[s])), events);
				ChallengeManager.Instance.PlayChallengeSet();
				Image hint = null;
				foreach (string input in wrong)
				{
					Assert.True(play.WaitForStart());
					hint = hint ?? Object.FindObjectOfType<ChangeUnscrewButtonSpritesOnLoseCondition>()?.GetComponent<Image>();
					play.Do(input.Split(';'));
				}
				play.Do("wait 6");
				Assert.Equal(scenes.Select(s => false), play.Results);
				Assert.Equal("BulbLoose", hint.sprite.name);
			}
		}
	}
}
