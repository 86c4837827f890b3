using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M16: turn the wrench round its nut, touching the left, top and right of the circle once (Easy),
	/// twice (Medium) or three times (Hard), then back down.
	/// </summary>
	public static class ChangeTire
	{
		[MicrogameScene("0047_ChangeTire", Microgame.Category.Maintenance, "Loosen the nut!")]
		public static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0f, 0f, -10f)), c => c.tag = "MainCamera");
			GameObject game = Go("Microgame");
			Collider Mark(string name, float x, float y)
			{
				return Add<BoxCollider>(Go(name, new Vector3(x, y), game.transform), b => { b.size = new Vector3(0.5f, 0.5f, 0.5f); b.isTrigger = true; });
			}
			// The wrench turns about the nut; its round collider is where a touch turns it.
			GameObject wrench = Go("Wrench", game.transform);
			wrench.layer = Secure.Grab;
			Add<SphereCollider>(wrench, s => s.radius = 2.2f);
			// A touch turns it only on the frame it begins; at 60 x 1/60 s that turn goes all the way to the touched side.
			Add<RotateWithTouch>(wrench, r => { r.layerMask = 1 << Secure.Grab; r.rotateSpeed = 60f; });
			GameObject head = Go("Head", new Vector3(0f, -1.5f), wrench.transform);
			Add<BoxCollider>(head, b => { b.size = new Vector3(0.4f, 0.4f, 0.4f); b.isTrigger = true; });
			Add<Rigidbody>(head, r => r.isKinematic = true);
			ManuallyTriggeredCondition loosened = Add<ManuallyTriggeredCondition>(game);
			Add<WrenchMovementBasedOnDifficulty>(head, w =>
			{
				w.winCondition = loosened;
				w.wrenchPivot = wrench.transform;
				w.leftCollider = Mark("Left", -1.5f, 0f);
				w.topCollider = Mark("Top", 0f, 1.5f);
				w.rightCollider = Mark("Right", 1.5f, 0f);
				w.downCollider = Mark("Down", 0f, -1.5f);
			});
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = 5f;
				p.winGameEndDelay = 1f;
				p.loseGameEndDelay = 1f;
				p.winConditions = new List<MicrogameCondition> { loosened };
				p.loseConditions = new List<MicrogameCondition>();
			});
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<ToggleMicrogameDisableables>(game);
		}
	}
}
