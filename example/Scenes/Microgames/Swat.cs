/*
 * Builds the swat scene: four bug buttons, each with an animator, a click condition, an animation
 * trigger and an image. The game is won only when every bug's condition is met.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>M20 Multi-tap: swat the four bugs, each as many times as its kind needs.</summary>
	public static class Swat
	{
		[MicrogameScene("0035_Swat", Microgame.Category.Focus, "Swat!")]
		static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0, 0, -10)), c => { c.tag = "MainCamera"; c.orthographicSize = 5; });
			GameObject game = Go("Microgame");
			var bugs = new GameObject[4];
			// Each bug adds one UIButtonClickedCondition; with allWinConditionsMustBeMet all four
			// are needed.
			var swatted = new List<MicrogameCondition>();
			for (int i = 0; i < bugs.Length; i++)
			{
				bugs[i] = Button("Bug" + (i + 1), game.transform).gameObject;
				Add<Animator>(bugs[i]);
				swatted.Add(Add<UIButtonClickedCondition>(bugs[i]));
				Add<SetAnimationTriggerBasedOnButtonClick>(bugs[i], s => s.triggerName = "Swat");
				Add<Image>(Ui("BugImage", bugs[i].transform));
			}
			Add<ChangeButtonClickConditionBasedOnDifficulty>(game, c =>
			{
				c.ButtonsGroup = bugs;
				// Three sprites are given for four buttons.
				c.spritesGroup = new[] { Sprite("Fly"), Sprite("Wasp"), Sprite("Beetle") };
			});
			// The difficulty adjustables are started before the player is added.
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<MicrogamePlayer>(game, p =>
			{
				p.winConditions = swatted;
				p.allWinConditionsMustBeMet = true;
				p.loseConditions = new List<MicrogameCondition>();
				p.winGameEndDelay = p.loseGameEndDelay = 1;
			});
		}
	}
}
