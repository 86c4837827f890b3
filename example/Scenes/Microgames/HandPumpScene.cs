/*
 * Builds the hand-pump microgame and provides Tire, which FootPumpScene also uses. The handle's
 * HandPump moves between MaxPos and MinPos, plays the pull-up and pull-down clips, feeds the
 * TireInflator and triggers the win. The pump's myCam is assigned afterwards from what the
 * Microgame helper returns.
 */
using Spine.Unity;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M1 Tire pump, by hand: drag the handle down 3/5/7 strokes of one unit.</summary>
	public static class HandPumpScene
	{
		[MicrogameScene("0001_HandPump", Microgame.Category.Maintenance, "Pump!")]
		static void Build()
		{
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			TireInflator tire = Tire(game.transform, false);
			// MaxPos and MinPos have no parent; they sit at the handle's start and one unit below
			// it, so a stroke is the 1-unit drop from y 1 to y 0.
			Transform max = Go("MaxPos", new Vector3(1.5f, 1f, 0)).transform;
			Transform min = Go("MinPos", new Vector3(1.5f, 0f, 0)).transform;
			HandPump pump = Add<HandPump>(Go("Handle", new Vector3(1.5f, 1f, 0), game.transform), h =>
			{
				h.maxPos = max;
				h.minPos = min;
				h.winCondition = win;
				h.tireInflator = tire;
				h.myAudioSource = Add<AudioSource>(h.gameObject, a => a.playOnAwake = false);
				h.pumpPullUp = Clip("PumpUp", 0.3f);
				h.pumpPullDown = Clip("PumpDown", 0.3f);
			});
			pump.myCam = Microgame(game, 5f, new MicrogameCondition[] { win }, new MicrogameCondition[0]);
		}

		/// <summary>The tire every pump scene fills: a frozen Spine track whose time is the fill.</summary>
		public static TireInflator Tire(Transform parent, bool isAutoPump)
		{
			GameObject go = Go("Tire", new Vector3(-1f, 0, 0), parent);
			Add<SkeletonAnimation>(go);
			return Add<TireInflator>(go, t =>
			{
				t.tireAnim = "inflate";
				t.tireFullAnim = "full";
				t.tirePopAnim = "pop";
				t.tireDeflateAnim = "deflate";
				t.activateAttachmentsOnDeflate = new[] { new SpineSlotAttachmentPair { slotName = "valve", attachmentName = "valveOpen" } };
				t.isAutoPump = isAutoPump;
			});
		}
	}
}
