using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Does the engine's part for a person at a console: registers the scenes, loads the boot scene,
	/// runs frames and turns typed commands into input.
	/// </summary>
	public class Host
	{
		const string Help = "commands: load SCENE | wait SECONDS | tap X Y | press X Y | move X Y | release | tilt X Y Z | key NAME | " +
			"click NAME | type NAME TEXT | pause | resume | quit | show NAME | save | help";

		readonly TextWriter output;
		bool paused;

		public string DataPath { get; private set; }

		public bool HasQuit { get; private set; }

		public Host(string dataPath, TextWriter output)
		{
			DataPath = dataPath;
			this.output = output;
		}

		/// <summary>A fresh engine and game, as when the app starts: the boot scene, then the main menu.</summary>
		public void Boot()
		{
			Engine.Reset();
			Debug.ErrorCount = 0;
			Debug.Sink = (type, line) => output.WriteLine(type == LogType.Log ? line : type + ": " + line);
			Directory.CreateDirectory(DataPath);
			Application.persistentDataPath = DataPath;
			Application.Reset();
			Social.Reset();
			GameSave.Instance.Data = new GameData();
			Scenes.Register();
			Engine.LoadNow(Scenes.Boot, LoadSceneMode.Single);
			Engine.Run(1f);
		}

		/// <summary>Runs one typed command; unknown or malformed commands print the help line.</summary>
		public void Execute(string line)
		{
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return;
			output.WriteLine("> " + line.Trim());
			string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
			try
			{
				switch (words[0])
				{
					case "load":
						SceneManager.LoadScene(rest);
						Engine.Run(0.1f);
						break;
					case "wait":
						Engine.Run(Number(words[1]));
						break;
					case "tap":
						Input.Press(Point(words));
						Engine.Step();
						Input.Release();
						Engine.Step();
						break;
					case "press":
						Input.Press(Point(words));
						Engine.Step();
						break;
					case "move":
						Input.Move(Point(words));
						Engine.Step();
						break;
					case "release":
						Input.Release();
						Engine.Step();
						break;
					case "tilt":
						Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
						Engine.Step();
						break;
					case "key":
						Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
						Engine.Step();
						break;
					case "click":
						Click(rest);
						break;
					case "type":
						Type(words[1], rest.Substring(words[1].Length).Trim());
						break;
					case "pause":
						Pause();
						break;
					case "resume":
						Engine.Broadcast("OnApplicationPause", false);
						Engine.Broadcast("OnApplicationFocus", true);
						paused = false;
						Engine.Step();
						break;
					case "quit":
						// A phone pauses the app before it closes it.
						if (!paused) Pause();
						Engine.Broadcast("OnApplicationQuit");
						HasQuit = true;
						break;
					case "show":
						Show(rest);
						break;
					case "save":
						output.WriteLine(SaveSummary());
						break;
					default:
						output.WriteLine(Help);
						break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
			{
				output.WriteLine(Help);
			}
		}

		void Pause()
		{
			Engine.Broadcast("OnApplicationFocus", false);
			Engine.Broadcast("OnApplicationPause", true);
			paused = true;
			Engine.Step();
		}

		static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

		static Vector2 Point(string[] words) { return new Vector2(Number(words[1]), Number(words[2])); }

		/// <summary>The text a person reads on an object: its Text or TextMeshPro labels, active ones only.</summary>
		public static string Label(GameObject go) { return string.Join(" | ", Texts(go)); }

		static string[] Texts(GameObject go)
		{
			return go.GetComponentsInChildren<Text>().Select(t => t.text)
				.Concat(go.GetComponentsInChildren<TMP_Text>().Select(t => t.text))
				.Where(t => !string.IsNullOrEmpty(t)).ToArray();
		}

		/// <summary>
		/// Presses an active, interactable Button that is not scaled to zero, found by its object's name or
		/// one of its labels. The pending Starts run first, as the engine's next frame runs them before a tap lands.
		/// </summary>
		public bool Click(string name)
		{
			Engine.RunStarts();
			Button button = UnityEngine.Object.FindObjectsOfType<Button>()
				.Where(b => b.isActiveAndEnabled && b.interactable && !ScaledToZero(b.transform))
				.FirstOrDefault(b => b.name == name || Texts(b.gameObject).Contains(name));
			if (button == null)
			{
				output.WriteLine("no active button " + name);
				return false;
			}
			try
			{
				button.onClick.Invoke();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			Engine.Step();
			return true;
		}

		void Type(string name, string text)
		{
			InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == name);
			if (field == null)
			{
				output.WriteLine("no active input field " + name);
				return;
			}
			field.text = text;
			Engine.Step();
		}

		void Show(string name)
		{
			GameObject[] found = Engine.Objects.Where(g => g.name == name).ToArray();
			if (found.Length == 0) output.WriteLine("no object " + name);
			foreach (GameObject go in found)
			{
				output.WriteLine(name + ": " + string.Join(" | ", Seen(go)));
			}
		}

		static bool ScaledToZero(Transform t) { return t.lossyScale.x == 0f || t.lossyScale.y == 0f; }

		/// <summary>
		/// What a person sees and hears of an object: whether it is active and where it is on the screen,
		/// then the images that are not blank white (sprite, colour when not white, disabled), the sounds and the texts on it.
		/// </summary>
		static IEnumerable<string> Seen(GameObject go)
		{
			string state = !go.activeInHierarchy ? "inactive" : ScaledToZero(go.transform) ? "active, scaled to zero," : "active";
			Vector2? at = OnScreen(go.transform);
			yield return state + (at is Vector2 p ? " at " + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y) : "");
			foreach (Image image in go.GetComponentsInChildren<Image>().Where(i => i.sprite != null || i.color != Color.white))
			{
				yield return "image " + (image.sprite != null ? image.sprite.name : "none") +
					(image.color != Color.white ? " colour " + image.color : "") + (image.enabled ? "" : " disabled");
			}
			foreach (AudioSource source in go.GetComponentsInChildren<AudioSource>())
			{
				yield return (source.clip != null ? source.clip.name : source.name) + (source.isPlaying ? " playing" : " silent");
			}
			string label = Label(go);
			if (label.Length > 0) yield return label;
		}

		/// <summary>
		/// The screen pixel at which an object stands, as `tap` takes it: a world object through the main
		/// camera; a UI object from the screen's centre (where its canvas, at the world's origin, stands) in
		/// the canvas's pixels scaled to the screen.
		/// </summary>
		static Vector2? OnScreen(Transform t)
		{
			if (!(t is RectTransform))
			{
				Camera camera = Camera.main;
				return camera != null ? (Vector2)camera.WorldToScreenPoint(t.position) : (Vector2?)null;
			}
			CanvasScaler scaler = t.GetComponentInParent<CanvasScaler>();
			float scale = 1f;
			if (scaler != null && scaler.uiScaleMode == CanvasScaler.ScaleMode.ScaleWithScreenSize)
			{
				// As the engine's scaler: the width and height ratios blended by matchWidthOrHeight, in log space.
				double w = Math.Log2(Screen.width / scaler.referenceResolution.x), h = Math.Log2(Screen.height / scaler.referenceResolution.y);
				scale = (float)Math.Pow(2, w + (h - w) * scaler.matchWidthOrHeight);
			}
			return new Vector2(Screen.width / 2f + t.position.x * scale, Screen.height / 2f + t.position.y * scale);
		}

		/// <summary>The saved data in short.</summary>
		public static string SaveSummary()
		{
			GameData d = GameSave.Instance.Data;
			PlayerData p = d.PlayerSave;
			ChallengeSet set = d.ChallengeSetSave.CurrentChallengeSet;
			return "coins " + p.Coins + ", unlocked " + string.Join(" ", d.MicrogameSave.UnlockedMicrogames.Select(m => m.ScenePath + ":L" + m.Level)) +
				", mega " + string.Join(" ", d.MicrogameSave.UnlockedMegaGames.Select(m => m.ScenePath)) +
				(set != null ? ", set " + set.Microgames.Count + " games " + set.PlayerStartingLives + " lives" : ", no set") +
				", powerups " + p.TotalPowerups + ", version " + d.Version;
		}
	}
}
