/*
 * Builds the coolant microgame. A RefillEngineCoolant on an Engine object gets its Hole and Pool
 * children, a scale for each difficulty, the timings, the sounds and the animation names, and two
 * manually triggered conditions. The Microgame helper then registers those same two conditions as
 * the win and lose of a 4-beat game.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M12 Coolant: after 0.5-1 s the pool grows from the hole's size (0.5/0.7/0.8) to the overfill (1) at
	/// 0.5 a second; tap while it is between the two.
	/// </summary>
	public static class CoolantScene
	{
		[MicrogameScene("0011_Coolant", Microgame.Category.Maintenance, "Fill it up!")]
		static void Build()
		{
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("Lose", game.transform);
			Add<RefillEngineCoolant>(Go("Engine", game.transform), r =>
			{
				// With the overfill at scale 1, the Hard hole (0.8) leaves (1 - 0.8) / 0.5 = 0.4 s
				// of growth to tap in, and the Easy hole (0.5) leaves 1 s.
				r.overflowRate = 0.5f;
				r.difficultyHole = Go("Hole", r.transform).transform;
				r.pool = Go("Pool", r.transform).transform;
				r.easyScale = Vector3.one * 0.5f;
				r.normalScale = Vector3.one * 0.7f;
				r.hardScale = Vector3.one * 0.8f;
				r.overfillScale = Vector3.one;
				r.minMaxFillTimes = new Vector2(0.5f, 1f);
				r.winCondition = win;
				r.loseCondition = lose;
				r.myAudioSource = Add<AudioSource>(r.gameObject, a => a.playOnAwake = false);
				r.lidShutAudio = Add<AudioSource>(r.gameObject, a => { a.playOnAwake = false; a.clip = Clip("LidShut", 0.3f); });
				r.glug1Audio = Clip("Glug1", 0.4f);
				r.glug2Audio = Clip("Glug2", 0.4f);
				r.overflowAudio = Clip("Overflow");
				r.jarStoppedAudio = Clip("JarStopped", 0.5f);
				r.steamAudio = Clip("Steam");
				r.stopPourAnim = "stopPour";
				r.tooFullAnim = "tooFull";
				r.steamAnim = "steam";
				r.poolAttachment = new SpineSlotAttachmentPair { slotName = "pool", attachmentName = "pool" };
			});
			Microgame(game, 4f, new MicrogameCondition[] { win }, new MicrogameCondition[] { lose });
		}
	}
}
