// Stand-in for the Unity engine's Time (not the engine's code): a frame clock that the host
// advances by a fixed step each frame; timeScale scales game time.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }

		public static float time { get; private set; }

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;

		// One FixedUpdate runs each frame, so its step is the frame's.
		public static float fixedDeltaTime => EngineHost.FrameTime;

		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}
}
