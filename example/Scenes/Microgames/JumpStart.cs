/*
 * Builds the jump start scene: a camera and a "Microgame" root holding two cables, each carrying
 * terminal spots and draggable clamps with jaws. ClampMoveGroup drives the three clamps and their
 * jaws, and JumpStartGameController gets the clamps and ropes. One manually triggered condition is
 * ClampMoveGroup's winCondition and the player's only win condition. Components are added in an
 * order the code relies on.
 */
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M5: clamp the black cable onto its terminal; on Medium one red clamp, on Hard both, must first be
	/// dragged onto theirs (JumpStartGameController places them).
	/// </summary>
	public static class JumpStart
	{
		[MicrogameScene("0061_JumpStart", Microgame.Category.Maintenance, "Jump start!")]
		public static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0f, 0f, -10f)), c => c.tag = "MainCamera");
			GameObject game = Go("Microgame");
			// This one condition is shared by ClampMoveGroup and MicrogamePlayer; the lose list
			// stays empty.
			ManuallyTriggeredCondition started = Add<ManuallyTriggeredCondition>(game);
			Transform black = Go("BlackCable", new Vector3(-1.2f, 0f), game.transform).transform;
			Transform red = Go("RedCable", new Vector3(1.2f, 0f), game.transform).transform;
			// Terminal and clamp layers pair up: black uses 9, both red use 10. Either red clamp
			// touching either red terminal therefore meets its condition.
			Secure.Spot("BlackTerminal", new Vector3(0f, 2.76f), black, 9);
			Secure.Spot("RedTerminal1", new Vector3(0f, 2.76f), red, 10);
			Secure.Spot("RedTerminal2", new Vector3(0f, -3f), red, 10);
			// Clamps sit at local x 0 on their cable. RedClamp1 (y 2.76) and RedClamp2 (y -3)
			// start on the same local points as their terminals, while the black clamp starts at
			// -2.5, below its terminal at 2.76.
			GameObject Clamp(string name, Transform cable, float y) { return Go(name, new Vector3(0f, y), cable); }
			GameObject clampBlack = Clamp("BlackClamp", black, -2.5f), clampRed1 = Clamp("RedClamp1", red, 2.76f), clampRed2 = Clamp("RedClamp2", red, -3f);
			GameObject anchor = Go("Anchor", new Vector3(0f, -4.5f), black);
			GameObject ropeBlack = Go("BlackRope", game.transform), ropeRed = Go("RedRope", game.transform);
			// The black rope spans from the anchor (local y -4.5 on the black cable) to the black
			// clamp; the red rope gets both red clamps.
			Add<BlackRopeScale>(ropeBlack, r => { r.startTransformPosition = anchor.transform; r.endTransformPosition = clampBlack.transform; });
			Add<RedRopeScale>(ropeRed, r => { r.redRope1 = clampRed1.transform; r.redRope2 = clampRed2.transform; });
			// Each call makes a new Jaw child 0.3 above the given clamp, so each clamp gets
			// exactly one jaw.
			RotateToFaceTouch2 Jaw(GameObject clamp) { return Add<RotateToFaceTouch2>(Go("Jaw", new Vector3(0f, 0.3f), clamp.transform)); }
			Add<ClampMoveGroup>(game, m =>
			{
				m.winCondition = started;
				// 1 << 8 = 256, the Grab layer that Secure.Hook puts each clamp on below.
				m.layerMask = 1 << Secure.Grab;
				(m.pivot1, m.pivot2, m.pivot3) = (Jaw(clampBlack), Jaw(clampRed1), Jaw(clampRed2));
				(m.hook1, m.hook2, m.hook3) = (Add<MoveWithTouch2>(clampBlack), Add<MoveWithTouch2>(clampRed1), Add<MoveWithTouch2>(clampRed2));
				m.hookAttachCondition1 = Secure.Hook(clampBlack, 9);
				m.hookAttachCondition2 = Secure.Hook(clampRed1, 10);
				m.hookAttachCondition3 = Secure.Hook(clampRed2, 10);
				// Both sounds are AudioSources on the root with playOnAwake off.
				m.stretchCordSound = Secure.Sound(game, "StretchCord");
				m.springRecoilSound = Secure.Sound(game, "SpringRecoil");
			});
			Add<JumpStartGameController>(game, j =>
			{
				(j.clamp_black, j.clamp_red1, j.clamp_red2) = (clampBlack, clampRed1, clampRed2);
				(j.rope_black, j.rope_red) = (ropeBlack, ropeRed);
				(j.rope_red1, j.rope_red2) = (clampRed1.transform, clampRed2.transform);
			});
			// After the game's scripts: their Start runs before the difficulty is set and before they are switched off.
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = 5f;
				p.winGameEndDelay = 1f;
				p.loseGameEndDelay = 1f;
				p.winConditions = new List<MicrogameCondition> { started };
				p.loseConditions = new List<MicrogameCondition>();
			});
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<ToggleMicrogameDisableables>(game);
		}
	}
}
