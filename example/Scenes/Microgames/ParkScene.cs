using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M21 Top-down parking: the car drives up the lane (x -1.2) past four spaces on the right (y -2.2,
	/// -0.7, 0.8, 2.3); holding turns it right and slows it, letting go straightens it. Into the free
	/// space wins; a parked car, a car in the lane or the curb loses. Harder: more cars, a blocked lane.
	/// </summary>
	public static class ParkScene
	{
		const int SpotLayer = 11, CarLayer = 12;

		[MicrogameScene("0004_Park", Microgame.Category.Parking, "Park it!")]
		static void Build()
		{
			GameObject game = Drive.Root(new Vector3(0f, 0f, -10f));
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			var spots = new GameObject[4];
			var cars = new GameObject[7];
			for (int i = 0; i < 4; i++)
			{
				float y = -2.2f + 1.5f * i;
				GameObject space = Go("Space" + i, new Vector3(1.3f, y), game.transform);
				Add<SpriteRenderer>(space);
				spots[i] = Drive.Box("Spot" + i, Vector3.zero, new Vector2(0.3f, 0.3f), SpotLayer, space.transform, true);
				cars[i] = Drive.Box("ParkedCar" + i, new Vector3(1.3f, y), new Vector2(1f, 0.6f), CarLayer, game.transform);
				if (i > 0) cars[3 + i] = Drive.Box("LaneCar" + (3 + i), new Vector3(-1.2f, y), new Vector2(0.6f, 1f), CarLayer, game.transform);
			}
			Drive.Box("Curb", new Vector3(2.3f, 0f), new Vector2(0.4f, 12f), CarLayer, game.transform);
			Add<ParkingSpotBasedOnDifficulty>(game, p => { p.parkingSpots = spots; p.carsObstacles = cars; });
			GameObject car = Drive.Box("Car", new Vector3(-1.2f, -4.2f), new Vector2(0.5f, 0.5f), 0, game.transform);
			Add<Rigidbody>(car, r => r.isKinematic = true);
			var rotate = Add<TouchAndHoldToRotate>(car, r => { r.initRotVelocity = -2f; r.angleLimit = -90f; });
			var move = Add<MoveForwardLocalSpace>(car, m => { m.speed = 3f; m.forwardDirection = Vector3.up; });
			Add<AdjustMoveLocalSpeedWhenRotate>(car, a => { a.rotate = rotate; a.moveLocal = move; });
			Add<StopCarOnWinCondition>(car);
			var parked = Add<CollideWithObjCondition>(car, c => c.collisionLayers = 1 << SpotLayer);
			var crashed = Add<CollideWithObjCondition2>(car, c => c.collisionLayers = 1 << CarLayer);
			Drive.Player(game, 5f, new MicrogameCondition[] { parked }, new MicrogameCondition[] { crashed });
		}
	}
}
