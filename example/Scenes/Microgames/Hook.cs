using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M7: drag the crane's hook onto the car's tow eye; let go elsewhere and it swings back.</summary>
	public static class Hook
	{
		[MicrogameScene("0062_Hook", Microgame.Category.Safety, "Hook it!")]
		public static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0f, 0f, -10f)), c => c.tag = "MainCamera");
			GameObject game = Go("Microgame");
			RotateToFaceTouch crane = Add<RotateToFaceTouch>(Go("Crane", new Vector3(0f, 4f), game.transform));
			GameObject hook = Go("Hook", new Vector3(0f, 2f), game.transform);
			MoveWithTouch follow = Add<MoveWithTouch>(hook);
			CollideWithObjCondition hooked = Secure.Hook(hook, 9);
			Secure.Spot("TowEye", new Vector3(1f, -3f), game.transform, 9);
			// Below the hook, so that on start it locks the hook and crane again after they are switched on.
			Add<HookMoveWithTouch>(Go("HookControl", game.transform), h =>
			{
				h.pivot = crane;
				h.hook = follow;
				h.hookAttachCondition = hooked;
				h.layerMask = 1 << Secure.Grab;
			});
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = 4f;
				p.winGameEndDelay = 1f;
				p.loseGameEndDelay = 1f;
				p.winConditions = new List<MicrogameCondition> { hooked };
				p.loseConditions = new List<MicrogameCondition>();
			});
			Add<ToggleMicrogameDisableables>(game);
		}
	}
}
