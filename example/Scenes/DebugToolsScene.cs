using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The debug tools: buttons that build and play debug challenge sets (all microgames, the demo set, a list
	/// of scenes; one microgame from the debug menu), keys for the save (L, S, E, A), a normal set (C) and the
	/// dates (9), a button that reloads this scene, and the smaller debug parts. The coin key A of the
	/// free-items tool and the scroll keys L/R clash with the save keys, so each of those sits on a panel that
	/// replaces the save panel while it shows.
	/// </summary>
	public static class DebugToolsScene
	{
		public static void Build()
		{
			Transform canvas = Ui("DebugToolsCanvas").transform;
			CanvasScaler scaler = Add<CanvasScaler>(canvas.gameObject);
			GameObject events = Go("EventSystem");
			Add<EventSystem>(events);
			Add<DebugEventSystem>(events);

			void Set(string name, string label, System.Action<DebugChallengeSet> set)
			{
				Button b = Button(name, canvas, label);
				Add<DebugChallengeSet>(b.gameObject, d => { d.startOnClick = b; set(d); });
			}
			Set("AllMicrogamesButton", "All Microgames", d => d.allMicrogames = true);
			Set("DemoSetButton", "Demo Set", d => d.isWebVersion = true);
			Set("ScenePathsButton", "Eat and Swat", d => { d.scenePaths = new[] { "0014_Eat", "0035_Swat" }; d.lives = 1; });
			Add<ReloadSelfScene>(Button("ReloadButton", canvas, "Reload").gameObject);
			// The microgame menu turns on debug mode while this scene shows, so that PlayChallengeSet plays the
			// set just built instead of the saved one; it is not kept, so the set then plays on as a normal one.
			DebugMicrogamesScene.Menu(canvas);
			Add<DebugChallengeSet2>(canvas.gameObject);
			Add<DebugDate>(canvas.gameObject);
			Add<DebugAccelerometer>(canvas.gameObject);
			Add<DebugAndroidPauseAndFocus>(canvas.gameObject);

			GameObject save = Ui("SavePanel", canvas);
			GameObject items = Ui("FreeItemsPanel", canvas, false);
			GameObject scroll = Ui("ScrollPanel", canvas, false);
			Add<DebugSaveData>(save, d => { d.assignRandomGames = true; d.microgames = Scenes.MicrogameList; });
			Add<DebugGiveFreeItems>(items);
			Add<DebugScrollRect>(scroll, d => d.scroll = Add<ScrollRect>(Ui("ScrollView", scroll.transform)));
			void Swap(string name, string label, GameObject panel, GameObject other)
			{
				Add<ToggleOnOrOffObjectWhenOnButtonClick>(Button(name, panel.transform, label).gameObject, t => t.toggleObjects = new[] { panel, other });
			}
			Swap("FreeItemsButton", "Free Items", save, items);
			Swap("ScrollRectButton", "Scroll Rect", save, scroll);
			Swap("FreeItemsBackButton", "Back", items, save);
			Swap("ScrollBackButton", "Back", scroll, save);

			AnimatedRectTransform Rect(string name) { return Add<AnimatedRectTransform>(Ui(name, canvas), a => a.canvasScaler = scaler); }
			Add<DebugAnimatedRect>(canvas.gameObject, d => { d.anim1 = Rect("Rect1"); d.anim2 = Rect("Rect2"); });

			Add<DebugPassenger>(canvas.gameObject, d =>
			{
				d.updateFaceOnButtonClicks = new[] { Button("FacesButton", canvas, "Faces") };
				d.neutralButton = Button("NeutralButton", canvas, "Neutral");
				d.happyButton = Button("HappyButton", canvas, "Happy");
				d.sadButton = Button("SadButton", canvas, "Sad");
			});
			GameObject feed = Ui("WebCamFeed", canvas);
			Add<AspectRatioFitter>(feed);
			Add<RawImage>(feed);
			UIWebCamFeed camera = Add<UIWebCamFeed>(feed);
			Add<DebugWebCam>(canvas.gameObject, d => d.cameraFeed = camera);
		}
	}
}
