/*
 * Builds the spot the icon scene: twelve UI buttons share one win and one lose condition through
 * PressButtonCheck. ShowButtonsBasedOnDifficulty gets their parent and three sprite sets built
 * from six icon names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>M19 Spot the icon: the between-games screen shows a dashboard icon; tap it among look-alikes.</summary>
	public static class SpotIcon
	{
		/// <summary>
		/// Each name yields three sprites by suffix, e.g. "Oil", "Oil2" and "Oil3".
		/// </summary>
		static readonly string[] Icons = { "Battery", "Oil", "Engine", "Temperature", "Tyre", "Brake" };

		[MicrogameScene("0083_SpotIcon", Microgame.Category.Observation, "Spot the icon!")]
		static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0, 0, -10)), c => { c.tag = "MainCamera"; c.orthographicSize = 5; });
			GameObject game = Go("Microgame");
			var win = Add<ManuallyTriggeredCondition>("WinCondition", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("LoseCondition", game.transform);
			Transform positions = Ui("ButtonPositions", game.transform).transform;
			for (int i = 1; i <= 12; i++)
			{
				Button button = Button("Icon" + i, positions);
				// Each button's click calls its own PressButtonCheck.OnClick.
				button.onClick.AddListener(Add<PressButtonCheck>(button.gameObject, p => { p.winCondition = win; p.loseCondition = lose; }).OnClick);
				Add<Image>(Ui("Image", button.transform));
			}
			// Select keeps the order of Icons, so index i means the same icon in all three sets.
			Sprite[] Set(string variant) { return Icons.Select(n => Sprite(n + variant)).ToArray(); }
			Add<ShowButtonsBasedOnDifficulty>(game, s =>
			{
				// The cast throws if the object Ui made has no RectTransform.
				s.buttonPostions = (RectTransform)positions;
				s.icon1 = Set("");
				s.icon2 = Set("2");
				s.icon3 = Set("3");
			});
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<MicrogamePlayer>(game, p =>
			{
				p.winConditions = new List<MicrogameCondition> { win };
				p.loseConditions = new List<MicrogameCondition> { lose };
				p.winGameEndDelay = p.loseGameEndDelay = 1;
			});
		}
	}
}
