using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M25 Lanes, portrait: two lanes (x -0.8, 0.8), the car on the right; traffic comes down the
	/// right lane, the first car sooner the harder the game. Any tap moves the car to the left lane,
	/// where it gains on the traffic. Lasting until the time runs out wins, a crash loses.
	/// </summary>
	public static class DrivePortraitScene
	{
		[MicrogameScene("0076_Drive_Portrait", Microgame.Category.Steering, "Overtake!")]
		static void Build()
		{
			GameObject game = Drive.Root(new Vector3(0f, 0f, -10f), true);
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			GameObject player = Go("Player", new Vector3(0f, -3.5f), game.transform);
			Add<MoveForward>(player, m => m.forwardDirection = Vector3.up);
			Add<ChangeSpeedAccordingLane>(player, c => { c.carTransform = player.transform; c.changedLanesSpeed = 0.5f; });
			GameObject car = Go("Car", new Vector3(0.8f, 0f), player.transform);
			var crash = ChangeLanesScene.Crash(car);
			Add<TapFullScreenToMoveLeftOrRight>(car, t => { t.moveAmount = new Vector3(1.6f, 0f, 0f); t.moveTime = 0.2f; t.leftMove = true; });
			GameObject traffic = Go("Traffic", new Vector3(0.8f, 6f), game.transform);
			for (int i = 0; i < 3; i++)
			{
				GameObject other = Drive.Box("OtherCar" + i, Vector3.zero, new Vector2(0.8f, 1.2f), ChangeLanesScene.TrafficLayer, traffic.transform);
				Add<MoveForward>(other, m => m.forwardDirection = Vector3.down);
			}
			Add<GenerateObstaclesBasedOnDifficulty>(traffic, g =>
			{
				g.baseTimeEasy = 1.5f;
				g.baseTimeMid = 1f;
				g.baseTimeHard = 0.5f;
				g.obstacleTransform = traffic.transform;
				g.enemySpeed = 5f;
			});
			ChangeLanesScene.Road(game, crash);
			Drive.Player(game, 5f, new MicrogameCondition[0], new MicrogameCondition[] { crash }, true);
		}
	}
}
