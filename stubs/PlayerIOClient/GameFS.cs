// Stand-in for the online game service's file store (not the service's code): a path in the store
// becomes a file:// URL into a local folder, GAME_FS_PATH if set, else
// game/Data/GameFS/ found above the program's folder.
using System;
using System.IO;

namespace PlayerIOClient
{
	public class GameFS
	{
		/// <summary>The local folder that holds the store's files.</summary>
		public static string Folder
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_FS_PATH");
				if (!string.IsNullOrEmpty(path))
					return Path.GetFullPath(path);
				for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
					if (Directory.Exists(Path.Combine(dir.FullName, "game", "Data", "GameFS")))
						return Path.Combine(dir.FullName, "game", "Data", "GameFS");
				return Path.GetFullPath(Path.Combine("game", "Data", "GameFS"));
			}
		}

		public string GetUrl(string path)
		{
			return new Uri(Path.Combine(Folder, path.TrimStart('/', '\\'))).AbsoluteUri;
		}
	}
}
