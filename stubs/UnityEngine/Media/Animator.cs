// Stand-in for the Unity engine's Animator and AnimatorStateInfo (not the engine's code): nothing is
// animated and there is no state machine; the Animator keeps its parameters, and its current state is
// the one last played, each state lasting one second of game time.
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
