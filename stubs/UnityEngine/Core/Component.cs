// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (not the engine's code):
// a part of a GameObject, forwarding the GameObject calls; Behaviour adds `enabled`; MonoBehaviour
// adds Invoke/InvokeRepeating and coroutines. A MonoBehaviour made with `new` has no GameObject and
// works as a plain object.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, onEnabled;

		public GameObject gameObject => go;

		public Transform transform => go?.transform;

		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }

		public string tag { get => go?.tag; set => go.tag = value; }

		public bool CompareTag(string tag) => go != null && go.CompareTag(tag);

		public T GetComponent<T>() => go != null ? go.GetComponent<T>() : default;

		public T GetComponentInChildren<T>() => go != null ? go.GetComponentInChildren<T>() : default;

		public T[] GetComponentsInChildren<T>() => go != null ? go.GetComponentsInChildren<T>() : new T[0];

		// The old shortcut properties: each is GetComponent of that type.
		public Animation animation => GetComponent<Animation>();

		public Light light => GetComponent<Light>();

		public Renderer renderer => GetComponent<Renderer>();

		public void SendMessage(string methodName, SendMessageOptions options) => go?.SendMessage(methodName, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options) => go?.SendMessage(methodName, value, options);

		public void BroadcastMessage(string methodName, SendMessageOptions options) => go?.BroadcastMessage(methodName, options);
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				EngineHost.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = -1 });

		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });

		public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);

		public bool IsInvoking(string methodName) => EngineHost.invokes.Any(i => ReferenceEquals(i.owner, this) && i.method == methodName);

		// Runs the routine up to its first yield now; it goes on in later frames.
		public Coroutine StartCoroutine(string methodName) => EngineHost.CallMethod(this, methodName, null, 0, false) is IEnumerator routine ? StartCoroutine(routine) : null;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (go != null && !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			EngineHost.routines.Add(co);
			co.Advance();
			return co;
		}
	}
}
