using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>The debug microgame menu: one button a microgame (cloned from a template), played in a loop.</summary>
	public static class DebugMicrogamesScene
	{
		public static void Build()
		{
			// The menu outlives the microgame scenes it loads: its manager runs the loop and destroys itself on Stop.
			Transform canvas = Ui("DebugCanvas").transform;
			Add<PreserveGameObject>(canvas.gameObject);
			Menu(canvas);
		}

		/// <summary>The microgame menu on a canvas: a button template cloned for each microgame, and its controls.</summary>
		internal static void Menu(Transform canvas)
		{
			GameObject children = Ui("DebugMenu", canvas);
			Transform list = Ui("MicrogameButtons", children.transform).transform;
			Button template = Button("MicrogameButton", list);
			Add<DebugMicrogameButton>(template.gameObject, b =>
			{
				b.myButton = template;
				b.myText = Text("Label", template.transform, "Microgame");
			});
			Add<DebugMicrogameManager>(canvas.gameObject, m =>
			{
				m.buttonTemplate = template.gameObject;
				m.childObjects = children;
				m.stopButton = Button("StopButton", canvas, "Stop");
				m.mainMenuButton = Button("MainMenuButton", children.transform, "Main Menu");
				m.difficultyText = Text("DifficultyText", canvas);
				m.timeUp = Button("TimeUpButton", canvas, "+");
				m.timeDown = Button("TimeDownButton", canvas, "-");
				m.timeText = Text("TimeText", canvas, "x 1.00");
			});
		}
	}
}
