// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject and the inspector attributes. A plain stand-in: Engine (Runtime.cs) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] readonly int instanceId = ++nextId;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return instanceId; }

		/// <summary>
		/// Prints the short type name, as in "Cube (GameObject)", where Unity prints the full one,
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false); }

		public static T FindObjectOfType<T>() where T : Object { return Engine.Find(typeof(T)).OfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find(typeof(T)).OfType<T>().ToArray(); }
	}

	public class ScriptableObject : Object
	{
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool selfActive = true;
		[NonSerialized] internal SceneManagement.Scene sceneOf;
		[NonSerialized] Transform t;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag is set that is not
		/// defined in the project's tag list.
		/// </summary>
		[NonSerialized] public string tag = "Untagged";
		/// <summary>
		/// A plain field that takes any int, unlike Unity, which accepts only layers 0 to 31.
		/// </summary>
		[NonSerialized] public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			t.gameObject = this;
			this.components.Add(t);
			Engine.Register(this);
			foreach (Type type in components)
			{
				if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
			}
		}

		public Transform transform { get { return t; } }

		public GameObject gameObject { get { return this; } }

		public SceneManagement.Scene scene { get { return transform.root.gameObject.sceneOf; } }

		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy { get { return !destroyed && selfActive && (t.parent == null || t.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { Engine.SetActive(this, value); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(t is RectTransform)) t = Engine.ToRect(t);
				return t;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in req.Types)
				{
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

		public T GetComponent<T>()
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (!components[i].destroyed && components[i] is T found) return found;
			}
			return default(T);
		}

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform p = t; p != null; p = p.parent)
			{
				T c = p.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>
		/// Only an exact match on the whole name is found here, while Unity also reads a name
		/// containing "/" as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name); }

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		/// <summary>
		/// An undefined tag gives an empty array here, whereas Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } internal set { go = value; } }

		public Transform transform { get { return go.transform; } }

		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public bool CompareTag(string tag) { return go.tag == tag; }

		public Component GetComponent(Type type) { return go.GetComponent(type); }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public T[] GetComponents<T>() { return go.GetComponents<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled != value) { isEnabled = value; Engine.EnabledChanged(this); } }
		}

		public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.Root == routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type[] Types;

		public RequireComponent(params Type[] types) { Types = types; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName;
		public string menuName;
		public int order;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	public sealed class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;

		public SpaceAttribute() { height = 8f; }

		public SpaceAttribute(float height) { this.height = height; }
	}

	public sealed class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}
}
