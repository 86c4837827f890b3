/*
 * Builds the main menu scene from code: a canvas scaled to a 1080 by 1920 reference, a UI camera,
 * three tab roots, the challenge type picker and info view, the header bars, the quick-nav bar and
 * the footer. Build wires each piece into its controller component as it goes and then calls the
 * partial hooks. The gacha, passenger and service hooks find objects by the names given here, so
 * those names must stay, and so must the hooks' place at the end. A hook that no part implements
 * is dropped together with its call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The main menu: the quick-nav bar with its three tabs, the header and the footer, and the
	/// challenge menu with its info view. What else the tabs hold comes from the hooks below, each
	/// built in its own file.
	/// </summary>
	public static partial class MainMenuScene
	{
		/// <summary>
		/// Declared without bodies here; a call to any hook that no part implements does nothing.
		/// </summary>
		static partial void ChallengeTabExtras(Transform challengeTab, ChallengeMenuUI menu);
		static partial void GachaTab(Transform gachaTab, Camera uiCamera);
		static partial void PassengerTab(Transform passengerTab);
		static partial void Popups(Transform canvas);
		static partial void ServicePopups(Transform canvas);

		public static void Build()
		{
			Transform canvas = Ui("Canvas").transform;
			CanvasScaler scaler = Add<CanvasScaler>(canvas.gameObject, s =>
			{
				s.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
				s.referenceResolution = new Vector2(1080f, 1920f);
			});
			// Header bars start above the screen unless they show on the challenge menu; the info
			// view starts below it.
			AnimatedRectTransform Slide(string name, Transform parent, float y, bool startOffScreen = false,
				AnimatedRectTransform.AnimationDirection from = AnimatedRectTransform.AnimationDirection.Up)
			{
				GameObject go = Ui(name, parent);
				go.transform.localPosition = new Vector3(0f, y, 0f);
				return Animated(go, startOffScreen, from);
			}
			// All the animated pieces share the one CanvasScaler.
			AnimatedRectTransform Animated(GameObject go, bool startOffScreen, AnimatedRectTransform.AnimationDirection from)
			{
				return Add<AnimatedRectTransform>(go, a =>
				{
					a.canvasScaler = scaler;
					a.startOffScreen = startOffScreen;
					a.startOffScreenFrom = from;
				});
			}
			// The size is half the reference height, 1920 / 2 = 960; both the type picker's
			// scroller and GachaTab's scroller get this camera.
			Camera uiCamera = Add<Camera>(Go("UICamera", new Vector3(0f, 0f, -10f)), c => c.orthographicSize = scaler.referenceResolution.y / 2f);
			// The tabs are created before the header and nav, so as earlier siblings they draw
			// beneath them.
			Transform challengeTab = Ui("ChallengeTab", canvas).transform;
			Transform gachaTab = Ui("GachaTab", canvas).transform;
			Transform passengerTab = Ui("PassengerTab", canvas).transform;

			// The challenge menu: the type picker, and the info view that a type opens. The types stand
			// on a FakeScroller moved by swipes or its arrows: Normal in focus, Mega to its right and
			// Endless to its left.
			AnimatedRectTransform types = Slide("SelectChallengeType", challengeTab, 0f);
			Button normal = Button("Start Challenge Set", types.transform, "Normal");
			Button mega = Button("Start Mega Challenge Set", types.transform, "Mega");
			// The locked overlay and its button are children of the Mega button.
			GameObject megaLocked = Ui("MegaChallengeLocked", mega.transform);
			Button megaLockedButton = Button("MegaChallengeLockedButton", megaLocked.transform, "Locked");
			Button endless = Button("Start Endless Challenge Set", types.transform, "Endless");
			// This order is also the scroller's object order.
			Button[] typeButtons = { normal, mega, endless };
			Animated(normal.gameObject, false, AnimatedRectTransform.AnimationDirection.Left);
			Animated(mega.gameObject, true, AnimatedRectTransform.AnimationDirection.Right);
			Animated(endless.gameObject, true, AnimatedRectTransform.AnimationDirection.Left);
			RectTransform Sized(GameObject go, float w, float h) { var r = (RectTransform)go.transform; r.sizeDelta = new Vector2(w, h); return r; }
			FakeScroller typeScroller = Add<FakeScroller>(types.gameObject, f =>
			{
				f.objects = typeButtons.Select(b => (RectTransform)b.transform).ToArray();
				f.scrollBoundary = Sized(Ui("TypeScrollBoundary", types.transform), 700f, 700f);
				f.touchZone = Sized(Ui("TypeTouchZone", types.transform), 1080f, 1000f);
				f.scrollLeftButton = Button("TypeScrollLeft", types.transform, "<");
				f.scrollRightButton = Button("TypeScrollRight", types.transform, ">");
				f.scrollLeftButton.transform.localPosition = new Vector3(-450f, 0f, 0f);
				f.scrollRightButton.transform.localPosition = new Vector3(450f, 0f, 0f);
				// All three type buttons are disabled while the picker is dragged.
				f.disableOnDrag = typeButtons;
				f.disableOnAnimate = types;
				f.uiCamera = uiCamera;
			});
			AnimatedRectTransform info = Slide("ChallengeStartMenu", challengeTab, 0f, true, AnimatedRectTransform.AnimationDirection.Down);
			PlayChallengeSetOnClick play = Add<PlayChallengeSetOnClick>(Button("PlayButton", info.transform, "Play").gameObject);
			// The locked popup's close button and back-button handler both target it.
			GameObject lockedPopup = Ui("MegaChallengeLockedPopup", challengeTab);
			Text("Title", lockedPopup.transform, "Win more challenge sets to unlock the mega challenge");
			Add<CloseButton>(Button("CloseButton", lockedPopup.transform, "Close").gameObject, c => c.toBeClosed = lockedPopup);
			Add<DisableObjectUsingAndroidBackButton>(lockedPopup, d => d.obj = lockedPopup);
			ChallengeMenuUI menu = Add<ChallengeMenuUI>(challengeTab.gameObject, m =>
			{
				m.startChallengeSetButton = normal;
				m.startMegaChallengeSetButton = mega;
				m.megaChallengeLockedButton = megaLockedButton;
				m.startEndlessChallengeSetButton = endless;
				m.megaChallengeLockedDisplay = megaLocked;
				// The games-until-unlock text lives inside the locked popup, not in the menu.
				m.popupGamesUntilUnlocked = Tmp("GamesUntilUnlocked", lockedPopup.transform);
				m.selectChallengeTypeMenu = types;
				m.challengeStartMenu = info;
				m.fakeScroller = typeScroller;
				m.megaChallengeLockedPopup = lockedPopup;
				m.playButton = play;
				// The power-up displays sit in the info view; the game-trimmer one is created
				// without the false argument passed to the two top-score ones.
				m.powerUpGameTrimmerUI = Ui("PowerUpGameTrimmer", info.transform);
				m.powerUpTopScoreUI = Ui("PowerUpTopScore", info.transform, false);
				m.powerUpTopScoreUIAndroid = Ui("PowerUpTopScoreAndroid", info.transform, false);
			});

			// The header: coins and options on the challenge and gacha menus, the info view's back
			// button, the passenger photo bar with its delete button.
			GameObject header = Ui("Header", canvas);
			AnimatedRectTransform coinHeader = Slide("CoinHeader", header.transform, 860f);
			Add<CoinDisplayUI>(coinHeader.gameObject, c => c.myText = Text("Coins", coinHeader.transform));
			AnimatedRectTransform optionsHeader = Slide("OptionsHeader", header.transform, 860f);
			Button options = Button("OptionsButton", optionsHeader.transform, "Options");
			GameObject optionsPanel = Ui("OptionsPanel", optionsHeader.transform, false);
			Add<DisableObjectUsingAndroidBackButton>(optionsPanel, d => d.obj = optionsPanel);
			// The button starts with the Options sprite; one component flips the panel while
			// another swaps sprites1 for sprites2, both on the same button.
			Sprite optionsOpen = Sprite("Options"), optionsClose = Sprite("OptionsClose");
			options.GetComponent<Image>().sprite = optionsOpen;
			Add<ToggleOnOrOffObjectWhenOnButtonClick>(options.gameObject, t => t.toggleObjects = new[] { optionsPanel });
			Add<ToggleSpriteOnButtonPress>(options.gameObject, t =>
			{
				t.sprites1 = new[] { optionsOpen };
				t.sprites2 = new[] { optionsClose };
			});
			// Both start off screen, entering from Up, the default.
			AnimatedRectTransform detailsHeader = Slide("ChallengeDetailsHeader", header.transform, 860f, true);
			AnimatedRectTransform photoHeader = Slide("PassengerPhotoHeader", header.transform, 860f, true);
			Add<MainMenuHeaderUI>(header, h =>
			{
				h.coinHeader = coinHeader;
				h.optionsHeader = optionsHeader;
				h.challengeDetailsHeader = detailsHeader;
				// The back and delete buttons are built while the header is wired.
				h.challengeDetailBackButton = Button("BackButton", detailsHeader.transform, "Back");
				h.passengerPhotoHeader = photoHeader;
				h.passengerDeleteButton = Button("DeleteButton", photoHeader.transform, "Delete");
			});

			// The quick-nav bar, the Challenge tab selected.
			AnimatedRectTransform nav = Slide("QuickNav", canvas, -840f);
			// Sprites come by name, e.g. ChallengeNavButton and ChallengeNavButtonSelected.
			QuickNavUIButton Tab(string name, string label, bool selected)
			{
				return Add<QuickNavUIButton>(Button(name, nav.transform, label).gameObject, q =>
				{
					q.startSelected = selected;
					q.selectedSprite = Sprite(name + "Selected");
					q.unselectedSprite = Sprite(name);
				});
			}
			// Only the Challenge tab starts selected.
			QuickNavUIButton challengeNav = Tab("ChallengeNavButton", "Challenge", true);
			QuickNavUIButton gachaNav = Tab("GachaNavButton", "Gacha", false);
			QuickNavUIButton passengerNav = Tab("PassengerNavButton", "Passenger", false);
			Add<QuickNavUI>(nav.gameObject, q =>
			{
				q.navMenu = nav;
				// These Button lookups work because each QuickNavUIButton sits on its button's
				// object.
				q.challengeMenuButton = challengeNav.GetComponent<Button>();
				q.gachaMenuButton = gachaNav.GetComponent<Button>();
				q.passengerMenuButton = passengerNav.GetComponent<Button>();
				q.challengeNav = challengeNav;
				q.gachaNav = gachaNav;
				q.passengerNav = passengerNav;
			});

			// At y = -930, below the nav's -840.
			AnimatedRectTransform footer = Slide("Footer", canvas, -930f);
			Add<FooterUI>(footer.gameObject, f => f.animatedRect = footer);
			Add<ApplicationVersionNumber>(Tmp("Version", footer.transform).gameObject);

			// These calls must follow everything above: GachaTab finds ChallengeTab beside its own
			// tab, PassengerTab finds QuickNav, and ServicePopups finds Header, OptionsHeader and
			// OptionsPanel.
			ChallengeTabExtras(challengeTab, menu);
			GachaTab(gachaTab, uiCamera);
			PassengerTab(passengerTab);
			Popups(canvas);
			ServicePopups(canvas);
		}
	}
}
