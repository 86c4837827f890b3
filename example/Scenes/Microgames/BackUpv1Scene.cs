/*
 * Builds the back-up microgame for both takes: Build passes the curb, speed 1.5 and no shift,
 * while the second take calls BackUp with its own obstacle, speed and shift.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M22 Back up: the car reverses into the space; a while after it enters (0.3/0.5/0.7 s) the friend shows
	/// OK. Tap after the OK and before the car hits the curb.
	/// </summary>
	public static class BackUpv1Scene
	{
		[MicrogameScene("0005_BackUpv1", Microgame.Category.Parking, "Back up!")]
		static void Build()
		{
			BackUp("Curb", 1.5f, 0f);
		}

		/// <summary>
		/// okSooner is subtracted from each OK time, so 0.1 gives 0.2, 0.4 and 0.6.
		/// </summary>
		public static void BackUp(string behind, float speed, float okSooner)
		{
			GameObject game = Go("Game");
			var win = Add<ManuallyTriggeredCondition>("Win", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("Lose", game.transform);
			// The car's lower edge starts at 3 - 0.7 = 2.3, the space's top edge is at 0 and the
			// obstacle's top edge at -2.25, so the car enters after 2.3 units and reaches the
			// obstacle after 4.55.
			GameObject car = Go("Car", new Vector3(0, 3f, 0), game.transform);
			Add<BoxCollider>(car, c => c.size = new Vector3(0.8f, 1.4f, 1f));
			// A kinematic Rigidbody lets the moving car raise trigger events without physics
			// pushing it.
			Add<Rigidbody>(car, r => r.isKinematic = true);
			MoveForward move = Add<MoveForward>(car, m => { m.speed = speed; m.forwardDirection = Vector3.down; });
			GameObject space = Go("Space", new Vector3(0, -1f, 0), game.transform);
			Add<BoxCollider>(space, c => { c.isTrigger = true; c.size = new Vector3(1.2f, 2f, 1f); });
			GameObject friend = Go("Friend", new Vector3(1.5f, -1f, 0), game.transform);
			Add<CheckIfStopInWinCheckCollider>(space, c =>
			{
				c.winCondition = win;
				c.loseCondition = lose;
				c.car = move;
				c.friendWavingHand = Go("WavingHand", friend.transform);
				c.friendOKGesture = Go("OKGesture", friend.transform, false);
				c.friendWhatGesture = Go("WhatGesture", friend.transform, false);
				c.friendOKTimeEasy = 0.3f - okSooner;
				c.friendOKTimeMid = 0.5f - okSooner;
				c.friendOKTimeHard = 0.7f - okSooner;
			});
			// Mask 1 matches only layer 0, which the car keeps.
			var hit = Add<CollideWithObjCondition>(Go(behind, new Vector3(0, -2.5f, 0), game.transform), h => h.collisionLayers = 1);
			Add<BoxCollider>(hit.gameObject, c => { c.isTrigger = true; c.size = new Vector3(2f, 0.5f, 1f); });
			Microgame(game, 4f, new MicrogameCondition[] { win }, new MicrogameCondition[] { lose, hit }, true);
		}
	}
}
