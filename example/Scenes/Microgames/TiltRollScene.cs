using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M26 Tilt to roll: tilting the phone pushes the ball (at (0, -2)) that way, measured from how the
	/// phone was held when the game started; an arrow shows the push. Into the garage at the top (0, 3)
	/// wins; off the road at the sides or the bottom loses.
	/// </summary>
	public static class TiltRollScene
	{
		const int GarageLayer = 13, DitchLayer = 14;

		[MicrogameScene("0095_TiltRoll", Microgame.Category.Steering, "Roll it in!")]
		static void Build()
		{
			GameObject game = Drive.Root(new Vector3(0f, 0f, -10f));
			Drive.Box("Garage", new Vector3(0f, 3f), new Vector2(1f, 0.6f), GarageLayer, game.transform, true);
			Drive.Box("DitchLeft", new Vector3(-2.6f, 0f), new Vector2(0.4f, 12f), DitchLayer, game.transform, true);
			Drive.Box("DitchRight", new Vector3(2.6f, 0f), new Vector2(0.4f, 12f), DitchLayer, game.transform, true);
			Drive.Box("DitchBottom", new Vector3(0f, -4.8f), new Vector2(6f, 0.4f), DitchLayer, game.transform, true);
			GameObject ball = Go("Ball", new Vector3(0f, -2f), game.transform);
			Add<SphereCollider>(ball, s => s.radius = 0.3f);
			Add<Rigidbody>(ball, r => r.useGravity = false);
			var tilt = Add<TiltToMovePhysics>(ball, t => t.maxSpeed = 5f);
			var home = Add<CollideWithObjCondition>(ball, c => c.collisionLayers = 1 << GarageLayer);
			var off = Add<CollideWithObjCondition>(ball, c => c.collisionLayers = 1 << DitchLayer);
			Transform arrows = Go("Arrows", new Vector3(0f, 4.3f), game.transform).transform;
			Add<ArrowMovement>(arrows.gameObject, a =>
			{
				a.tiltToMove = tilt;
				a.upArrow = Go("UpArrow", arrows);
				a.downArrow = Go("DownArrow", arrows);
				a.leftArrow = Go("LeftArrow", arrows);
				a.rightArrow = Go("RightArrow", arrows);
			});
			Drive.Player(game, 4f, new MicrogameCondition[] { home }, new MicrogameCondition[] { off });
		}
	}
}
