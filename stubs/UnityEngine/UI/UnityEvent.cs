// Stand-in for the Unity engine's UnityEvent and UnityAction (not the engine's code): an event keeps
// the calls wired in the scene (persistent: target object and method name, copied by Instantiate with
// the target pointing into the copy) and the listeners added at run time (not copied); Invoke calls
// the wired ones, then the others in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Run-time listeners are not part of the saved object, so a copy starts without them.
		[NonSerialized] private List<Delegate> _calls;

		protected List<Delegate> Calls => _calls ??= new List<Delegate>();

		public void RemoveAllListeners() => Calls.Clear();

		[Serializable]
		public class PersistentCall
		{
			public Object target;
			public string methodName;
			public object argument;
		}

		public List<PersistentCall> persistentCalls = new List<PersistentCall>();

		/// <summary>Host side: wires a call as a scene file does (the method may take no argument or one).</summary>
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		protected void InvokePersistent()
		{
			foreach (PersistentCall c in persistentCalls.ToArray())
			{
				System.Reflection.MethodInfo m = c.target.GetType().GetMethod(c.methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				m.Invoke(c.target, m.GetParameters().Length == 0 ? null : new[] { c.argument });
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => Calls.Add(call);
		public void RemoveListener(UnityAction call) => Calls.Remove(call);

		public void Invoke()
		{
			// A listener may add or remove listeners; this call runs the ones present when it began.
			InvokePersistent();
			foreach (Delegate d in Calls.ToArray())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => Calls.Add(call);

		public void Invoke(T0 arg0)
		{
			InvokePersistent();
			foreach (Delegate d in Calls.ToArray())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
