// Stand-in for the engine's Time, Input, Screen, Debug, Application and Resources: plain values
// that the host sets and the frame loop (Runtime.cs) advances.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Read-only here and always equal to the frame step, while in Unity it is a separate
		/// settable value that defaults to 0.02.
		/// </summary>
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameTime;
			realtimeSinceStartup += unscaledDeltaTime;
			deltaTime = Engine.FrameTime * timeScale;
			time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	/// <summary>
	/// One pointer (a touch that is also the left mouse button), keys and the accelerometer. The host
	/// queues what a person does with Press, Move, Release, Key and acceleration; each frame shows it.
	/// </summary>
	public static class Input
	{
		static bool held, pressQueued, releaseQueued;
		static Vector2 pointer, lastPointer;
		static readonly List<KeyCode> keysQueued = new List<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Touch[] frameTouches = new Touch[0];
		static bool downThisFrame, upThisFrame;

		public static Vector3 acceleration;

		internal static void Reset()
		{
			held = pressQueued = releaseQueued = downThisFrame = upThisFrame = false;
			keysQueued.Clear();
			keysDown.Clear();
			frameTouches = new Touch[0];
			acceleration = new Vector3(0f, 0f, -1f);
		}

		public static void Press(Vector2 position) { pointer = position; pressQueued = true; }

		public static void Move(Vector2 position) { pointer = position; }

		public static void Release() { releaseQueued = true; }

		public static void Key(KeyCode key) { keysQueued.Add(key); }

		internal static void NewFrame()
		{
			keysDown.Clear();
			foreach (KeyCode k in keysQueued) keysDown.Add(k);
			keysQueued.Clear();
			downThisFrame = upThisFrame = false;
			TouchPhase phase = TouchPhase.Stationary;
			if (pressQueued && !held)
			{
				held = true;
				downThisFrame = true;
				phase = TouchPhase.Began;
				lastPointer = pointer;
			}
			else if (releaseQueued && held)
			{
				held = false;
				upThisFrame = true;
				phase = TouchPhase.Ended;
			}
			else if (held && pointer != lastPointer)
			{
				phase = TouchPhase.Moved;
			}
			pressQueued = releaseQueued = false;
			bool show = held || upThisFrame;
			frameTouches = show ? new[] { new Touch { position = pointer, deltaPosition = pointer - lastPointer, phase = phase } } : new Touch[0];
			lastPointer = pointer;
		}

		/// <summary>
		/// The pointer counts as one touch while held and on its release frame, so mouse-style
		/// input shows up as a touch, while a desktop Unity player reports no touches for the
		/// mouse.
		/// </summary>
		public static int touchCount { get { return frameTouches.Length; } }

		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }

		public static Touch GetTouch(int index) { return frameTouches[index]; }

		public static Vector3 mousePosition { get { return new Vector3(pointer.x, pointer.y, 0f); } }

		/// <summary>
		/// Only button 0 exists here and other buttons always read false, while Unity also reports
		/// the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && downThisFrame; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && upThisFrame; }

		/// <summary>
		/// Only "Fire1" is known here, and it follows the pointer alone; Unity reads any button set
		/// up in its input settings and throws for other names.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && downThisFrame; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed writable values stand in for the real window size, which Unity reports and does
		/// not let code set.
		/// </summary>
		public static int width = 750;
		public static int height = 1334;
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		public string text = "";
		public TouchScreenKeyboardType type;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return new TouchScreenKeyboard { text = text ?? "", type = keyboardType };
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Where log lines go; the host prints them. Errors are also counted.</summary>
		public static Action<LogType, string> Sink = (type, line) => Console.WriteLine(type == LogType.Log ? line : type + ": " + line);
		public static int ErrorCount;

		public static void Log(object message) { Sink(LogType.Log, message?.ToString() ?? "Null"); }

		public static void LogWarning(object message) { Sink(LogType.Warning, message?.ToString() ?? "Null"); }

		public static void LogError(object message) { ErrorCount++; Sink(LogType.Error, message?.ToString() ?? "Null"); }

		public static void LogException(Exception exception) { ErrorCount++; Sink(LogType.Exception, exception.ToString()); }
	}

	public enum UserAuthorization { WebCam = 1, Microphone = 2 }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

	public static class Application
	{
		public static string persistentDataPath = "";
		public static string version = "1.0";
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static readonly List<string> OpenedURLs = new List<string>();
		static UserAuthorization granted;


		public static void OpenURL(string url)
		{
			// The URL is only recorded and logged here, while Unity opens it.
			OpenedURLs.Add(url);
			Debug.Log("[OpenURL] " + url);
		}

		/// <summary>The stand-in camera is there to be used: a request is granted.</summary>
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
		{
			granted |= mode;
			return new AsyncOperation { isDone = true, progress = 1f };
		}

		public static bool HasUserAuthorization(UserAuthorization mode) { return (granted & mode) == mode; }

		public static void Reset() { OpenedURLs.Clear(); granted = 0; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

		public override bool keepWaiting { get { return predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool started;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>
		/// Unloads nothing and returns an operation that is already done, while Unity's completes
		/// over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		internal int handle;

		public bool IsValid() { return handle != 0; }

		public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }

		public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }

		public override bool Equals(object other) { return other is Scene s && s.handle == handle; }

		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		public static int sceneCountInBuildSettings { get { return Engine.SceneCount; } }

		public static Scene GetActiveScene() { return Engine.ActiveScene; }

		public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.Load(Engine.SceneIndex(sceneName), mode); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return Engine.Load(sceneBuildIndex, mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Engine.Load(Engine.SceneIndex(sceneName), mode); }
	}
}
