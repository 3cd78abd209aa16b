// Stand-in for the Unity engine's UnityEvent and UnityAction (not the engine's code): an event keeps
// the listeners added at run time and Invoke calls each of them in the order they were added.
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
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => Calls.Add(call);
		public void RemoveListener(UnityAction call) => Calls.Remove(call);

		public void Invoke()
		{
			// A listener may add or remove listeners; this call runs the ones present when it began.
			foreach (Delegate d in Calls.ToArray())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => Calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => Calls.Remove(call);

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Calls.ToArray())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
