// Stand-in for the Unity engine's SceneManager (not the engine's code): loads a scene registered by
// the host, by name, at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
	}
}
