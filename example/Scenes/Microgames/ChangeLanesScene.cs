using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M25 Lanes: three lanes (x -1.5, 0, 1.5), the car in the right one; a tap on the left or right half
	/// of the screen moves it one lane. The car ahead in the middle cuts into the right lane within
	/// 0.5 to 1.5 s and comes down on the player; lasting until the time runs out wins, a crash loses.
	/// </summary>
	public static class ChangeLanesScene
	{
		public const int TrafficLayer = 12;

		[MicrogameScene("0026_ChangeLanes", Microgame.Category.Steering, "Change lanes!")]
		static void Build()
		{
			GameObject game = Drive.Root(new Vector3(0f, 0f, -10f), true);
			GameObject car = Go("Car", new Vector3(1.5f, -3.5f), game.transform);
			var crash = Crash(car);
			Add<TapToMoveLeftRight>(car, t => { t.moveableSpacesLeftRight = 1; t.offsetFromCenter = 1; t.moveAmount = new Vector3(1.5f, 0f, 0f); t.moveTime = 0.2f; });
			GameObject traffic = Go("Traffic", new Vector3(0f, 5f), game.transform);
			Add<MoveForward>(traffic, m => { m.speed = 2f; m.forwardDirection = Vector3.down; });
			GameObject other = Drive.Box("OtherCar", Vector3.zero, new Vector2(0.8f, 1.2f), TrafficLayer, traffic.transform);
			var lanes = Add<TapToMoveLeftRight>(other, t => { t.moveableSpacesLeftRight = 1; t.moveAmount = new Vector3(1.5f, 0f, 0f); t.moveTime = 0.3f; });
			Add<TapToMoveLeftRightAI>(other, a => { a.tapInput = lanes; a.minTime = 0.5f; a.maxTime = 1.5f; a.isRightOnly = true; });
			Road(game, crash);
			Drive.Player(game, 5f, new MicrogameCondition[0], new MicrogameCondition[] { crash }, true);
		}

		/// <summary>The player's car body: a crash into traffic is the lose condition.</summary>
		public static MicrogameCondition Crash(GameObject car)
		{
			Add<BoxCollider>(car, b => b.size = new Vector3(0.8f, 1.2f, 1f));
			Add<Rigidbody>(car, r => r.isKinematic = true);
			return Add<CollideWithObjCondition2>(car, c => c.collisionLayers = 1 << TrafficLayer);
		}

		/// <summary>The road scrolls down under the cars and stops at a crash.</summary>
		public static void Road(GameObject game, MicrogameCondition crash)
		{
			GameObject road = Go("Road", game.transform);
			var tiles = new Transform[3];
			for (int i = 0; i < 3; i++) tiles[i] = Go("RoadTile" + i, new Vector3(0f, 10f * i), road.transform).transform;
			var scroll = Add<BackgroundCirculationDownDirection>(road, b => { b.backgroundChildren = tiles; b.backgroundSpeed = 6f; b.loopLength = 10f; b.isDown = true; });
			Add<StopBackgroundCirculationWhenConditionMet>(road, s => { s.conditions = new[] { crash }; s.bgMove = scroll; });
		}
	}
}
