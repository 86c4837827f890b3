/*
 * Checks the game's start-up flow, with each test opening a Play session, driving it with typed
 * commands through Do, and then inspecting the active scene, save data, UI objects and the
 * session's Log. The boot test compares the seeded challenge set and the unlocked microgames with
 * the lists in Scenes. The tab test clicks through the nav bar and watches button state, sprites
 * and header positions. The loader test covers the one-scene-at-a-time rule, an additive LoadScene
 * component and a reload from the debug tools.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		/// <summary>
		/// First throws when no object has the name, so a missing object fails the test right here.
		/// </summary>
		static GameObject Named(string name) { return Engine.Objects.First(g => g.name == name); }

		[Fact]
		public void BootUnlocksTheStartingMicrogamesAndSeedsTheTutorialSet()
		{
			using (var play = new Play())
			{
				Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().name);
				ChallengeSet set = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet;
				Assert.Equal(Scenes.TutorialSet.Microgames.Select(m => m.ScenePath), set.Microgames.Select(m => m.ScenePath));
				Assert.Equal(Scenes.TutorialSet.StartingLives, set.PlayerStartingLives);
				GameSave.Instance.Load(); // what the boot wrote to the data folder
				// The lists are compared by ScenePath in order, so a reordered unlock list fails
				// as well.
				Assert.Equal(Scenes.StartingMicrogameList.Microgames.Select(m => m.ScenePath),
					GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames.Select(m => m.ScenePath));
			}
		}

		[Fact]
		public void TabClicksSwitchTheNavBarAndTheHeader()
		{
			using (var play = new Play())
			{
				var nav = Object.FindObjectOfType<QuickNavUI>();
				var header = Object.FindObjectOfType<MainMenuHeaderUI>();
				// Both positions are taken before any click as a baseline: the Passenger tab moves
				// both away and the Challenge tab must put both back.
				Vector3 coinsHome = header.coinHeader.transform.localPosition;
				Vector3 photoAway = header.passengerPhotoHeader.transform.localPosition;

				play.Do("click Passenger", "wait 2");
				Assert.False(nav.passengerMenuButton.interactable);
				Assert.True(nav.challengeMenuButton.interactable);
				Assert.Equal(nav.passengerNav.selectedSprite, nav.passengerNav.GetComponent<Image>().sprite);
				Assert.Equal(nav.challengeNav.unselectedSprite, nav.challengeNav.GetComponent<Image>().sprite);
				Assert.NotEqual(coinsHome, header.coinHeader.transform.localPosition);
				Assert.NotEqual(photoAway, header.passengerPhotoHeader.transform.localPosition);

				play.Do("click Challenge", "wait 2");
				Assert.False(nav.challengeMenuButton.interactable);
				Assert.Equal(coinsHome, header.coinHeader.transform.localPosition);
				Assert.Equal(photoAway, header.passengerPhotoHeader.transform.localPosition);

				// The info view hides the bar until its Back button; Escape closes the locked popup.
				play.Do("click Normal", "wait 2", "click Gacha");
				// The harness logs this instead of clicking, since the info view has hidden the
				// bar.
				Assert.Contains("no active button Gacha", play.Log);
				play.Do("click Back", "wait 2");
				Assert.True(nav.gachaMenuButton.interactable);
				// This keeps the Mega set locked, so its button opens the locked popup.
				GameSave.Instance.Data.MegaChallengeSetSave.ChallengeSetsUntilUnlock = 2;
				play.Do("click Mega");
				Assert.True(Named("MegaChallengeLockedPopup").activeSelf);
				play.Do("key Escape");
				Assert.False(Named("MegaChallengeLockedPopup").activeSelf);
			}
		}

		[Fact]
		public void SceneLoaderLoadsOneSceneAtATimeLoadSceneAddsItsSceneAndReloadRebuildsTheActiveOne()
		{
			using (var play = new Play())
			{
				var events = new List<string>();
				SceneLoader.Instance.OnLoadingScene += () => events.Add("loading");
				SceneLoader.Instance.OnSceneLoaded += () => events.Add("loaded");
				SceneLoader.Instance.LoadSceneAsync(Scenes.Empty);
				// The second request arrives while Empty is still loading, so it is refused with a
				// log line and each event fires just once.
				SceneLoader.Instance.LoadSceneAsync(Scenes.MainMenu);
				Assert.True(Named("Loading").activeSelf);
				play.Do("wait 0.5");
				Assert.Equal(new[] { "loading", "loaded" }, events);
				Assert.Equal(Scenes.Empty, SceneManager.GetActiveScene().name);
				Assert.False(Named("Loading").activeSelf);
				Assert.Contains("Want to load MainMenu but another scene", play.Log);
				// No nav bar means the main menu was replaced by Empty and not loaded again.
				Assert.Null(Object.FindObjectOfType<QuickNavUI>());

				bool loaded = false;
				var load = new GameObject("Loader").AddComponent<LoadScene>();
				load.sceneName = Scenes.MainMenu;
				load.loadOnStart = true;
				load.onLoadComplete = new UnityEvent();
				load.onLoadComplete.AddListener(() => loaded = true);
				play.Do("wait 0.5");
				Assert.True(loaded);
				// Empty stays active, so LoadScene added MainMenu beside it, and the Loader object
				// is still alive.
				Assert.Equal(Scenes.Empty, SceneManager.GetActiveScene().name);
				Assert.True(load);
				Assert.NotNull(Object.FindObjectOfType<QuickNavUI>());

				play.Do("load DebugTools");
				GameObject tools = Named("DebugToolsCanvas");
				play.Do("click Reload", "wait 0.1");
				Assert.Equal("DebugTools", SceneManager.GetActiveScene().name);
				// Unity's bool check on a destroyed object is false, which shows the reload
				// rebuilt the canvas and did not keep the old one.
				Assert.False(tools);
				Assert.True(Named("DebugToolsCanvas"));
			}
		}
	}
}
