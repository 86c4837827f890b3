/*
 * Builds the dipstick microgame. The stick sits on the grab layer with a tall trigger collider,
 * and MoveDipWithTouch drags it by touches on that layer. The only win condition fires when the
 * stick's trigger meets something on layer 9, the layer of the Out spot placed above it.
 */
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M15: pull the oil dipstick up until it is out; let go too soon and it sinks back.</summary>
	public static class Dipstick
	{
		[MicrogameScene("0063_Dipstick", Microgame.Category.Maintenance, "Check the oil!")]
		public static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0f, 0f, -10f)), c => c.tag = "MainCamera");
			GameObject game = Go("Microgame");
			GameObject stick = Go("Dipstick", new Vector3(0f, -1f), game.transform);
			stick.layer = Secure.Grab;
			Add<BoxCollider>(stick, b => { b.size = new Vector3(0.4f, 4f, 0.4f); b.isTrigger = true; });
			Add<Rigidbody>(stick, r => r.isKinematic = true);
			// Layer 9 must match the layer passed to Secure.Spot below, and the kinematic
			// rigidbody is what lets this trigger report contact with the spot.
			CollideWithObjCondition pulledOut = Add<CollideWithObjCondition>(stick, c => c.collisionLayers = 1 << 9);
			Secure.Spot("Out", new Vector3(0f, 3.75f), game.transform, 9);
			Add<MoveDipWithTouch>(stick, m =>
			{
				m.layerMask = 1 << Secure.Grab;
				m.condition = pulledOut;
				m.dustyAnim = Add<Animator>(Go("Dust", new Vector3(0f, 1f), game.transform));
				m.myAudioSource = Secure.Sound(stick, "Pull1");
				m.pull1Audio = m.myAudioSource.clip;
				m.pull2Audio = Clip("Pull2");
			});
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = 4f;
				p.winGameEndDelay = 1f;
				p.loseGameEndDelay = 1f;
				p.winConditions = new List<MicrogameCondition> { pulledOut };
				p.loseConditions = new List<MicrogameCondition>();
			});
			Add<ToggleMicrogameDisableables>(game);
		}
	}
}
