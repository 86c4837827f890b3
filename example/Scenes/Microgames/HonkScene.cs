/*
 * Builds the honk microgame. HonkMaster receives one TapPattern per difficulty, the goose's
 * animator, a horn button with its pressed image, canvas indicators for the player's and the
 * goose's taps, and both conditions. The game runs 6 beats.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M4 Honk rhythm: the goose honks a pattern, then the player taps it back, each gap within 0.1 s
	/// (Easy 0.5 0.5; Medium 0.5 0.25 0.5; Hard 0.25 0.5 0.25 0.25).
	/// </summary>
	public static class HonkScene
	{
		[MicrogameScene("0009_Honk", Microgame.Category.Focus, "Honk back!")]
		static void Build()
		{
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("Lose", game.transform);
			Transform canvas = Ui("Canvas", game.transform).transform;
			Add<HonkMaster>(Go("HonkMaster", game.transform), h =>
			{
				// Pattern makes a single TapPattern child of the HonkMaster, holding the gaps in
				// seconds, and wraps it in a one-element array, so each difficulty has exactly one
				// pattern.
				TapPattern[] Pattern(string name, params float[] gaps) { return new[] { Add<TapPattern>(name, h.transform, p => p.intervals = gaps) }; }
				h.easyPatterns = Pattern("Easy", 0.5f, 0.5f);
				h.mediumPatterns = Pattern("Medium", 0.5f, 0.25f, 0.5f);
				h.hardPatterns = Pattern("Hard", 0.25f, 0.5f, 0.25f, 0.25f);
				h.goose_A = Add<Animator>("Goose", game.transform);
				h.horn = Button("Horn", canvas);
				h.hornPressedImage = Ui("HornPressed", h.horn.transform);
				h.playerTouchIndicator = Ui("PlayerTouch", canvas);
				h.aiTouchIndicator = Ui("GooseTouch", canvas);
				h.winCondition = win;
				h.loseCondition = lose;
			});
			Microgame(game, 6f, new MicrogameCondition[] { win }, new MicrogameCondition[] { lose });
		}
	}
}
