/*
 * Builds the swipes scene: four slide conditions on one root feed
 * ChangeSlideInputNumberBasedOnDifficulty. That controller is the player's only win condition, and
 * the lose list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M28: swipe 2, 3 or 4 times by difficulty, in any direction.</summary>
	public static class Swipes
	{
		[MicrogameScene("0065_Swipes", Microgame.Category.Controls, "Swipe!")]
		public static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0f, 0f, -10f)), c => c.tag = "MainCamera");
			GameObject game = Go("Microgame");
			ChangeSlideInputNumberBasedOnDifficulty swiped = Add<ChangeSlideInputNumberBasedOnDifficulty>(game, s =>
			{
				// The four slide conditions all sit on the root and are created inside the
				// controller's setup.
				s.slideUp = Add<SlideUpCondition>(game);
				s.slideDown = Add<SlideDownCondition>(game);
				s.slideLeft = Add<SlideLeftCondition>(game);
				s.slideRight = Add<SlideRightCondition>(game);
			});
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = 4f;
				p.winGameEndDelay = 1f;
				p.loseGameEndDelay = 1f;
				p.winConditions = new List<MicrogameCondition> { swiped };
				p.loseConditions = new List<MicrogameCondition>();
			});
			// The difficulty adjustables are added after the player, then the disableables toggle.
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<ToggleMicrogameDisableables>(game);
		}
	}
}
