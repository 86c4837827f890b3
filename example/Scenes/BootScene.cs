/*
 * Builds the boot scene's GameRoot: the manager components on a Managers child, then the loading
 * screen, audio, backgrounds and between-games UI, and last a LoadScene that opens MainMenu on
 * start. The managers share one object and are added in a set order, so moving one changes where
 * it sits among the others. Backgrounds must exist before BetweenGamesUI.Build, which finds them
 * by name.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The boot scene: one persistent root with the managers (in the order their Awake reads the
	/// save), the audio, the backgrounds and the between-games screens; it then loads MainMenu.
	/// </summary>
	public static class BootScene
	{
		public static void Build()
		{
			Transform root = Go("GameRoot").transform;
			GameObject managers = Go("Managers", root);
			Add<LoadSaveDataOnStart>(managers);
			Add<SaveDataVersionManager>(managers);
			Add<AssignStartingMicrogames>(managers, a =>
			{
				a.StartingMicrogameList = Scenes.StartingMicrogameList;
				a.StartingMegagameList = Scenes.MegagameList;
				// The debug starting megagames are the same list as the normal ones.
				a.DebugStartingMegagameList = Scenes.MegagameList;
			});
			Add<SetAchievementProgress>(managers);
			// PreserveGameObject sits on GameRoot, the parent of every object this method builds,
			// not on Managers.
			Add<PreserveGameObject>(root.gameObject);
			Add<SceneLoader>(managers);
			LoadingScreen(root);
			// Kept in a variable because BetweenGamesUI.Build sets its PrePostGameUI and
			// ResultsScreenUI.
			ChallengeManager challenges = Add<ChallengeManager>(managers, c =>
			{
				c.MicrogameList = Scenes.MicrogameList;
				c.TutorialChallengeSet = Scenes.TutorialSet;
				c.LoadSceneOnComplete = Scenes.MainMenu;
			});
			Add<LeaderboardManager>(managers);
			Add<MegaChallengeSetLocking>(managers);
			Add<SetTargetFramerate>(managers);
			Add<RecordAppPauseTime>(managers);
			Add<DeleteCachedFilesOnQuit>(managers);
			Add<LocalNotificationRegistration>(managers, n =>
			{
				n.titles = new[] { "Your passenger misses you", "New challenges are waiting" };
				n.contents = new[] { "Come back for a drive.", "Three fresh challenge sets are ready." };
				// The three arrays pair by index; 86400 seconds is one day and 259200 is three
				// days.
				n.secondsUntilShowing = new[] { 86400, 259200 };
			});
			Audio(root);
			Backgrounds(root);
			// Must follow Backgrounds(root): BetweenGamesUI.Build looks up the Backgrounds child
			// by name.
			BetweenGamesUI.Build(root, challenges);
			// Added last on Managers; with isAdditive false, MainMenu loads as a single scene.
			Add<LoadScene>(managers, l =>
			{
				l.sceneName = Scenes.MainMenu;
				l.isAdditive = false;
				l.loadOnStart = true;
			});
		}

		/// <summary>The panel with its load bar that shows while SceneLoader loads a scene.</summary>
		static void LoadingScreen(Transform root)
		{
			GameObject screen = Ui("LoadingScreen", root);
			GameObject panel = Ui("Loading", screen.transform);
			Text("LoadingLabel", panel.transform, "Loading...");
			Image barBG = Add<Image>(Ui("LoadBarBG", panel.transform), i => i.rectTransform.sizeDelta = new Vector2(600f, 40f));
			// The bar image is made as a child of the 600 by 40 background above.
			Add<SimpleLoadBar>(panel, b => { b.loadBarBG = barBG; b.loadBar = Add<Image>(Ui("LoadBar", barBG.transform)); b.smoothTime = 0.1f; });
			Add<GenericLoadingScreenUI>(screen, l => l.loadingRoot = panel);
		}

		static void Audio(Transform root)
		{
			GameObject audio = Go("Audio", root);
			// The mixer and its snapshots are plain objects; each snapshot is given the mixer it
			// belongs to.
			var mixer = new AudioMixer { name = "Mixer" };
			AudioMixerSnapshot Snapshot(string name) { return new AudioMixerSnapshot { name = name, audioMixer = mixer }; }
			Add<AudioManager>(audio, a =>
			{
				a.Listener = audio.AddComponent<AudioListener>();
				a.Mixer = mixer;
				a.DefaultSnapshot = Snapshot("Default");
				a.MicrogameActiveSnapshot = Snapshot("MicrogameActive");
				a.MuteAllSnapshot = Snapshot("MuteAll");
				a.LowMixedMusicSnapshot = Snapshot("LowMixedMusic");
			});
			GameObject music = Go("Music", audio.transform);
			// Looping tracks get a 30-second clip, one-shots a 2-second one; for example
			// GameFailed gets a 2-second clip with loop off, and none of the sources plays on
			// awake.
			AudioSource Source(string name, bool loop) { return Add<AudioSource>(name, music.transform, s => { s.clip = Clip(name, loop ? 30f : 2f); s.loop = loop; s.playOnAwake = false; }); }
			Add<MusicManager>(music, m =>
			{
				m.menuMusic = Source("MenuMusic", true);
				m.gameStartSpeedUp = Source("GameStartSpeedUp", false);
				m.gameStartLevelUp = Source("GameStartLevelUp", false);
				m.gameStartBoss = Source("GameStartBoss", false);
				m.gameFailed = Source("GameFailed", false);
				m.gamePassed = Source("GamePassed", false);
				m.challengeFailed = Source("ChallengeFailed", false);
				m.challengePassed = Source("ChallengePassed", false);
				m.bossMusic = Source("BossMusic", true);
				m.genericMicrogameMusic = Source("GenericMicrogameMusic", true);
			});
		}

		static void Backgrounds(Transform root)
		{
			GameObject backgrounds = Go("Backgrounds", root);
			Background Backdrop(string name)
			{
				return Add<Background>(name, backgrounds.transform, b =>
				{
					// Each background's only fadeable is a SpriteRenderer on its own object; its
					// particle array is empty, not null.
					b.fadeables = new[] { b.gameObject.AddComponent<SpriteRenderer>() };
					b.pSystems = new ParticleSystem[0];
				});
			}
			Add<BackgroundTransitioner>(backgrounds, t =>
			{
				t.mainMenu = Backdrop("MainMenuBackground");
				t.preGame = Backdrop("PreGameBackground");
				t.gameWon = Backdrop("GameWonBackground");
				t.gameLost = Backdrop("GameLostBackground");
				t.speedUp = Backdrop("SpeedUpBackground");
				t.levelUp = Backdrop("LevelUpBackground");
				t.megaChallenge = Backdrop("MegaChallengeBackground");
				t.challengeWon = Backdrop("ChallengeWonBackground");
				t.challengeLost = Backdrop("ChallengeLostBackground");
				t.gachaOpen = Backdrop("GachaOpenBackground");
			});
		}
	}
}
