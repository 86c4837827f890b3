using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MegaGameTests
	{
		/// <summary>
		/// Plays a mega set of one regular game (left to run out) and the boss game, as the menu's mega
		/// button starts it; returns once the boss game has started.
		/// </summary>
		internal static Play StartBoss()
		{
			var play = new Play();
			MicrogameData games = GameSave.Instance.Data.MicrogameSave;
			GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet = new ChallengeSet(2, games.UnlockedMicrogames.Take(1),
				new[] { ChallengeSet.ChallengeEvent.None }, games.UnlockedMegaGames.Single(m => m.ScenePath == "M001_FreewayPark"));
			ChallengeManager.Instance.PlayMegaChallengeSet();
			for (int i = 0; i < 40 && !ChallengeManager.Instance.IsMegaChallengeActive; i++) play.Do("wait 1");
			Assert.True(play.WaitForStart());
			return play;
		}

		/// <summary>
		/// Steers as a player watching the road until the boss game ends: every 3 frames the pointer goes
		/// over the lane to be in. To win, a lane the car gets to before anything in its way comes down into
		/// its row, nearest the truck's lane once the truck is out; to crash, the lane of the nearest one.
		/// </summary>
		internal static void Drive(Play play, bool toCrash)
		{
			Transform car = Object.FindObjectOfType<FollowMouseToMoveLeftRight>().transform;
			int results = play.Results.Count;
			for (int i = 0; i < 1600 && play.Results.Count == results; i++)
			{
				Vector3 at = car.position;
				Vector3[] ahead = Object.FindObjectsOfType<BoxCollider>().Where(b => b.gameObject.layer == FreewayPark.EnemyLayer)
					.Select(b => b.transform.position).Where(p => Mathf.Abs(p.z - at.z) < 2f && p.y > at.y - 3.2f).ToArray();
				float speed = at.z < -100f ? 30f : 42f;
				// How long before a car, bird or plane comes down into the car's row, less the time the car is in
				// its way: crossing its lane on the way to lane x, or getting to lane x and staying 0.9 s there.
				float Slack(float x)
				{
					return ahead.Select(p =>
					{
						float from = Mathf.Abs(p.x - at.x), arrive = (p.y - at.y - 3f) / speed;
						if (Mathf.Abs(p.x - x) < 2f) return arrive - Mathf.Abs(x - at.x) / 40f - 0.9f;
						return from < 2f || (p.x - at.x) * (p.x - x) < 0f ? arrive - (from + 2f) / 40f - 0.1f : 9f;
					}).DefaultIfEmpty(9f).Min();
				}
				TapToMoveLeftRight2 truck = Object.FindObjectOfType<TapToMoveLeftRight2>();
				float prefer = truck ? truck.transform.position.x : at.x;
				float lane = toCrash ? ahead.OrderBy(p => p.y).Select(p => p.x).FirstOrDefault()
					: FreewayPark.Lanes.OrderBy(x => Slack(x) > 0f ? Mathf.Abs(x - prefer) : 99f - Slack(x)).First();
				if (lane != 0f) play.Do("move " + (int)Camera.main.WorldToScreenPoint(new Vector3(lane, at.y, 0f)).x + " 300");
				play.Do("wait 0.05");
			}
		}

		[Fact]
		public void BossGameIsWonBySteeringOntoTheTruckAndLostByACrash()
		{
			using (Play play = StartBoss())
			{
				Drive(play, false);
				Assert.True(play.Results.Last());
				Assert.Contains("Mega Challenge Set Passed", play.Log);
				Assert.DoesNotContain("Exception", play.Log);
			}
			using (Play play = StartBoss())
			{
				Drive(play, true);
				Assert.False(play.Results.Last());
			}
		}
	}
}
