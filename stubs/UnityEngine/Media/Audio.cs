// Stand-in for the Unity engine's AudioSource and AudioClip (not the engine's code): nothing is heard;
// a source that is told to play counts as playing until its clip's length has passed on the game
// clock.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Pitch = 1f;
		private bool _playing;
		private float _endTime;

		public AudioClip clip { get => m_Clip; set => m_Clip = value; }

		public float pitch { get => m_Pitch; set => m_Pitch = value; }

		public bool isPlaying => _playing && Time.time < _endTime;

		public void Play()
		{
			_playing = m_Clip != null;
			if (_playing)
				_endTime = Time.time + m_Clip.length / Mathf.Abs(m_Pitch);
		}

		public void Stop() => _playing = false;
	}
}
