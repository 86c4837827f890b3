/*
 * Builds, under the boot root, the canvas shown between microgames and after a set, then stores
 * its two main parts on the ChallengeManager. Build makes the canvas and its CanvasScaler first,
 * since every AnimatedRectTransform made through the local helpers takes that one scaler. The
 * lives, counter, endless counter and instruction parts are built before PrePostGameUI, which
 * receives them as fields. Countdowns and Results then add their own objects to the same canvas.
 * Build finds Backgrounds under the root by name, so the caller must build that child first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The boot root's between-games screen (PrePostGameUI with lives, instruction, game counters,
	/// event texts and countdowns) and results screen, joined to the ChallengeManager.
	/// </summary>
	public static class BetweenGamesUI
	{
		public static void Build(Transform root, ChallengeManager challenges)
		{
			Transform canvas = Ui("GameCanvas", root).transform;
			// Only the reference resolution is set here; Host.OnScreen scales UI positions by it
			// only when uiScaleMode is ScaleWithScreenSize.
			CanvasScaler scaler = Add<CanvasScaler>(canvas.gameObject, s => s.referenceResolution = new Vector2(750f, 1334f));
			AnimatedRectTransform Animated(GameObject go) { return Add<AnimatedRectTransform>(go, a => a.canvasScaler = scaler); }
			TextMeshProUGUI Counter(string name, Transform parent) { TextMeshProUGUI t = Tmp(name, parent); Animated(t.gameObject); return t; }

			GameObject prePost = Ui("PrePostGameUI", canvas);
			Transform prePostRoot = Ui("PrePostRoot", prePost.transform).transform;
			LivesCounterUI lives = Add<LivesCounterUI>(Ui("LivesCounter", prePostRoot), l =>
			{
				l.livesText = Tmp("LivesText", l.transform);
				// The callback runs inside Add, right after the component is added, so l.transform
				// is the LivesCounter object; the array holds exactly five icons, Life1 at index 0
				// to Life5 at index 4.
				l.lifeIcons = new GameObject[5];
				for (int i = 0; i < 5; i++) l.lifeIcons[i] = Add<Image>(Ui("Life" + (i + 1), l.transform)).gameObject;
			});
			GameObject counterRoot = Ui("GameCounter", prePostRoot);
			GameCounterUI counter = Add<GameCounterUI>(counterRoot, c =>
			{
				c.counterTextMiddle = Counter("CounterMiddle", counterRoot.transform);
				c.counterTextRight = Counter("CounterRight", counterRoot.transform);
				c.maxGameCountMiddle = Counter("MaxCountMiddle", counterRoot.transform);
				c.maxGameCountRight = Counter("MaxCountRight", counterRoot.transform);
				c.animatedRect = Animated(counterRoot);
				// With playOnAwake off, the source stays silent when its object wakes.
				c.tickSound = Add<AudioSource>(counterRoot, s => s.playOnAwake = false);
			});
			GameObject endlessRoot = Ui("GameCounterEndless", prePostRoot);
			// Unlike the normal counter, the endless one has a left text and no max-count texts.
			GameCounterEndlessUI endless = Add<GameCounterEndlessUI>(endlessRoot, c =>
			{
				c.counterTextLeft = Counter("EndlessLeft", endlessRoot.transform);
				c.counterTextMiddle = Counter("EndlessMiddle", endlessRoot.transform);
				c.counterTextRight = Counter("EndlessRight", endlessRoot.transform);
				c.animatedRect = Animated(endlessRoot);
				c.tickSound = Add<AudioSource>(endlessRoot, s => s.playOnAwake = false);
			});
			InstructionUI instruction = Add<InstructionUI>(Ui("Instruction", prePostRoot), i =>
			{
				i.instructionRoot = Ui("InstructionRoot", i.transform);
				i.instructionText = Tmp("InstructionText", i.instructionRoot.transform);
				i.instructionImage = Add<Image>(Ui("InstructionImage", i.instructionRoot.transform));
			});
			// Event texts go straight on the canvas, outside PrePostRoot, and begin off screen.
			AnimatedRectTransform EventText(string name, string text)
			{
				AnimatedRectTransform a = Animated(Tmp(name, canvas, text).gameObject);
				a.startOffScreen = true;
				return a;
			}
			(Passenger passenger, GameObject passengerRoot) = PassengerRig.Build(root);
			// Transform.Find returns null when the root has no child named Backgrounds, and
			// .gameObject then throws, so BootScene builds the backgrounds before calling this.
			GameObject backgroundRoot = root.Find("Backgrounds").gameObject;
			Add<PrePostGameUI>(prePost, p =>
			{
				p.prePostRoot = prePostRoot.gameObject;
				p.livesCounter = lives;
				p.gameCounterRoot = counterRoot;
				p.gameCounterEndlessRoot = endlessRoot;
				p.gameCounter = counter;
				p.gameCounterEndless = endless;
				p.passenger = passenger;
				p.passengerRoot = passengerRoot;
				p.backgroundRoot = backgroundRoot;
				p.instruction = instruction;
				p.speedUpText = EventText("SpeedUpText", "Speed up!");
				p.levelUpText = EventText("LevelUpText", "Level up!");
				p.megaGameText = EventText("MegaGameText", "Mega game!");
				p.prePostRootAnim = Animated(prePostRoot.gameObject);
				p.coinBling = Add<ParticleSystem>(Ui("CoinBling", prePostRoot));
			});
			// Add's result is not kept above, so the PrePostGameUI is read back from its object.
			challenges.PrePostGameUI = prePost.GetComponent<PrePostGameUI>();
			// These come after PrePostGameUI among the canvas's children, and a UI canvas draws
			// later children over earlier ones.
			Countdowns(canvas);
			challenges.ResultsScreenUI = Results(canvas);
		}

		static void Countdowns(Transform canvas)
		{
			Add<CountdownUI>(Ui("CountdownUI", canvas), c =>
			{
				// Each countdown's visible object starts inactive; its text, bar or car hang under
				// it.
				c.countdownUIObject = Ui("Countdown", c.transform, false);
				c.text = Text("CountdownText", c.countdownUIObject.transform);
			});
			// Along the bottom of the screen the car drives left from the right edge: to the garage door
			// in a normal game, on past it to the left edge in an endurance game.
			Add<CountdownUICar>(Ui("CountdownUICar", canvas), c =>
			{
				c.countdownUIObject = Ui("CountdownCar", c.transform, false);
				RectTransform At(string name, float x)
				{
					var r = (RectTransform)Ui(name, c.countdownUIObject.transform).transform;
					r.localPosition = new Vector3(x, -600f, 0f);
					return r;
				}
				// All markers share y -600; along x the car starts at 300, the normal target is
				// -150, just right of the garage door at -200, and the endurance target is -300,
				// beyond the door.
				c.garageDoor = At("GarageDoor", -200f).gameObject;
				c.car = At("Car", 300f);
				c.carImage = Add<Image>(c.car.gameObject);
				c.carSpr = Sprite("Car");
				c.crashedCarSpr = Sprite("CrashedCar");
				c.enduranceTargetPos = At("EnduranceTarget", -300f);
				c.normalTargetPos = At("NormalTarget", -150f);
				c.timerText = Tmp("CarTimerText", c.countdownUIObject.transform);
			});
			Add<CountdownUIFuel>(Ui("CountdownUIFuel", canvas), c =>
			{
				c.countdownUIObject = Ui("CountdownFuel", c.transform, false);
				c.bar = Add<Image>(Ui("FuelBar", c.countdownUIObject.transform));
				c.fuelMan = Add<Image>(Ui("FuelMan", c.countdownUIObject.transform));
				c.normalFace = Sprite("FuelManNormal");
				c.nervousFace = Sprite("FuelManNervous");
				c.failFace = Sprite("FuelManFail");
				c.ticks = new GameObject[5];
				// Bounding the loop by ticks.Length keeps it in step with the five-slot array
				// above.
				for (int i = 0; i < c.ticks.Length; i++) c.ticks[i] = Ui("FuelTick" + (i + 1), c.countdownUIObject.transform);
			});
		}

		static ResultsScreenUI Results(Transform canvas)
		{
			return Add<ResultsScreenUI>(Ui("ResultsScreenUI", canvas), r =>
			{
				Transform panel = Ui("ResultsRoot", r.transform).transform;
				r.resultsRoot = panel.gameObject;
				r.successRoot = Text("ChallengeWon", panel, "Challenge complete!").gameObject;
				r.failureRoot = Text("ChallengeLost", panel, "Challenge failed").gameObject;
				r.newTopScoreRoot = Text("NewTopScore", panel, "New top score!").gameObject;
				// This order is the order of coinCounters: index i holds the counter built from
				// lines[i], so reordering changes which counter each index refers to.
				string[] lines = { "SetBonusCoins", "GamesWonCoins", "CoinDoublerCoins", "PermanentDoublerCoins", "LivesLeftCoins", "MegaBonusCoins" };
				r.coinCounters = new CoinsCounterUI[lines.Length];
				for (int i = 0; i < lines.Length; i++)
				{
					r.coinCounters[i] = Add<CoinsCounterUI>(Ui(lines[i], panel), c =>
					{
						// Add runs this callback at once, inside the loop, so lines[i] reads the
						// current i; if the callback ran later, every one would see the loop's
						// final i, one past the end.
						c.coinCount = Tmp(lines[i] + "Count", c.transform);
						c.audioSource = Add<AudioSource>(c.gameObject, s => s.playOnAwake = false);
					});
				}
				r.coinDoubler = Add<ResultsScreenCoinDoublerUI>(Ui("CoinDoublers", panel), d =>
				{
					d.slot1 = Add<Image>(Ui("DoublerSlot1", d.transform));
					d.slot2 = Add<Image>(Ui("DoublerSlot2", d.transform));
					d.coinDoubler = Sprite("CoinDoubler");
					d.permanentCoinDoubler = Sprite("PermanentCoinDoubler");
				});
				// Button gives this a child ResultsCloseLabel reading Continue, so Host.Click
				// finds it by either name.
				r.closeButton = Button("ResultsClose", panel, "Continue");
			});
		}
	}
}
