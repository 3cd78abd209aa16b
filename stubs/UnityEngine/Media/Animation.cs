// Stand-in for the Unity engine's legacy Animation, AnimationState and AnimationClip (not the engine's
// code): nothing is animated; the component keeps one state per clip name, made when first asked for
// (the clips themselves are art that is not here); Play and Stop only mark it playing or not.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		public bool isPlaying { get; private set; }

		// Plays the default clip.
		public bool Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		public AnimationState this[string name]
		{
			get
			{
				if (!_states.TryGetValue(name, out AnimationState state))
					_states[name] = state = new AnimationState { name = name };
				return state;
			}
		}
	}
}
