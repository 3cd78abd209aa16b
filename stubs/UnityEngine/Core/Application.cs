// Stand-in for the Unity engine's Application (not the engine's code): the data folder (a setting:
// environment variable GAME_DATA_PATH, else a folder under the system temp folder), the system
// language (from the system's culture), scene loading by name (at the end of the frame), Quit and
// OpenURL (printed).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Arabic, Chinese, English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Thai, Vietnamese, Unknown
	}

	public static class Application
	{
		static string dataPath;

		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "GameData");
					Directory.CreateDirectory(path);
					dataPath = Path.GetFullPath(path).TrimEnd('/', '\\');
				}
				return dataPath;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				while (!c.Parent.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
				return Enum.TryParse(c.EnglishName.Split(' ')[0], out SystemLanguage lang) ? lang : SystemLanguage.Unknown;
			}
		}

		public static bool runInBackground { get; set; }

		public static void LoadLevel(string name) => EngineHost.RequestScene(name);

		public static AsyncOperation LoadLevelAsync(string levelName) => EngineHost.RequestScene(levelName);

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
	}
}
