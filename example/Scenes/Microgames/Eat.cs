/*
 * Builds the eating microgame. A UI button on a canvas carries EatFood, which gets the button, its
 * Image, one sprite set per difficulty and the manually triggered condition that is the game's
 * only win; there is no lose condition.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>M14: tap the food until it is eaten (3, 5 or 7 bites).</summary>
	public static class Eat
	{
		[MicrogameScene("0014_Eat", Microgame.Category.Focus, "Eat!")]
		public static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0f, 0f, -10f)), c => c.tag = "MainCamera");
			GameObject game = Go("Microgame");
			ManuallyTriggeredCondition eaten = Add<ManuallyTriggeredCondition>(game);
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = 5f;
				p.winGameEndDelay = 1f;
				p.loseGameEndDelay = 1f;
				p.winConditions = new List<MicrogameCondition> { eaten };
				p.loseConditions = new List<MicrogameCondition>();
			});
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<ToggleMicrogameDisableables>(game);
			// Each set holds count + 1 sprites, named food0 to foodN, so Bites("Burger", 3) loads
			// four sprites, Burger0 to Burger3.
			Sprite[] Bites(string food, int count) { return Enumerable.Range(0, count + 1).Select(i => Sprite(food + i)).ToArray(); }
			Button food = Button("Food", Ui("Canvas", game.transform).transform);
			Add<EatFood>(food.gameObject, e =>
			{
				e.myButton = food;
				e.myImage = food.GetComponent<Image>();
				e.easySprites = Bites("Burger", 3);
				e.medSprites = Bites("Pizza", 5);
				e.hardSprites = Bites("Cake", 7);
				e.winCondition = eaten;
			});
		}
	}
}
