// Stand-in for the Unity engine's GameObject (not the engine's code): a named object in the scene
// holding a Transform and components, with tag, layer, active state, the Find functions and the
// SendMessage/BroadcastMessage calls by method name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool isAsset, keepOnLoad;
		Transform tf;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, typeof(Transform)) { }

		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			tf = (Transform)Activator.CreateInstance(transformType, true);
			tf.go = this;
			components.Add(tf);
			EngineHost.objects.Add(this);
		}

		public Transform transform => tf;

		public string tag { get => tagName; set => tagName = value; }

		/// <summary>
		/// Unity refuses a layer outside 0..31 with an error; this stub stores any int.
		/// </summary>
		public int layer { get; set; }

		public bool CompareTag(string tag) => tagName == tag;

		public bool activeSelf => activeFlag;

		// Prefab objects (assets) are never active in the scene.
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tf; t != null; t = t.parent)
				{
					if (!t.gameObject.activeFlag || t.gameObject.destroyed) return false;
					if (t.parent == null) return !t.gameObject.isAsset;
				}
				return false;
			}
		}

		internal bool IsAsset => tf.root.gameObject.isAsset;

		// Active with all its parents (a prefab's objects count too, as for the child lookups).
		bool ActiveChain
		{
			get
			{
				for (Transform t = tf; t != null; t = t.parent)
					if (!t.gameObject.activeFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			EngineHost.ChangeHierarchy(this, () => activeFlag = value);
		}

		// Adds the component without running its Awake/OnEnable (the caller does, or not).
		internal Component Attach(Type type, bool required = true)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == tf.GetType()) return tf;
				var nt = (Transform)Activator.CreateInstance(type, true);
				nt.go = this;
				nt.TakeOver(tf);
				components[components.IndexOf(tf)] = nt;
				EngineHost.components.Remove(tf);
				tf.destroyed = true;
				tf = nt;
				return nt;
			}
			if (required)
				foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (Type need in r.types)
						if (GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			EngineHost.components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			Component c = Attach(componentType);
			if (!(c is Transform) && activeInHierarchy && !EngineHost.building) EngineHost.Activate(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in tf.children.ToArray())
				foreach (GameObject g in child.gameObject.Tree(includeInactive))
					yield return g;
		}

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(true).Where(g => includeInactive || g.ActiveChain).SelectMany(g => g.components.OfType<T>()).ToArray();

		// The old shortcut properties: each is GetComponent of that type.
		public Collider collider => GetComponent<Collider>();

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && EngineHost.Message(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in Tree(false).ToList())
				received |= EngineHost.Message(g, methodName, null);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static IEnumerable<GameObject> Live => EngineHost.objects.Where(g => g.activeInHierarchy).ToList();

		// A name, or a path such as "Canvas/panel/button" (a leading '/' means a root object).
		public static GameObject Find(string name)
		{
			if (!name.Contains('/')) return Live.FirstOrDefault(g => g.name == name);
			bool rootOnly = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/', 2);
			foreach (GameObject g in Live)
			{
				if (g.name != parts[0] || (rootOnly && g.tf.parent != null)) continue;
				Transform t = parts.Length > 1 ? g.tf.Find(parts[1]) : g.tf;
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that no live object has gives null here, undefined or not; Unity throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Live.FirstOrDefault(g => g.tagName == tag);

		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tagName == tag).ToArray();
	}
}
