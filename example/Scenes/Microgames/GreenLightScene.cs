/*
 * Builds the green-light microgame. TrafficLightController gets red, yellow and green child
 * objects, a green time for each difficulty and both conditions, and the Microgame helper makes a
 * 5-beat game from them.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M2 Green light: after a red of 1-2 s the light turns green; tap while it is green.</summary>
	public static class GreenLightScene
	{
		[MicrogameScene("0007_GreenLight", Microgame.Category.Focus, "Go on green!")]
		static void Build()
		{
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("Lose", game.transform);
			GameObject light = Go("TrafficLight", game.transform);
			Add<TrafficLightController>(light, t =>
			{
				// Green lasts 1 s on Easy, 0.6 s on Medium and 0.4 s on Hard.
				t.greenTimeEasy = 1f;
				t.greenTimeMedium = 0.6f;
				t.greenTimeHard = 0.4f;
				t.redLight = Go("Red", light.transform);
				t.yellowLight = Go("Yellow", light.transform);
				t.greenLight = Go("Green", light.transform);
				t.winCondition = win;
				t.loseCondition = lose;
			});
			Microgame(game, 5f, new MicrogameCondition[] { win }, new MicrogameCondition[] { lose });
		}
	}
}
