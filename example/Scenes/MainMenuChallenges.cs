/*
 * Adds the challenge tab's extra objects and components, hanging most of them on buttons and menus
 * already stored in the ChallengeMenuUI, so those fields must be set before this runs. LivesGames
 * and Toggle are local builders reused per button. Every power-up toggle and the extra-life toggle
 * point at the same play button and the same hidden IAPPowerUps store panel.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// What the challenge tab holds beside the menu itself: the sets' lives and games, the mega
	/// bonus and endless top score, the refresh button, the power-up toggles of the info view and
	/// the how-to-play popup.
	/// </summary>
	public static partial class MainMenuScene
	{
		static partial void ChallengeTabExtras(Transform challengeTab, ChallengeMenuUI menu)
		{
			Transform types = menu.selectChallengeTypeMenu.transform;
			// Texts go on the set button itself, named from it: a button named X gets X Lives and
			// X Games.
			ChallengeSetLivesGamesUI LivesGames(Button set, bool mega)
			{
				return Add<ChallengeSetLivesGamesUI>(set.gameObject, u =>
				{
					u.isMegaChallenge = mega;
					u.livesCount = Tmp(set.name + " Lives", set.transform);
					u.gamesCount = Tmp(set.name + " Games", set.transform);
				});
			}
			LivesGames(menu.startChallengeSetButton, false);
			LivesGames(menu.startMegaChallengeSetButton, true);
			Add<MegaChallengeBonusUI>(Ui("MegaBonus", menu.startMegaChallengeSetButton.transform), b => b.coinText = Tmp("MegaBonusAmount", b.transform));
			Add<EndlessModeTopScoreUI>(Ui("EndlessTopScore", menu.startEndlessChallengeSetButton.transform), t => t.text = Tmp("TopScore", t.transform));
			// The scene binds the refresh button to the persistent ChallengeManager.
			Button("RefreshButton", types, "Refresh").onClick.AddListener(() => ChallengeManager.Instance.RefreshChallengeSets());

			// The power-ups of the info view, each toggling its flag on the play button.
			PlayChallengeSetOnClick play = menu.playButton;
			Transform info = menu.challengeStartMenu.transform;
			// The store starts inactive; its Close button's CloseButton targets it.
			GameObject store = Ui("IAPPowerUps", challengeTab, false);
			Add<CloseButton>(Button("IAPPowerUpsClose", store.transform, "Close").gameObject, c => c.toBeClosed = store);
			// Everything is named from the enum value: GameTrimmer gives a button GameTrimmer,
			// labelled GameTrimmer, with children GameTrimmerOn (inactive), GameTrimmerOff,
			// GameTrimmerCount, GameTrimmerCountBG and GameTrimmerShop.
			void Toggle(PowerupDefinition.PowerupType type, Transform parent)
			{
				string name = type.ToString();
				Button b = Button(name, parent, name);
				Add<ToggleButtonState>(b.gameObject, t =>
				{
					t.objectOn = Ui(name + "On", b.transform, false);
					t.objectOff = Ui(name + "Off", b.transform);
				});
				Add<ToggleButtonFrameColour>(b.gameObject);
				Add<ToggleOnOrOffPowerUp>(b.gameObject, t =>
				{
					t.startChallenge = play;
					t.powerUpType = type;
					t.powerUpCount = Tmp(name + "Count", b.transform);
					t.IAPPowerUps = store;
					t.countBG = Ui(name + "CountBG", b.transform);
					t.shopLabel = Ui(name + "Shop", b.transform);
				});
			}
			// GameTrimmer sits on its own menu part; SpeedDown and CoinDoubler sit in the info
			// view.
			Toggle(PowerupDefinition.PowerupType.GameTrimmer, menu.powerUpGameTrimmerUI.transform);
			Toggle(PowerupDefinition.PowerupType.SpeedDown, info);
			Toggle(PowerupDefinition.PowerupType.CoinDoubler, info);
			// Extra life is built by hand rather than through Toggle: its ToggleButtonState gets
			// no on or off object, it has no ToggleButtonFrameColour, and its five life images sit
			// in the info view, not on the button.
			Button extraLife = Button("ExtraLife", info, "ExtraLife");
			Add<ToggleButtonState>(extraLife.gameObject);
			Add<ToggleOnOrOffExtraLife>(extraLife.gameObject, t =>
			{
				t.startChallenge = play;
				t.powerUpCount = Tmp("ExtraLifeCount", extraLife.transform);
				t.IAPPowerUps = store;
				t.countBG = Ui("ExtraLifeCountBG", extraLife.transform);
				t.shopLabel = Ui("ExtraLifeShop", extraLife.transform);
				t.lifeImages = new Image[5];
				for (int i = 0; i < 5; i++) t.lifeImages[i] = Add<Image>(Ui("SetLife" + (i + 1), info));
				t.livesOnSprite = Sprite("LifeOn");
				t.livesOffSprite = Sprite("LifeOff");
				t.addLivesSprite = Sprite("AddLife");
			});

			GameObject howTo = Ui("HowToPlayPopup", challengeTab);
			GameObject popup = Ui("HowToPlay", howTo.transform);
			Text("HowToPlayText", popup.transform, "Play each microgame before time runs out. Lose all your lives and the set is over.");
			Add<HowToPlayPopup>(howTo, h =>
			{
				h.popup = popup;
				// The start button is labelled Let's go, so Host.Click finds it by that text or by
				// HowToPlayStart.
				h.startChallengeSetButton = Add<PlayChallengeSetOnClickSimple>(Button("HowToPlayStart", popup.transform, "Let's go").gameObject);
			});
		}
	}
}
