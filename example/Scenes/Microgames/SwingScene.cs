using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M23 Swing into the space: the car drives straight through the space (centre (0.5, 1.5), 1 x 1.6)
	/// and turns from its slant to straight as it nears the centre, then slants out again. A tap stops
	/// it: all four corners inside the space win, else it loses. The car reaches the centre about 2.6 s
	/// after the start.
	/// </summary>
	public static class SwingScene
	{
		[MicrogameScene("0093_Swing", Microgame.Category.Parking, "Stop in the space!")]
		static void Build()
		{
			Car(false);
		}

		/// <summary>The scene; the second version comes from the right and is checked by a BoundsChecker.</summary>
		public static void Car(bool fromRight)
		{
			GameObject game = Drive.Root(new Vector3(0f, 0f, -10f));
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("Lose", game.transform);
			GameObject space = Go("Space", new Vector3(0.5f, 1.5f), game.transform);
			var spaceBox = Add<BoxCollider2D>(space, b => b.size = new Vector2(1f, 1.6f));
			Transform start = Go("StartRotation", game.transform).transform;
			start.localRotation = Quaternion.Euler(0f, 0f, fromRight ? 60f : -60f);
			Transform end = Go("EndRotation", game.transform).transform;
			GameObject car = Go("Car", new Vector3(fromRight ? 3f : -2f, -3f), game.transform);
			car.transform.localRotation = start.localRotation;
			var corners = new Transform[4];
			for (int i = 0; i < 4; i++) corners[i] = Go("Corner" + i, new Vector3(i < 2 ? -0.35f : 0.35f, i % 2 == 0 ? -0.6f : 0.6f), car.transform).transform;
			var move = Add<MoveForwardThroughPoint>(car, m => { m.speed = 2f; m.targetPoint = space.transform; m.autoStart = fromRight; });
			var rotate = Add<RotateTowardsObject>(car, r => { r.targetObject = space.transform; r.startRotation = start; r.endRotation = end; r.autoStart = fromRight; });
			if (fromRight)
			{
				Add<BoundsChecker>(car, b =>
				{
					b.disableables = new MonoBehaviour[] { move, rotate };
					b.pointsToCheck = corners;
					b.targetCollider = spaceBox;
					b.winCondition = win;
					b.loseCondition = lose;
				});
			}
			else
			{
				Add<TheRotatingCar>(car, t =>
				{
					t.move = move;
					t.rotate = rotate;
					t.carCorners = corners;
					t.parkingSpaceCollider = spaceBox;
					t.winCondition = win;
					t.loseCondition = lose;
				});
			}
			Drive.Player(game, 4f, new MicrogameCondition[] { win }, new MicrogameCondition[] { lose });
		}
	}
}
