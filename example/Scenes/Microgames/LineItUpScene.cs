/*
 * Builds the line it up scene: a kinematic car moves right from x -4 toward a trigger spot whose
 * width shrinks with difficulty. LineItUpController holds the win and lose conditions, the car's
 * mover and an arm animator.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>M8 Line it up: the car drives across; tap while it is over the spot, which narrows with difficulty.</summary>
	public static class LineItUpScene
	{
		[MicrogameScene("0010_LineItUp", Microgame.Category.Focus, "Line it up!")]
		static void Build()
		{
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("Lose", game.transform);
			GameObject car = Go("Car", new Vector3(-4f, 0, 0), game.transform);
			// The car's box is only 0.2 wide in x, so its overlap with the spot is narrow.
			Add<BoxCollider>(car, c => c.size = new Vector3(0.2f, 1f, 1f));
			Add<Rigidbody>(car, r => r.isKinematic = true);
			MoveForward move = Add<MoveForward>(car, m => { m.speed = 1.5f; m.forwardDirection = Vector3.right; });
			GameObject spot = Go("Spot", game.transform);
			Add<BoxCollider>(spot, c => { c.isTrigger = true; c.size = new Vector3(1f, 2f, 1f); });
			// The spot's x scale sets its 1-unit width: Medium gives 0.5 and Hard gives 0.25.
			Add<ChangeLocalScaleBasedOnDifficulty>(spot, s => { s.scaleOnMedium = new Vector3(0.5f, 1f, 1f); s.scaleOnHard = new Vector3(0.25f, 1f, 1f); });
			Add<LineItUpController>(spot, l =>
			{
				l.winCondition = win;
				l.loseCondition = lose;
				l.car = move;
				l.armAnim = Add<Animator>("Arm", spot.transform);
			});
			Microgame(game, 5f, new MicrogameCondition[] { win }, new MicrogameCondition[] { lose });
		}
	}
}
