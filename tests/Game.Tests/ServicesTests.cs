/*
 * Tests for the services around play: leaderboard and achievement sync at login, the rate prompt
 * counters, local notifications on pause and resume, and session analytics. Each test edits the
 * save directly, saves or reboots the host, drives the menus, and then reads what the services
 * recorded.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ServicesTests
	{
		const string Board = "LEADERBOARD_ID_PLACEHOLDER";

		[Fact]
		public void LoginSyncsTheHigherTopScoreAndReportsClampedAchievements()
		{
			using (var play = new Play())
			{
				GameSave.Instance.Data.EndlessChallengeSave.TopScore = 55;
				GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsComplete = 12;
				GameSave.Instance.Save();
				play.Host.Boot(); // SetAchievementProgress: 12 sets give 120
				play.Do("click Options", "wait 0.5", "click Leaderboards");
				// Opening the leaderboards reports the saved top score.
				Assert.Equal(55, Social.Scores[Board]);
				// 120 progress is clamped to 100, both on the platform and in the save.
				Assert.Equal(100, Social.Achievements["ACHIEVEMENT_ID_PLACEHOLDER_4"]);
				Assert.Equal(100f, GameSave.Instance.Data.AchievementSave.Complete10NormalChallenges);

				// The platform holds 80 at the next start: the save takes it.
				play.Host.Boot();
				// The platform reports 80 once signed in; after Login the save takes 80 over its
				// own 55.
				Social.localUser.Authenticate(ok => Social.ReportScore(80, Board, null));
				LeaderboardManager.Instance.Login();
				Assert.Equal(80, GameSave.Instance.Data.EndlessChallengeSave.TopScore);
			}
		}

		[Fact]
		public void RateYesCountsOnceAVersionAndLaterAsksAgain()
		{
			using (var play = new Play())
			{
				PlayerData p = GameSave.Instance.Data.PlayerSave;
				p.NumOfChallengeSinceLastRate = 4;
				p.NumOfChallengesWonSinceLastRate = 3;
				// Rate followed by Yes, twice.
				play.Do("click Options", "wait 0.5", "click Rate", "wait 0.1", "click Yes", "click Rate", "wait 0.1", "click Yes");
				GameSave.Instance.Load();
				p = GameSave.Instance.Data.PlayerSave;
				Assert.True(p.NoMoreRate);
				// Two Yes answers in one version count that version once, yet both prompts count
				// and both open the store page.
				Assert.Equal(1, p.NumOfVersionsPlayerRatedAppOn);
				Assert.Equal(1, p.NumOfVersionsRatingPromptSeenOn);
				Assert.Equal(2, p.NumOfRatingPromptsThisVersion);
				// A Yes resets all three since-last-rate counters.
				Assert.Equal(new[] { 0, 0, 0 }, new[] { p.NumOfSessionSinceLastRate, p.NumOfChallengeSinceLastRate, p.NumOfChallengesWonSinceLastRate });
				Assert.Equal(2, Application.OpenedURLs.Count(u => u.Contains("play.google.com/store/apps/details?id=")));

				p.NumOfChallengeSinceLastRate = 2;
				// Later clears the challenge counter without setting NoMoreRate and opens no
				// further page, so the count stays at 2.
				play.Do("click Rate", "wait 0.1", "click Later");
				GameSave.Instance.Load();
				Assert.False(GameSave.Instance.Data.PlayerSave.NoMoreRate);
				Assert.Equal(0, GameSave.Instance.Data.PlayerSave.NumOfChallengeSinceLastRate);
				Assert.Equal(2, Application.OpenedURLs.Count);
			}
		}

		[Fact]
		public void ANewVersionResetsTheRateCounters()
		{
			using (var play = new Play())
			{
				PlayerData p = GameSave.Instance.Data.PlayerSave;
				p.NumOfRatingPromptsThisVersion = 3;
				p.HasPlayerSelectedYesToRateThisVersion = true;
				p.NumOfVersionsPlayerRatedAppOn = 1;
				GameSave.Instance.Save();
				// The boot runs as version 1.1; the finally restores 1.0 even if Boot throws,
				// since Application.version is shared by every test.
				Application.version = "1.1";
				try { play.Host.Boot(); }
				finally { Application.version = "1.0"; }
				p = GameSave.Instance.Data.PlayerSave;
				Assert.Equal("1.1", GameSave.Instance.Data.Version);
				// Per-version counters reset, while the count of versions rated is kept.
				Assert.Equal(0, p.NumOfRatingPromptsThisVersion);
				Assert.False(p.HasPlayerSelectedYesToRateThisVersion);
				Assert.Equal(1, p.NumOfVersionsPlayerRatedAppOn);
			}
		}

		[Fact]
		public void PauseSchedulesTheNotificationsUnlessSwitchedOffAndResumeCancelsThem()
		{
			using (var play = new Play())
			{
				// Kept by reference; the asserts after resume and after the second pause read this
				// same list.
				var scheduled = UTNotifications.Manager.Instance.ScheduledNotifications;
				var config = LocalNotificationRegistration.Instance;
				play.Do("pause");
				Assert.Equal(config.titles, scheduled.Select(n => n.Title));
				Assert.Equal(config.contents, scheduled.Select(n => n.Text));
				for (int i = 0; i < scheduled.Count; i++)
					Assert.InRange((scheduled[i].TriggerTime - DateTime.Now).TotalSeconds, config.secondsUntilShowing[i] - 60, config.secondsUntilShowing[i]);
				play.Do("resume");
				Assert.Empty(scheduled);

				// With notifications switched off, a pause schedules nothing.
				GameSave.Instance.Data.PlayerSave.NotificationOff = true;
				play.Do("pause");
				Assert.Empty(scheduled);
			}
		}

		[Fact]
		public void PauseAfterASessionLogsItsCounts()
		{
			using (var play = new Play())
			{
				var events = AmplitudeWrapper.Instance.Events;
				Assert.Equal("First Session Start", events.Last(e => e.Name.Contains("Session")).Name);
				PlayerData p = GameSave.Instance.Data.PlayerSave;
				p.NumOfLowRiderTrunksOpened = 2;
				p.ExtraLivesUsed = 1;
				play.Do("wait 30", "pause");
				var end = events.Last();
				Assert.Equal("Session End", end.Name);
				// The 30 s wait is 0.5 minutes; the upper bound allows for time the boot took.
				Assert.InRange((float)end.Properties["Session Length (minutes)"], 0.5f, 0.55f);
				// The gacha count comes from the Lowrider trunks opened, and the power-up count
				// from the extra lives used.
				Assert.Equal(2, end.Properties["Gacha Performed"]);
				Assert.Equal(1, end.Properties["Powerups Activated"]);
				Assert.Equal(0, end.Properties["Incentivized Ads Viewed"]);

				play.Do("resume");
				// Resume counts a second session and logs no event after Session End.
				Assert.Equal(2, GameSave.Instance.Data.PlayerSave.SessionsPlayed);
				Assert.Equal("Session End", events.Last().Name);
			}
		}
	}
}
