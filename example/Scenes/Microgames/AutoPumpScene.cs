/*
 * Builds the electric-pump microgame: two manually triggered conditions, the tire shared with the
 * hand-pump scene, and an AutoPump given both conditions, the tire and its Spine slot pairs. It
 * then registers the game with the win and lose lists.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M1 Tire pump, electric: the pump fills the tire; tap within the window once it is full, or it pops.</summary>
	public static class AutoPumpScene
	{
		[MicrogameScene("0003_AutoPump", Microgame.Category.Maintenance, "Stop when full!")]
		static void Build()
		{
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("Lose", game.transform);
			TireInflator tire = HandPumpScene.Tire(game.transform, true);
			// The slot and the attachment share one name.
			SpineSlotAttachmentPair Pair(string slot) { return new SpineSlotAttachmentPair { slotName = slot, attachmentName = slot }; }
			Add<AutoPump>(Go("AutoPump", new Vector3(1.5f, -1f, 0), game.transform), p =>
			{
				p.winCondition = win;
				p.loseCondition = lose;
				p.tireInflator = tire;
				p.autoPumpRate = 0.5f;
				p.onButton = Pair("onButton");
				p.offButton = Pair("offButton");
				p.redFace = Pair("redFace");
				p.yellowFace = Pair("yellowFace");
				p.greenFace = Pair("greenFace");
			});
			Microgame(game, 5f, new MicrogameCondition[] { win }, new MicrogameCondition[] { lose });
		}
	}
}
