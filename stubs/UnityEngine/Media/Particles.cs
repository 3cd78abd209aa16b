// Stand-in for the Unity engine's ParticleSystem and ParticleSystemRenderer (not the engine's code):
// nothing is emitted or drawn; a system plays when it becomes active (play on awake) and, unless it
// loops, is alive until its duration and particle lifetime have passed on the game clock.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		private bool _playing;
		private float _startTime;

		void OnEnable()
		{
			if (playOnAwake)
				Play();
		}

		public void Play()
		{
			_playing = true;
			_startTime = Time.time;
		}

		public bool IsAlive(bool withChildren)
		{
			if (!withChildren)
				return Alive;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				if (p.Alive)
					return true;
			return false;
		}

		private bool Alive => _playing && (loop || Time.time < _startTime + duration + startLifetime);
	}

	public class ParticleSystemRenderer : Renderer
	{
		[SerializeField] private Mesh m_Mesh;

		public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
	}
}
