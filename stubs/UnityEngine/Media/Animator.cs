// Stand-in for the Unity engine's Animator and AnimatorStateInfo (not the engine's code): nothing is
// animated; the Animator keeps its parameters and, once a frame, takes the first transition that the
// start gave it (for the controller the object carries in the engine) from its current state whose bool
// is true or whose trigger is set (using the trigger up). Each state lasts one second of game time.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime;

		public bool IsName(string name) => this.name == name;
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
		private readonly HashSet<string> _triggers = new HashSet<string>();
		private string _state;
		private float _stateStart;
		private readonly List<(string from, string parameter, string to)> _transitions = new List<(string, string, string)>();

		// From state `from` (null: the entry state) to state `to` (null: back to the entry state).
		public void AddTransition(string from, string parameter, string to) => _transitions.Add((from, parameter, to));

		void Update()
		{
			foreach (var t in _transitions)
				if (t.from == _state && (GetBool(t.parameter) || _triggers.Remove(t.parameter)))
				{
					Play(t.to);
					return;
				}
		}

		public void SetBool(string name, bool value) => _bools[name] = value;

		public bool GetBool(string name) => _bools.TryGetValue(name, out bool v) && v;

		public void SetInteger(string name, int value) => _ints[name] = value;

		public void SetTrigger(string name) => _triggers.Add(name);

		public void Play(string stateName)
		{
			_state = stateName;
			_stateStart = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { name = _state, normalizedTime = _state == null ? 0f : Time.time - _stateStart };
	}
}
