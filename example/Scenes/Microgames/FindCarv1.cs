/*
 * Builds the first find-the-car microgame on a shared parking lot. Lot makes the camera, the win
 * and lose conditions and nine car buttons, each of which checks its tap with
 * CheckIfClickRightButton, then hands the slots to a
 * RandomShowButtonsAndChooseWinOneBasedOnDifficulty. Build adds a CarLights object wired to that
 * chooser and to both conditions, and Player registers the conditions with a MicrogamePlayer.
 * FindCarv2 also calls Lot and Player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>M18 Find the car, v1: the between-games screen shows the car to find; tap it among the parked ones.</summary>
	public static class FindCarv1
	{
		/// <summary>
		/// Names and Colours are indexed together, so slot i gets Names[i] and tint Colours[i].
		/// Both must keep the same length, since the slot count comes from Names.Length.
		/// </summary>
		static readonly string[] Names = { "Red", "Blue", "Green", "Yellow", "White", "Black", "Cyan", "Purple", "Grey" };
		static readonly Color[] Colours = { Color.red, Color.blue, Color.green, Color.yellow, Color.white, Color.black, Color.cyan, Color.magenta, Color.gray };

		[MicrogameScene("0082_FindCarv1", Microgame.Category.Observation, "Find your car!")]
		static void Build()
		{
			GameObject game = Lot(out var win, out var lose, out var cars, false);
			GameObject lights = Go("CarLights", game.transform);
			Add<RandomRepeatActiveChildObject>(lights, r => r.isChildObject = false);
			Add<ShowGameObjectOnWinCondition>(lights);
			Add<ShowWinButtonWhenGameStart>(lights, s => { s.winCondition = win; s.loseCondition = lose; s.buttonsGroup = cars; });
			Player(game, 4, win, lose);
		}

		/// <summary>
		/// The camera, the conditions and nine parking slots, each holding a car button whose image
		/// holds a flashing light (child 0) and the light shown on a win (child 1).
		/// </summary>
		internal static GameObject Lot(out ManuallyTriggeredCondition win, out ManuallyTriggeredCondition lose,
			out RandomShowButtonsAndChooseWinOneBasedOnDifficulty cars, bool blinking)
		{
			Add<Camera>(Go("Main Camera", new Vector3(0, 0, -10)), c => { c.tag = "MainCamera"; c.orthographicSize = 5; });
			GameObject game = Go("Microgame");
			// Out parameters can't be captured by the lambdas below, so the local copies w and l
			// are used in them instead.
			var w = win = Add<ManuallyTriggeredCondition>("WinCondition", game.transform);
			var l = lose = Add<ManuallyTriggeredCondition>("LoseCondition", game.transform);
			var slots = new GameObject[Names.Length];
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i] = Ui("Slot" + (i + 1), game.transform);
				Button car = Button(Names[i] + "Car", slots[i].transform);
				Add<CheckIfClickRightButton>(car.gameObject, c => { c.winCondition = w; c.loseCondition = l; });
				Image image = Add<Image>(Ui("CarImage", car.transform), m => { m.sprite = Sprite("Car"); m.color = Colours[i]; });
				Ui(Names[i] + "Flash", image.transform, false);
				Ui(Names[i] + "Light", image.transform, false);
				// Only FindCarv2 passes true, which gives each car image its own
				// RandomRepeatActiveChildObject. FindCarv1 instead adds one to its separate
				// CarLights object, with isChildObject off.
				if (blinking) Add<RandomRepeatActiveChildObject>(image.gameObject);
			}
			cars = Add<RandomShowButtonsAndChooseWinOneBasedOnDifficulty>(Ui("Cars", game.transform), r =>
			{
				r.objectPool = (RectTransform)Ui("ObjectPool", game.transform).transform;
				r.buttonsGroup = slots;
				r.winButtonTag = "WinButton";
			});
			return game;
		}

		internal static void Player(GameObject game, float beats, MicrogameCondition win, MicrogameCondition lose)
		{
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<ToggleMicrogameDisableables>(game);
			Add<MicrogamePlayer>(game, p =>
			{
				p.beats = beats;
				p.winConditions = new List<MicrogameCondition> { win };
				p.loseConditions = new List<MicrogameCondition> { lose };
				p.winGameEndDelay = p.loseGameEndDelay = 1.5f;
			});
		}
	}
}
