using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M18 Find the car, v2: press the key, watch which car's lights answer, tap that car.</summary>
	public static class FindCarv2
	{
		[MicrogameScene("0012_FindCarv2", Microgame.Category.Observation, "Find your car!")]
		static void Build()
		{
			GameObject game = FindCarv1.Lot(out var win, out var lose, out var cars, true);
			GameObject key = Button("KeyButton", game.transform, "Key").gameObject;
			var showLight = Add<ShowGameObjectOnWinCondition>(key);
			Add<ClickKeyButtonShowWinButton>(key, k => { k.winCondition = win; k.loseCondition = lose; k.buttonsGroup = cars; k.showLightOnWin = showLight; });
			FindCarv1.Player(game, 5, win, lose);
		}
	}
}
