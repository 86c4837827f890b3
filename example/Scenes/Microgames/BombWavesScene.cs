/*
 * Builds the bomb-wave microgame: a tilting car on the catch layer, a wide ground on the ground
 * layer, and ball and bomb templates that know both layers. A BombWaves controller holds the
 * camera, the templates, the scenery, the tilt bounds, the sounds and the conditions it triggers.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M9 Bomb waves: tilt the car under the falling ball of each wave and away from the bombs; five
	/// catches win, a ball on the ground or a bomb on the car loses. The view zooms out after each catch.
	/// </summary>
	public static class BombWavesScene
	{
		/// <summary>
		/// These are user layers; as masks they are 1 &lt;&lt; 8 = 256 and 1 &lt;&lt; 9 = 512.
		/// </summary>
		const int CatchLayer = 8, GroundLayer = 9;

		[MicrogameScene("0091_BombWaves", Microgame.Category.Steering, "Catch the balls!")]
		static void Build()
		{
			// Tagged MainCamera so that Camera.main finds it.
			Camera cam = Add<Camera>(Go("Main Camera", new Vector3(0f, 2f, -10f)), c => c.tag = "MainCamera");
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("Lose", game.transform);
			GameObject car = Go("Car", game.transform);
			car.layer = CatchLayer;
			// The box sits 0.35 above the car's origin.
			Add<BoxCollider2D>(car, b => { b.offset = new Vector2(0f, 0.35f); b.size = new Vector2(0.8f, 0.4f); });
			// The car moves between x = -2.4 and 2.4, and BombWaves gets this component for those
			// bounds.
			var tilt = Add<TiltToMoveLeftRight>(car, t => { t.xAxisBoundsLeft = -2.4f; t.xAxisBoundsRight = 2.4f; t.smoothTime = 0.1f; });
			GameObject ground = Go("Ground", new Vector3(0f, -1.3f), game.transform);
			ground.layer = GroundLayer;
			// The ground is 200 units wide, against the car's range of 2.4 either side.
			Add<BoxCollider2D>(ground, b => b.size = new Vector2(200f, 2f));
			GameObject waves = Go("Waves", game.transform);
			Transform sounds = Go("Sounds", game.transform).transform;
			WaveItem Item(string name, WaveItem.Type type)
			{
				GameObject go = Go(name, waves.transform);
				Add<CircleCollider2D>(go, c => { c.radius = 0.2f; c.isTrigger = true; });
				// A kinematic Rigidbody2D lets the trigger colliders report contacts while they
				// move without physics.
				Add<Rigidbody2D>(go, r => r.isKinematic = true);
				return Add<WaveItem>(go, w =>
				{
					w.type = type;
					// Each mask names one layer, matching the layers set on the ground and the
					// car.
					w.groundLayers = 1 << GroundLayer;
					w.catchLayers = 1 << CatchLayer;
					w.anim = go.AddComponent<Animator>();
					w.myAudioSource = Drive.Sound(name + "Explode", go.transform);
				});
			}
			Add<BombWaves>(waves, b =>
			{
				b.zPosition = car.transform;
				b.referenceCam = cam;
				b.ballTemplate = Item("Ball", WaveItem.Type.Ball);
				b.bombTemplate = Item("Bomb", WaveItem.Type.Bomb);
				b.road = Go("Road", game.transform).transform;
				b.background = Go("Background", game.transform).transform;
				b.tiltBounds = tilt;
				b.carAmbianceAudio = Drive.Sound("CarAmbiance", sounds);
				b.ballCatchAudio = Drive.Sound("BallCatch", sounds);
				b.ballCatchCheerAudio = Drive.Sound("BallCatchCheer", sounds);
				b.ballHitGroundAudio = Drive.Sound("BallHitGround", sounds);
				b.bombDodgeAudio = Drive.Sound("BombDodge", sounds);
				b.carExplodeAudio = Drive.Sound("CarExplode", sounds);
				b.winCondition = win;
				b.loseCondition = lose;
				b.timeBeforeFirstWave = 1f;
				b.objectStartSpeed = 5f;
			});
			Drive.Player(game, 26f, new MicrogameCondition[] { win }, new MicrogameCondition[] { lose });
		}
	}
}
