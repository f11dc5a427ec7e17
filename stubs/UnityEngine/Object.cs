// Stand-in for the engine's object model (UnityEngine.Object, GameObject and the plain assets), with real creation, copying and destruction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		// A component shares its object's name.
		public string name
		{
			get { Component c = this as Component; return c != null && c.owner != null ? c.owner.name : objectName; }
			set { Component c = this as Component; if (c != null && c.owner != null) c.owner.name = value; else objectName = value; }
		}

		// A destroyed object compares equal to null, as the engine's objects do.
		static bool Gone(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (Gone(a) || Gone(b)) return Gone(a) && Gone(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.Root.keepOnLoad = true;
		}

		public override string ToString() { return name; }
	}

	public class ScriptableObject : Object { }

	public class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = 600;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Color color = Color.white;

		public Material(string name) { this.name = name; }

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : new Vector2(0, 0);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isPrefab;
		internal bool keepOnLoad;
		internal bool pendingDestroy;
		readonly Transform ownTransform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		internal GameObject Root
		{
			get
			{
				Transform t = ownTransform;
				while (t.parent != null) t = t.parent;
				return t.gameObject;
			}
		}

		// In the running scene (not a prefab template, not destroyed) and switched on.
		internal bool InScene { get { return !destroyed && !Root.isPrefab; } }
		internal bool Live { get { return activeSelf && InScene; } }

		// The engine's old flag: each object has its own, children keep theirs.
		public bool active
		{
			get { return activeSelf; }
			set { Engine.SetActive(this, value); }
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.SetActive(this, state);
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.owner = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : Component
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components)
				if (c is T && !c.destroyed) found.Add((T)c);
			foreach (Transform child in go.transform) Collect(child.gameObject, found);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.SendMessage(this, methodName, new object[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// The host's click or press: the engine's UI layer sends these by name.
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver); }

		/// <summary>
		/// Any tag string is compared as it stands, so a tag that is not defined gives null in this
		/// stub, unlike Unity, which throws for a tag missing from its tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag) found.Add(go);
			return found.ToArray();
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.name == name) return go;
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped here, while Unity keeps it to place the script in the editor's
		/// Add Component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}
}
