using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M11 Vacuum: the saucer follows the finger; held with its beam (one unit below it) over a cow, it
	/// pulls the cow up, one each half second. The cows out (1, 2 or 3 of 4) must all be pulled before
	/// the time runs out.
	/// </summary>
	public static class VacuumScene
	{
		const int CowLayer = 10;

		[MicrogameScene("0092_Vacuum", Microgame.Category.Controls, "Beam them up!")]
		static void Build()
		{
			GameObject game = Drive.Root(new Vector3(0f, 0f, -10f));
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			GameObject cows = Go("Cows", game.transform);
			var group = Add<ToggleGroupBasedOnDifficulty>(cows, t =>
			{
				t.activeObjectsOnEasy = 1;
				t.activeObjectsOnMedium = 2;
				t.activeObjectsOnHard = 3;
				t.gameObjects = new GameObject[4];
				for (int i = 0; i < 4; i++)
				{
					t.gameObjects[i] = Go("Cow" + (i + 1), new Vector3(-2f + 4f / 3f * i, -3f), cows.transform);
					t.gameObjects[i].layer = CowLayer;
					Add<BoxCollider2D>(t.gameObjects[i], b => b.size = new Vector2(0.8f, 0.6f));
				}
			});
			GameObject ufo = Go("Ufo", new Vector3(0f, 2f), game.transform);
			Add<MoveWithTouch>(ufo);
			Add<Vacuum>(ufo, v =>
			{
				v.suckableLayers = 1 << CowLayer;
				v.suckRadius = 0.5f;
				v.itemsPerDifficulty = group;
				v.winCondition = win;
				v.ufoAnim = ufo.AddComponent<Animator>();
				v.suckPoint = Go("SuckPoint", new Vector3(0f, -1f), ufo.transform).transform;
				v.mySprite = Add<Animator>("Beam", ufo.transform);
				v.myAudioSource = Drive.Sound("Vacuum", ufo.transform);
				v.vacuumLoop = Clip("VacuumLoop");
				v.vacuumOff = Clip("VacuumOff");
				v.itemSuckedAudio = Drive.Sound("ItemSucked", ufo.transform);
			});
			Drive.Player(game, 5f, new MicrogameCondition[] { win }, new MicrogameCondition[0]);
		}
	}
}
