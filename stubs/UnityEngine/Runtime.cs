// Stand-in for the engine's player loop: the object registry, message methods called by reflection,
// activation, destruction at the end of the frame, coroutines, Invoke, cloning and scene loading.
// A console host drives it with Engine.Step(); nothing here draws anything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Root;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Waiting;
		internal float WakeTime;
		internal bool Done;
	}

	public static class Engine
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
		static readonly List<Component> physical = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object target, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), Func<object, object, object>> methods = new Dictionary<(Type, string), Func<object, object, object>>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<(AsyncOperation op, int index, LoadSceneMode mode)> loads = new List<(AsyncOperation, int, LoadSceneMode)>();
		static int building;
		static int cloning;
		static readonly object Skip = new object();
		static int sceneHandle;
		internal static Scene ActiveScene;
		internal static Scene Building;
		internal static readonly Scene Kept = new Scene { name = "DontDestroyOnLoad", buildIndex = -1, handle = -1 };

		public const float FrameTime = 1f / 60f;

		/// <summary>Forgets every object, scene load, coroutine and clock: a fresh engine for the host.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) go.destroyed = true;
			foreach (MonoBehaviour b in behaviours) b.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			unstarted.Clear();
			physical.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			scenes.Clear();
			loads.Clear();
			building = 0;
			ActiveScene = new Scene { name = "", buildIndex = -1, handle = ++sceneHandle };
			Time.Reset();
			Input.Reset();
			Physics.Reset();
		}

		public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }

		public static IEnumerable<string> SceneNames { get { return scenes.Select(s => s.name); } }

		internal static int SceneCount { get { return scenes.Count; } }

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }

		internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }

		public static IEnumerable<GameObject> Objects { get { return Live(); } }

		internal static void Register(GameObject go)
		{
			go.sceneOf = building > 0 ? Building : ActiveScene;
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
			{
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
			}
		}

		internal static List<Object> Find(Type type)
		{
			var found = new List<Object>();
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				List<Component> components = go.components;
				for (int j = 0; j < components.Count; j++)
				{
					if (!components[j].destroyed && type.IsInstanceOfType(components[j])) found.Add(components[j]);
				}
			}
			return found;
		}

		internal static Transform ToRect(Transform t)
		{
			var r = new RectTransform { localPosition = t.localPosition, localRotation = t.localRotation, localScale = t.localScale };
			r.gameObject = t.gameObject;
			r.parentT = t.parentT;
			if (t.parentT != null) t.parentT.children[t.parentT.children.IndexOf(t)] = r;
			foreach (Transform c in t.children) { c.parentT = r; r.children.Add(c); }
			t.gameObject.components[0] = r;
			return r;
		}

		// ---- messages ----

		/// <summary>The message method of that name (none or one parameter) as a compiled call, or null.</summary>
		static Func<object, object, object> Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out Func<object, object, object> call))
			{
				MethodInfo m = null;
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				if (m != null)
				{
					var target = System.Linq.Expressions.Expression.Parameter(typeof(object));
					var arg = System.Linq.Expressions.Expression.Parameter(typeof(object));
					ParameterInfo[] ps = m.GetParameters();
					System.Linq.Expressions.Expression body = System.Linq.Expressions.Expression.Call(
						System.Linq.Expressions.Expression.Convert(target, m.DeclaringType), m,
						ps.Select(p => System.Linq.Expressions.Expression.Convert(arg, p.ParameterType)));
					body = m.ReturnType == typeof(void)
						? System.Linq.Expressions.Expression.Block(body, System.Linq.Expressions.Expression.Constant(null))
						: (System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.Convert(body, typeof(object));
					call = System.Linq.Expressions.Expression.Lambda<Func<object, object, object>>(body, target, arg).Compile();
				}
				methods[(type, name)] = call;
			}
			return call;
		}

		/// <summary>Calls a message method by name, like the engine: a missing method is no error, an exception is logged.</summary>
		public static object Call(Object target, string name, object arg = null)
		{
			Func<object, object, object> m = Method(target.GetType(), name);
			if (m == null) return null;
			try
			{
				object result = m(target, arg);
				if (name == "Start" && result is IEnumerator routine && target is MonoBehaviour mb)
				{
					mb.StartCoroutine(routine);
				}
				return result;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		/// <summary>Sends a message to every live MonoBehaviour of an object.</summary>
		public static void Send(GameObject go, string name, object arg = null)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.destroyed) Call(b, name, arg);
			}
		}

		/// <summary>Sends a message such as OnApplicationPause to every active object.</summary>
		public static void Broadcast(string name, object arg = null)
		{
			foreach (MonoBehaviour b in behaviours.ToList())
			{
				if (!b.destroyed && b.isActiveAndEnabled) Call(b, name, arg);
			}
		}

		// ---- activation ----

		/// <summary>The live colliders and rigidbodies on active objects, for the physics step.</summary>
		internal static List<Component> Physical()
		{
			physical.RemoveAll(c => c.destroyed);
			return physical.Where(c => c.gameObject.activeInHierarchy).ToList();
		}

		internal static void Added(Component c)
		{
			if (c is Collider || c is Collider2D || c is Rigidbody || c is Rigidbody2D) physical.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (building == 0 && cloning == 0 && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (!mb.awoken)
				{
					mb.awoken = true;
					unstarted.Add(mb);
					Call(mb, "Awake");
				}
				if (mb.isEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
			}
			else if (c is Behaviour b && b.isEnabled)
			{
				Call(b, "OnEnable");
			}
		}

		static void Sleep(Component c)
		{
			if (c is Behaviour b && b.isEnabled && (!(c is MonoBehaviour mb) || mb.awoken)) Call(b, "OnDisable");
		}

		static void Activate(IEnumerable<GameObject> gos)
		{
			foreach (GameObject go in gos)
			{
				foreach (Component c in go.components.ToList())
				{
					if (!c.destroyed && go.activeInHierarchy) Wake(c);
				}
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.selfActive == value) return;
			List<GameObject> tree = Tree(go).ToList();
			List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
			go.selfActive = value;
			if (building > 0) return;
			Changed(tree, before);
		}

		internal static void ParentChanged(GameObject go, bool wasActive)
		{
			if (building > 0 || wasActive == go.activeInHierarchy) return;
			List<GameObject> tree = Tree(go).ToList();
			Changed(tree, tree.Select(g => wasActive && g.selfActive).ToList());
		}

		static void Changed(List<GameObject> tree, List<bool> before)
		{
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (before[i] == now) continue;
				if (now)
				{
					Activate(new[] { tree[i] });
				}
				else
				{
					foreach (Component c in tree[i].components.ToList()) Sleep(c);
					StopCoroutines(tree[i]);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (building > 0 || b.go == null || !b.go.activeInHierarchy) return;
			if (b is MonoBehaviour mb && !mb.awoken) return;
			Call(b, b.isEnabled ? "OnEnable" : "OnDisable");
		}

		// ---- destruction ----

		internal static void Destroy(Object obj, float t)
		{
			if (obj) doomed.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Tree(go).Reverse())
				{
					bool active = g.activeInHierarchy;
					foreach (Component c in g.components.ToList()) Kill(c, active);
				}
				go.transform.parentT?.children.Remove(go.transform);
				foreach (GameObject g in Tree(go).ToList()) g.destroyed = true;
				objects.RemoveAll(o => o.destroyed);
			}
			else if (obj is Component c && !(c is Transform))
			{
				Kill(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else
			{
				// Nothing here keeps a Transform from reaching this branch, so it is only flagged
				// destroyed and stays attached to its object; Unity refuses to destroy a Transform
				// and logs an error instead.
				obj.destroyed = true;
			}
		}

		static void Kill(Component c, bool active)
		{
			if (c.destroyed) return;
			if (active) Sleep(c);
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, x => true);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// An object that has a parent is skipped without a message here; Unity logs a warning
			// that DontDestroyOnLoad only works for root GameObjects.
			if (go != null && go.transform.parent == null) go.sceneOf = Kept;
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { Owner = owner, Root = routine };
			c.Stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.Owner == (object)owner && which(c)).ToList()) { c.Done = true; coroutines.Remove(c); }
		}

		static void StopCoroutines(GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>()) StopCoroutines(mb, c => true);
		}

		static void Advance(Coroutine c)
		{
			while (!c.Done && c.Stack.Count > 0)
			{
				IEnumerator top = c.Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					c.Stack.Clear();
				}
				if (c.Done) return;
				if (!more)
				{
					if (c.Stack.Count > 0) c.Stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c.Stack.Push(nested);
					continue;
				}
				c.Waiting = y;
				if (y is WaitForSeconds w) c.WakeTime = Time.time + w.Seconds;
				return;
			}
			c.Done = true;
			coroutines.Remove(c);
		}

		static bool Ready(Coroutine c, string phase)
		{
			object y = c.Waiting;
			switch (y)
			{
				case null: return phase == "Update";
				case WaitForEndOfFrame _: return phase == "EndOfFrame";
				case WaitForFixedUpdate _: return phase == "FixedUpdate";
				case WaitForSeconds _: return phase == "Update" && Time.time >= c.WakeTime;
				case CustomYieldInstruction custom: return phase == "Update" && !custom.keepWaiting;
				case AsyncOperation op: return phase == "Update" && op.isDone;
				case Coroutine other: return phase == "Update" && other.Done;
				default: return phase == "Update";
			}
		}

		static void RunCoroutines(string phase)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.Done && c.Owner && Ready(c, phase)) Advance(c);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add((owner, method, Time.time + time));
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToList())
			{
				if (Time.time < i.at || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (!i.owner) continue;
				Call(i.owner, i.method);
			}
		}

		// ---- the frame ----

		static void Each(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.started && Method(b.GetType(), message) != null && b.isActiveAndEnabled) Call(b, message);
			}
		}

		/// <summary>Start for each woken behaviour that is active and enabled, in the order the behaviours were added.</summary>
		public static void RunStarts()
		{
			if (unstarted.Count == 0) return;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled)
				{
					unstarted.Remove(b);
					b.started = true;
					Call(b, "Start");
				}
			}
			unstarted.RemoveAll(b => b.destroyed);
		}

		/// <summary>Runs one frame of 1/60 s: Start, FixedUpdate and physics, Update, coroutines, Invoke, LateUpdate, scene loads, end of frame, destruction.</summary>
		public static void Step()
		{
			// Each Step is one frame of exactly 1/60 s with exactly one FixedUpdate and one
			// physics step, whatever the time. Unity instead runs FixedUpdate zero, one or several
			// times per frame on its own fixed timestep (0.02 s by default), so a frame's length
			// and its count of physics steps vary there.
			Time.Advance();
			Input.NewFrame();
			RunStarts();
			Each("FixedUpdate");
			Physics.Step();
			RunCoroutines("FixedUpdate");
			RunStarts();
			Each("Update");
			RunInvokes();
			RunCoroutines("Update");
			Each("LateUpdate");
			RunLoads();
			RunCoroutines("EndOfFrame");
			foreach (var d in doomed.ToList())
			{
				if (Time.time + 1e-4f < d.at) continue;
				doomed.Remove(d);
				DestroyNow(d.target);
			}
		}

		/// <summary>Runs as many frames as the given seconds of play take.</summary>
		public static void Run(float seconds)
		{
			// Even 0 seconds runs one frame. For example, 0.5 s gives 30 frames and 0.01 s rounds
			// to 1 frame.
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Step();
		}

		// ---- scenes ----

		internal static AsyncOperation Load(int index, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			if (index < 0 || index >= scenes.Count)
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not registered.");
				op.isDone = true;
				return op;
			}
			loads.Add((op, index, mode));
			return op;
		}

		static void RunLoads()
		{
			foreach (var l in loads.ToList())
			{
				// Each load takes a fixed two frames here. On the first frame's pass it only
				// reports progress 0.9, and on the next frame it builds the scene after LateUpdate
				// and reports done. In Unity, how long an asynchronous load takes depends on the
				// scene being loaded.
				if (!l.op.started) { l.op.started = true; l.op.progress = 0.9f; continue; }
				loads.Remove(l);
				LoadNow(l.index, l.mode);
				l.op.progress = 1f;
				l.op.isDone = true;
			}
		}

		/// <summary>Builds a registered scene at once (the host's first scene; SceneManager's loads come here at the end of a frame).</summary>
		public static void LoadNow(int index, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject root in Live().Where(g => g.transform.parent == null && g.sceneOf != Kept).ToList()) DestroyNow(root);
			}
			var scene = new Scene { name = scenes[index].name, buildIndex = index, handle = ++sceneHandle };
			Building = scene;
			building++;
			int first = objects.Count;
			try
			{
				scenes[index].build();
			}
			finally
			{
				building--;
			}
			if (mode == LoadSceneMode.Single) ActiveScene = scene;
			Activate(objects.Skip(first).Where(g => !g.destroyed).ToList());
		}

		public static void LoadNow(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			int index = SceneIndex(name);
			if (index < 0) throw new ArgumentException("No scene named " + name + " is registered.");
			LoadNow(index, mode);
		}

		// ---- cloning ----

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if (original is GameObject || original is Component)
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				cloning++;
				GameObject copy;
				try
				{
					copy = CloneTree(src, map);
					foreach (var pair in map.ToList())
					{
						if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
					}
				}
				finally
				{
					cloning--;
				}
				copy.sceneOf = building > 0 ? Building : ActiveScene;
				copy.name = src.name + "(Clone)";
				if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
				if (building == 0) Activate(Tree(copy).ToList());
				return (Object)map[original];
			}
			var clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var copy = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			copy.selfActive = src.selfActive;
			map[src] = copy;
			Transform from = src.transform;
			if (from is RectTransform rect)
			{
				var to = (RectTransform)copy.AddComponent(typeof(RectTransform));
				to.sizeDelta = rect.sizeDelta;
				to.pivot = rect.pivot;
			}
			copy.transform.localPosition = from.localPosition;
			copy.transform.localRotation = from.localRotation;
			copy.transform.localScale = from.localScale;
			map[from] = copy.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is Behaviour b) b.isEnabled = ((Behaviour)c).isEnabled;
				Added(cc);
				map[c] = cc;
			}
			foreach (Transform child in from.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.parentT = copy.transform;
				copy.transform.children.Add(cg.transform);
			}
			return copy;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool stub = t.Assembly == typeof(Engine).Assembly;
					if (stub || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
			}
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object value = CopyValue(f.GetValue(from), map);
				if (value != Skip) f.SetValue(to, value);
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Delegate) return Skip;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					object itemCopy = CopyValue(item, map);
					if (itemCopy == Skip) return Skip;
					copy.Add(itemCopy);
				}
				return copy;
			}
			bool own = type.Assembly == typeof(Engine).Assembly || !type.Assembly.GetName().Name.StartsWith("System");
			if (own && (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Engine).Assembly))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, map);
				return copy;
			}
			return Skip;
		}
	}
}
