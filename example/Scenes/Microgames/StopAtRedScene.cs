/*
 * Builds the stop at red scene: four traffic lights, each with three lamp children and a white
 * line trigger, and a kinematic car driving up at speed 2 from y -4.5.
 * TrafficLightControllerStopAtRed gets all four lights, per-difficulty delays and the win and lose
 * conditions.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M3 Stop at the red light: the car drives up through four lights; tap once the light it must stop at
	/// has left green, before the car crosses its white line.
	/// </summary>
	public static class StopAtRedScene
	{
		[MicrogameScene("0008_StopAtRed", Microgame.Category.Safety, "Stop at the red light!")]
		static void Build()
		{
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("Lose", game.transform);
			// A light sits at x 1.5; its white line is at local (-1.5, -0.5), world x 0 in the
			// car's column.
			TrafficLight Light(string name, float y)
			{
				GameObject go = Go(name, new Vector3(1.5f, y, 0), game.transform);
				return Add<TrafficLight>(go, l =>
				{
					l.redLight = Go("Red", go.transform);
					l.yellowLight = Go("Yellow", go.transform);
					l.greenLight = Go("Green", go.transform);
					l.whiteLineTrigger = Add<TriggerEvent>(Go("WhiteLine", new Vector3(-1.5f, -0.5f, 0), go.transform));
					// The line is 3 wide and 0.1 tall, spanning x -1.5 to 1.5 across the car's
					// path.
					l.whiteLineTrigger.GetComponent<BoxCollider>().size = new Vector3(3f, 0.1f, 1f);
				});
			}
			// Lights at y -2.5, -0.5, 1.5 and 3.5 put their lines at -3, -1, 1 and 3.
			TrafficLight start = Light("StartingLight", -2.5f), close = Light("CloseLight", -0.5f), middle = Light("MiddleLight", 1.5f), far = Light("FarLight", 3.5f);
			GameObject car = Go("Car", new Vector3(0, -4.5f, 0), game.transform);
			Add<BoxCollider>(car, c => c.size = new Vector3(0.6f, 1f, 1f));
			Add<Rigidbody>(car, r => r.isKinematic = true);
			Add<MoveForward>(car, m => { m.speed = 2f; m.forwardDirection = Vector3.up; });
			Add<TrafficLightControllerStopAtRed>(Go("Controller", game.transform), t =>
			{
				t.startingLight = start;
				t.closeLight = close;
				t.middleLight = middle;
				t.farLight = far;
				// The delays shrink with difficulty: 0.3, 0.2, 0.1.
				t.lightDelayEasy = 0.3f;
				t.lightDelayMedium = 0.2f;
				t.lightDelayHard = 0.1f;
				t.winCondition = win;
				t.loseCondition = lose;
			});
			Microgame(game, 5f, new MicrogameCondition[] { win }, new MicrogameCondition[] { lose }, true);
		}
	}
}
