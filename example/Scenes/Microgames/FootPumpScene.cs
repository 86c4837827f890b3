/*
 * Builds the foot-pump microgame. FootPump gets the shared tire from HandPumpScene.Tire with auto
 * pumping off, a stomp animation and clip, and the win condition; the 5-beat game has no lose
 * condition.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M1 Tire pump, by foot: 3/5/7 taps.</summary>
	public static class FootPumpScene
	{
		[MicrogameScene("0002_FootPump", Microgame.Category.Maintenance, "Stomp!")]
		static void Build()
		{
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			TireInflator tire = HandPumpScene.Tire(game.transform, false);
			Add<FootPump>(Go("FootPump", new Vector3(1.5f, -1f, 0), game.transform), f =>
			{
				f.winCondition = win;
				f.tireInflator = tire;
				f.footPumpAnim = "stomp";
				f.myAudioSource = Add<AudioSource>(f.gameObject, a => { a.playOnAwake = false; a.clip = Clip("Stomp", 0.3f); });
			});
			Microgame(game, 5f, new MicrogameCondition[] { win }, new MicrogameCondition[0]);
		}
	}
}
