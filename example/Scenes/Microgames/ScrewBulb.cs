using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>M17: swipe down to turn the bulb into its socket, 2, 3 or 4 turns by difficulty.</summary>
	public static class ScrewBulb
	{
		[MicrogameScene("0064_ScrewBulb", Microgame.Category.Maintenance, "Screw it in!")]
		public static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0f, 0f, -10f)), c => c.tag = "MainCamera");
			GameObject game = Go("Microgame");
			SlideDownCondition swipe = Add<SlideDownCondition>(game);
			ChangeSlideInputNumberBasedOnDifficulty turns = Add<ChangeSlideInputNumberBasedOnDifficulty>(game, t => t.slideDown = swipe);
			// The bulb hangs in its lamp at the start; ScrewInputBasedOnDifficulty moves it in world space.
			Transform lamp = Go("Lamp", new Vector3(-1.5f, 0f), game.transform).transform;
			Add<ScrewInputBasedOnDifficulty>(game, s =>
			{
				s.slideDown = swipe;
				s.totalInputNum = turns;
				s.win = turns;
				s.startPosition = Go("Start", new Vector3(-1.5f, 0f), game.transform).transform;
				s.endPosition = Go("Socket", new Vector3(1.5f, 0f), game.transform).transform;
				s.bulbPosition = Go("Bulb", lamp).transform;
			});
			Add<ChangeUnscrewButtonSpritesOnLoseCondition>(Ui("Hint", Ui("Canvas", game.transform).transform), h =>
			{
				h.gameObject.AddComponent<Image>().sprite = Sprite("SwipeDown");
				h.spriteToChange = Sprite("BulbLoose");
				h.showTimeDelay = 0.5f;
				h.buttonCondition = turns;
			});
			// After the game's scripts: ScrewInputBasedOnDifficulty reads the span in Start, before the difficulty is set.
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = 4f;
				p.winGameEndDelay = 1f;
				p.loseGameEndDelay = 1f;
				p.winConditions = new List<MicrogameCondition> { turns };
				p.loseConditions = new List<MicrogameCondition>();
			});
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<ToggleMicrogameDisableables>(game);
		}
	}
}
