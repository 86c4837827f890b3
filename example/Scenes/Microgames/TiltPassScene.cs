using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M27 Tilt gesture: tilting left (x below -0.2) pulls the car out to pass on the left; on Hard it
	/// must then be tilted right to pull back in. The first direction tilted counts: right first stays
	/// behind until the time runs out. On Easy the tilt moves nothing.
	/// </summary>
	public static class TiltPassScene
	{
		[MicrogameScene("0096_TiltPass", Microgame.Category.Steering, "Pass on the left!")]
		static void Build()
		{
			GameObject game = Drive.Root(new Vector3(0f, 0f, -10f));
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			GameObject car = Go("Car", new Vector3(0.8f, -3f), game.transform);
			// The controller: each trigger enters its state; the clips that pull out and back in send a pass step.
			Animator anim = Add<Animator>(car, a =>
			{
				foreach (string state in new[] { "TowardsLeft", "TowardsRight", "LeftAfter", "RightAfter" }) a.transitions[state] = state;
				a.events["TowardsLeft"] = "ConditionMet";
				a.events["LeftAfter"] = "ConditionMet";
			});
			var step = Add<ManuallyTriggeredCondition>(car);
			Add<PassGameController>(game, p => p.animator = anim);
			var passed = Add<CountConditionsBasedOnDifficulty>("Passed", game.transform, c => { c.conditions = new MicrogameCondition[] { step }; c.countOnMedium = 1; c.countOnHard = 2; });
			Drive.Player(game, 4f, new MicrogameCondition[] { passed }, new MicrogameCondition[0]);
		}
	}
}
