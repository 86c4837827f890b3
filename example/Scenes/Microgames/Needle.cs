using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M24 Needle on the mark: hold to raise the speedometer needle, let go to drop it; it must be on a
	/// blue mark when time is nearly up.
	/// </summary>
	public static class Needle
	{
		[MicrogameScene("0084_Needle", Microgame.Category.SpeedControl, "Hit the mark!")]
		static void Build()
		{
			Add<Camera>(Go("Main Camera", new Vector3(0, 0, -10)), c => { c.tag = "MainCamera"; c.orthographicSize = 5; });
			GameObject game = Go("Microgame");
			var win = Add<ManuallyTriggeredCondition>("WinCondition", game.transform);
			var lose = Add<ManuallyTriggeredCondition>("LoseCondition", game.transform);
			// Twelve marks on the dial, 12 degrees apart, clockwise from 66 to -66 degrees (0 is straight up).
			Transform marks = Go("BlueMarks", game.transform).transform;
			for (int i = 0; i < 12; i++)
			{
				float z = 66 - 12 * i;
				GameObject mark = Go("Mark" + (i + 1), new Vector3(-2 * Mathf.Sin(z * Mathf.Deg2Rad), 2 * Mathf.Cos(z * Mathf.Deg2Rad), 0), marks);
				mark.transform.localRotation = Quaternion.Euler(0, 0, z);
				Add<BoxCollider2D>(mark, c => { c.isTrigger = true; c.size = new Vector2(0.3f, 0.3f); });
			}
			GameObject pivot = Go("NeedlePivot", game.transform);
			Add<TouchAndHoldToRotate>(pivot, t => { t.startingAngle = 90; t.angleLimit = -90; });
			GameObject tip = Go("NeedleTip", new Vector3(0, 2, 0), pivot.transform);
			Add<BoxCollider2D>(tip, c => c.size = new Vector2(0.1f, 0.1f));
			Add<Rigidbody2D>(tip, r => r.isKinematic = true);
			Add<NeedleCollisionCheck>(tip, n => { n.winCondition = win; n.loseCondition = lose; });
			Add<ShowMarkBasedOnDifficulty>(game, s =>
			{
				s.needlePivotTransform = pivot.transform;
				s.handPivot = Go("HandPivot", game.transform).transform;
				s.blueMarks = marks;
			});
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<ToggleMicrogameDisableables>(game, t => t.disableAllOnMicrogamePass = t.disableAllOnMicrogameFail = true);
			Add<MicrogamePlayer>(game, p =>
			{
				p.winConditions = new List<MicrogameCondition> { win };
				p.loseConditions = new List<MicrogameCondition> { lose };
				p.winGameEndDelay = p.loseGameEndDelay = 1;
			});
		}
	}
}
