using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M6: drag each of the three rope hooks from its pivot down onto a tie-down; all three must hold.</summary>
	public static class Secure
	{
		/// <summary>The layer the drag scripts raycast for; tie-downs and terminals lie on others.</summary>
		public const int Grab = 8;

		/// <summary>A draggable hook: a trigger box on the Grab layer, moved by a kinematic body, met on touching targetLayer.</summary>
		public static CollideWithObjCondition Hook(GameObject go, int targetLayer)
		{
			go.layer = Grab;
			Add<BoxCollider>(go, b => { b.size = new Vector3(0.6f, 0.6f, 0.6f); b.isTrigger = true; });
			Add<Rigidbody>(go, r => r.isKinematic = true);
			return Add<CollideWithObjCondition>(go, c => c.collisionLayers = 1 << targetLayer);
		}

		/// <summary>A spot a hook is dragged onto.</summary>
		public static GameObject Spot(string name, Vector3 position, Transform parent, int layer)
		{
			GameObject go = Go(name, position, parent);
			go.layer = layer;
			Add<BoxCollider>(go, b => b.size = new Vector3(0.6f, 0.6f, 0.6f));
			return go;
		}

		public static AudioSource Sound(GameObject go, string clip)
		{
			return Add<AudioSource>(go, a => { a.clip = Clip(clip); a.playOnAwake = false; });
		}

		[MicrogameScene("0054_Secure", Microgame.Category.Safety, "Secure the load!")]
		public static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0f, 0f, -10f)), c => c.tag = "MainCamera");
			GameObject game = Go("Microgame");
			var pivots = new RotateToFaceTouch2[3];
			var hooks = new MoveWithTouch2[3];
			var holds = new CollideWithObjCondition[3];
			var idles = new Animator[3];
			for (int i = 0; i < 3; i++)
			{
				// Hooks sit at local x 0, so MoveWithTouch2 puts them right under the finger.
				Transform rope = Go("Rope" + (i + 1), new Vector3(1.5f * i - 1.5f, 0f), game.transform).transform;
				pivots[i] = Add<RotateToFaceTouch2>(Go("Pivot", new Vector3(0f, 3.5f), rope));
				GameObject hook = Go("Hook", new Vector3(0f, 1.5f), rope);
				hooks[i] = Add<MoveWithTouch2>(hook);
				idles[i] = Add<Animator>(hook);
				holds[i] = Hook(hook, 9);
				Spot("TieDown", new Vector3(0f, -3f), rope, 9);
			}
			Add<ManageRopePivotGroup>(game, m =>
			{
				m.layerMask = 1 << Grab;
				(m.pivot1, m.pivot2, m.pivot3) = (pivots[0], pivots[1], pivots[2]);
				(m.hook1, m.hook2, m.hook3) = (hooks[0], hooks[1], hooks[2]);
				(m.hookAttachCondition1, m.hookAttachCondition2, m.hookAttachCondition3) = (holds[0], holds[1], holds[2]);
				(m.animator1, m.animator2, m.animator3) = (idles[0], idles[1], idles[2]);
				m.stretchCordSound = Sound(game, "StretchCord");
				m.springRecoilSound = Sound(game, "SpringRecoil");
			});
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = 6f;
				p.winGameEndDelay = 1f;
				p.loseGameEndDelay = 1f;
				p.allWinConditionsMustBeMet = true;
				p.winConditions = holds.ToList<MicrogameCondition>();
				p.loseConditions = new List<MicrogameCondition>();
			});
			Add<ToggleMicrogameDisableables>(game);
		}
	}
}
