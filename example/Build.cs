using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// What a scene file holds, written as code: objects, their components and the fields the
	/// scripts read. Nothing here wakes an object; the engine does once the scene is built.
	/// </summary>
	public static class Build
	{
		public static GameObject Go(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static GameObject Go(string name, Vector3 position, Transform parent = null, bool active = true)
		{
			GameObject go = Go(name, parent, active);
			go.transform.localPosition = position;
			return go;
		}

		/// <summary>A UI object: its transform is a RectTransform.</summary>
		public static GameObject Ui(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
		{
			T c = go.AddComponent<T>();
			set?.Invoke(c);
			return c;
		}

		public static T Add<T>(string name, Transform parent, Action<T> set = null) where T : Component
		{
			return Add(Go(name, parent), set);
		}

		public static Text Text(string name, Transform parent, string text = "", bool active = true)
		{
			return Add<Text>(Ui(name, parent, active), t => t.text = text);
		}

		public static TextMeshProUGUI Tmp(string name, Transform parent, string text = "", bool active = true)
		{
			return Add<TextMeshProUGUI>(Ui(name, parent, active), t => t.text = text);
		}

		/// <summary>A Button with an Image and a label child.</summary>
		public static Button Button(string name, Transform parent, string label = null, bool active = true)
		{
			GameObject go = Ui(name, parent, active);
			go.AddComponent<Image>();
			Button b = go.AddComponent<Button>();
			if (label != null) Text(name + "Label", go.transform, label);
			return b;
		}

		public static Sprite Sprite(string name) { return new Sprite { name = name }; }

		public static AudioClip Clip(string name, float length = 1f) { return new AudioClip { name = name, length = length }; }

		/// <summary>A data asset as the engine loads it: named, its fields set, then OnEnable.</summary>
		public static T Asset<T>(string name, Action<T> set = null) where T : ScriptableObject, new()
		{
			var asset = new T { name = name };
			set?.Invoke(asset);
			Engine.Call(asset, "Awake");
			Engine.Call(asset, "OnEnable");
			return asset;
		}

		/// <summary>
		/// What a microgame scene holds beside its game: the Main Camera, the MicrogamePlayer with its
		/// conditions, and on the game's root the parts that hand on the difficulty and the start.
		/// </summary>
		public static Camera Microgame(GameObject game, float beats, MicrogameCondition[] win, MicrogameCondition[] lose, bool stopOnEnd = false)
		{
			Add<InitiateMicrogameDifficultyAdjustables>(game);
			Add<ToggleMicrogameDisableables>(game, t => t.disableAllOnMicrogamePass = t.disableAllOnMicrogameFail = stopOnEnd);
			Add<MicrogamePlayer>("MicrogamePlayer", null, p =>
			{
				p.beats = beats;
				p.winConditions = win.ToList();
				p.loseConditions = lose.ToList();
				p.winGameEndDelay = p.loseGameEndDelay = 1f;
			});
			return Add<Camera>(Go("Main Camera", new Vector3(0, 0, -10)), c => { c.tag = "MainCamera"; c.orthographicSize = 5; });
		}
	}
}
