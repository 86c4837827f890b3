/*
 * Builds the gacha tab at runtime and wires it to the challenge tab's power-up packs. One
 * PowerUpStoreUsingCoins gets a button for each PowerUp value. The power-up assets feed both a
 * shared power-up pool and every trunk pool. Each trunk's pool, cost and button become a
 * GachaTrunk on a car that a FakeScroller cycles, and the reveal popup and its level meter share
 * one sunburst Animator. GachaUI receives the trunk buttons, their GachaTrunk components, the
 * reveal and the IAPcoins panel last, and all of these rely on the cars array being filled in
 * trunk order 0, 1, 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;
using Rarity = GachaAsset.Rarity;

namespace Example
{
	/// <summary>
	/// The gacha tab: GachaUI with its three car trunks on a FakeScroller, their pools, the reveal
	/// with its level meter and the IAPcoins panel (a panel only: billing is not rebuilt). Also the
	/// packs of the challenge tab's IAPPowerUps panel, each bound to PowerUpStoreUsingCoins.
	/// </summary>
	public static partial class MainMenuScene
	{
		static partial void GachaTab(Transform gachaTab, Camera uiCamera)
		{
			// The store wakes with the challenge tab, before the toggles that listen to it.
			Transform challengeTab = gachaTab.parent.Find("ChallengeTab");
			// All the pack buttons share this one store, and each listener captures its own pack,
			// since a foreach variable is fresh on each iteration; a value named A_B shows as the
			// label "A B".
			PowerUpStoreUsingCoins store = Add<PowerUpStoreUsingCoins>(challengeTab.gameObject);
			foreach (PowerUp pack in Enum.GetValues(typeof(PowerUp)))
			{
				Button(pack.ToString(), challengeTab.Find("IAPPowerUps"), pack.ToString().Replace('_', ' ')).onClick.AddListener(() => store.useCoinsBuyPowerUps(pack));
			}
			// The close button and the Android back-button handler both target this same panel
			// object.
			GameObject iapCoins = Ui("IAPcoins", gachaTab, false);
			Text("IAPcoinsTitle", iapCoins.transform, "Get more coins");
			Add<CloseButton>(Button("IAPcoinsClose", iapCoins.transform, "Close").gameObject, c => c.toBeClosed = iapCoins);
			Add<DisableObjectUsingAndroidBackButton>(iapCoins, d => d.obj = iapCoins);

			CanvasScaler scaler = gachaTab.parent.GetComponent<CanvasScaler>();
			// Shares the parent canvas's CanvasScaler; by default the object starts on screen,
			// with Down as its entry direction.
			AnimatedRectTransform Animated(GameObject go, bool offScreen = false, AnimatedRectTransform.AnimationDirection from = AnimatedRectTransform.AnimationDirection.Down)
			{
				return Add<AnimatedRectTransform>(go, a => { a.canvasScaler = scaler; a.startOffScreen = offScreen; a.startOffScreenFrom = from; });
			}
			RectTransform Rect(string name, Transform parent, float x, float y, float w = 100f, float h = 100f)
			{
				var r = (RectTransform)Ui(name, parent).transform;
				r.localPosition = new Vector3(x, y, 0f);
				r.sizeDelta = new Vector2(w, h);
				return r;
			}

			// The pools: each trunk holds every third registered microgame and the power-ups; a
			// microgame past level 3 is swapped for one from the power-up pool.
			string[] powerupNames = { "Coin Doubler", "Game Trimmer", "Extra Life", "Speed Down", "Challenge Refresher" };
			// Parallel to powerupNames by index, and index i is also cast to PowerupType, so the
			// enum order must match both arrays.
			Rarity[] powerupRarities = { Rarity.Rare, Rarity.Uncommon, Rarity.Uncommon, Rarity.Common, Rarity.Rare };
			// Each asset is named "Powerup" plus its enum member name, and its sprite is looked up
			// by the asset's name.
			GachaAsset[] powerups = Enumerable.Range(0, powerupNames.Length).Select(i => (GachaAsset)Asset<PowerupDefinition>("Powerup" + (PowerupDefinition.PowerupType)i, d =>
			{
				d.Type = GachaAsset.GachaAssetType.Powerup;
				d.powerType = (PowerupDefinition.PowerupType)i;
				d.RarityLabel = powerupRarities[i];
				d.UnlocalizedName = powerupNames[i];
				d.GachaSprite = Sprite(d.name);
			})).ToArray();
			// Gives every asset in the sequence the same entry weight.
			List<GachaItem> Items(IEnumerable<GachaAsset> assets, int entries) { return assets.Select(a => new GachaItem { Entries = entries, Asset = a }).ToList(); }
			GachaPool powerupPool = Asset<GachaPool>("PowerupPool", p => p.Items = Items(powerups, 1));

			// The trunk display: the cars on a FakeScroller moved by swipes or the arrow buttons,
			// and the background panels that cycle with them.
			AnimatedRectTransform display = Animated(Ui("TrunkDisplay", gachaTab), true);
			FakeScroller scroller = Add<FakeScroller>(display.gameObject);
			Add<FakeScrollerBG>(Ui("ScrollerBG", display.transform), b =>
			{
				b.fakeScroller = scroller;
				// Three slots one reference width apart (1080 is the CanvasScaler's reference
				// width), four panels so one is spare, and parking spots two widths out on either
				// side.
				b.slots = new[] { -1080f, 0f, 1080f }.Select((x, i) => Rect("BGSlot" + (i + 1), b.transform, x, 500f)).ToArray();
				b.objects = Enumerable.Range(1, 4).Select(i => Rect("BGPanel" + i, b.transform, 0f, 500f, 1080f, 600f)).ToArray();
				b.offscreenLeft = Rect("BGOffscreenLeft", b.transform, -2160f, 500f);
				b.offscreenRight = Rect("BGOffscreenRight", b.transform, 2160f, 500f);
				b.animatedRect = Animated(b.gameObject);
			});
			string[] trunkNames = { "Lowrider", "Convertible", "Sports Car" };
			string[] spineNames = { "lowrider", "convertible", "sportscar" };
			// trunkNames, spineNames and costs are all read by the same index k.
			int[] costs = { 100, 250, 500 };
			var cars = new FakeScrollerCar[3];
			// The lambdas in this loop read k, and the pool query ends in ToList, so they depend
			// on running during each call: a for loop has a single k shared by all iterations.
			for (int k = 0; k < 3; k++)
			{
				// Microgame i goes to trunk i % 3 with weight 3, and each power-up has weight 1;
				// with seven microgames, trunk 0 gets 0, 3 and 6, trunk 1 gets 1 and 4, and trunk
				// 2 gets 2 and 5. The five power-ups keep every pool non-empty.
				GachaPool pool = Asset<GachaPool>(trunkNames[k] + "Pool", p =>
					p.Items = Items(Scenes.MicrogameList.Microgames.Where((m, i) => i % 3 == k), 3).Concat(Items(powerups, 1)).ToList());
				RectTransform car = Rect(trunkNames[k] + "Car", display.transform, 0f, 0f, 700f, 700f);
				// The first car starts on screen; the other two start off screen to the right.
				Animated(car.gameObject, k > 0, AnimatedRectTransform.AnimationDirection.Right);
				// Labelled with the cost, e.g. "250 coins" for the Convertible.
				Button open = Button(trunkNames[k], car, costs[k] + " coins");
				GachaTrunk trunk = Add<GachaTrunk>(open.gameObject, t =>
				{
					t.itemPool = pool;
					t.powerupPool = powerupPool;
					// This is the trunk's first microgame, or the first power-up when fewer than k
					// + 1 microgames are registered.
					t.firstItem = pool.Items[0];
					t.coinCost = costs[k];
					t.trunkName = trunkNames[k];
				});
				Add<GachaTrunkUnlockedCount>(car.gameObject, c => { c.trunk = trunk; c.text = Tmp(trunkNames[k] + "Unlocked", car); });
				cars[k] = Add<FakeScrollerCar>(car.gameObject, c =>
				{
					c.fakeScroller = scroller;
					// For k = 0 the starting animation is "open_lowrider_closed".
					c.skeleton = Add<SkeletonGraphic>(Ui(trunkNames[k] + "Skeleton", car), s => s.startingAnimation = "open_" + spineNames[k] + "_closed");
					// Casts k, so GachaCarType must list the cars in trunk order.
					c.carType = (GachaUI.GachaCarType)k;
					c.myButton = open;
				});
			}
			scroller.objects = cars.Select(c => (RectTransform)c.transform).ToArray();
			scroller.scrollBoundary = Rect("ScrollBoundary", display.transform, 0f, 0f, 700f, 700f);
			scroller.touchZone = Rect("TouchZone", display.transform, 0f, 0f, 1080f, 1000f);
			scroller.scrollLeftButton = Button("ScrollLeft", display.transform, "<");
			scroller.scrollRightButton = Button("ScrollRight", display.transform, ">");
			scroller.scrollLeftButton.transform.localPosition = new Vector3(-450f, 0f, 0f);
			scroller.scrollRightButton.transform.localPosition = new Vector3(450f, 0f, 0f);
			Animated(scroller.scrollLeftButton.gameObject);
			Animated(scroller.scrollRightButton.gameObject);
			// The trunk buttons are disabled while the cars are dragged.
			scroller.disableOnDrag = cars.Select(c => c.myButton).ToArray();
			scroller.disableOnAnimate = display;
			scroller.uiCamera = uiCamera;
			scroller.hideOnGachaReveal = true;

			// The reveal: the results popup grows from nothing over the sunburst.
			GameObject sunBurst = Ui("SunBurst", gachaTab, false);
			// One Animator on the sunburst, also handed to the level meter below.
			Animator sunburstAnim = Add<Animator>(sunBurst);
			GachaRevealUI reveal = Add<GachaRevealUI>(Ui("GachaReveal", gachaTab), r =>
			{
				r.lowrider = cars[0];
				r.convertible = cars[1];
				r.sportscar = cars[2];
				r.resultsPopup = Animated(Ui("ResultsPopup", r.transform));
				r.resultsPopup.startScaleZero = true;
				Transform popup = r.resultsPopup.transform;
				r.newLabelText = Tmp("NewLabel", popup);
				// Only four rarity labels are built; there is none for Common.
				r.uncommonLabel = Tmp("UncommonLabel", popup, "Uncommon", false).gameObject;
				r.rareLabel = Tmp("RareLabel", popup, "Rare", false).gameObject;
				r.veryRareLabel = Tmp("VeryRareLabel", popup, "Very rare", false).gameObject;
				r.legendaryLabel = Tmp("LegendaryLabel", popup, "Legendary", false).gameObject;
				r.itemLabel = Tmp("ItemLabel", popup);
				r.itemImage = Add<Image>(Ui("ItemImage", popup));
				r.levelMeter = Add<MicrogameLevelMeterUI>(Ui("LevelMeter", popup), m =>
				{
					m.levelMeterRoot = Ui("LevelMeterRoot", m.transform, false);
					m.fillImage = Add<Image>(Ui("LevelFill", m.levelMeterRoot.transform));
					m.levelNumber = Tmp("LevelNumber", m.levelMeterRoot.transform, "1");
					m.particleRootObj = Add<ParticleSystem>(Ui("LevelParticles", m.levelMeterRoot.transform)).transform;
					m.anim = Add<Animator>(m.gameObject);
					m.sunburstAnim = sunburstAnim;
					m.fillAudio = Add<AudioSource>(m.gameObject, s => s.playOnAwake = false);
				});
				r.sunBurst = sunBurst;
				r.unlock = Tmp("Unlock", popup, "New!", false).gameObject;
				// Two separate sources, neither playing on awake, so two clips can sound at once.
				r.myAudioSource = Add<AudioSource>(r.gameObject, s => s.playOnAwake = false);
				r.myAudioSource2 = Add<AudioSource>(r.gameObject, s => s.playOnAwake = false);
				r.carRumblingAudio = Clip("CarRumbling", 1.5f);
				r.trunkOpenAudio = Clip("TrunkOpen");
				r.presentOpenAudio = Clip("PresentOpen");
				r.commonItemAudio = Clip("CommonItem");
				r.uncommonItemAudio = Clip("UncommonItem");
				r.rareItemAudio = Clip("RareItem", 1.5f);
				r.veryRareAudio = Clip("VeryRareItem");
				r.legendaryAudio = Clip("LegendaryItem", 2f);
				r.itemLevelUpAudio = Clip("ItemLevelUp");
			});
			// GetComponent finds each GachaTrunk because it was added to the trunk's button
			// object.
			Add<GachaUI>(gachaTab.gameObject, g =>
			{
				g.trunkDisplay = display;
				g.lowRiderCar = cars[0].myButton;
				g.convertibleCar = cars[1].myButton;
				g.sportsCar = cars[2].myButton;
				g.lowRiderCarTrunk = cars[0].myButton.GetComponent<GachaTrunk>();
				g.convertibleCarTrunk = cars[1].myButton.GetComponent<GachaTrunk>();
				g.sportsCarTrunk = cars[2].myButton.GetComponent<GachaTrunk>();
				g.gachaRevealView = reveal;
				// The reveal's OK button is built inside the results popup.
				g.gachaRevealCloseButton = Button("GachaRevealClose", reveal.resultsPopup.transform, "OK");
				g.sunBurst = sunBurst;
				g.IAPcoins = iapCoins;
			});
		}
	}
}
