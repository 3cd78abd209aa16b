// Stand-in for the Unity engine's Resources and TextAsset (not the engine's code): Load gives a
// prefab registered by the host; else a text file under game/Resources/ (any
// extension) as a TextAsset; else a blank placeholder of the asked type (art, sound, materials)
// named after the path. The folder is the setting GAME_RESOURCES_PATH, else found by walking up
// from the program's folder, else taken from the working folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; } = new byte[0];

		public string text => new StreamReader(new MemoryStream(bytes)).ReadToEnd();
	}

	public static class Resources
	{
		static string folder;
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		internal static string Folder
		{
			get
			{
				if (folder != null) return folder;
				folder = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
				for (var dir = new DirectoryInfo(AppContext.BaseDirectory); string.IsNullOrEmpty(folder) && dir != null; dir = dir.Parent)
				{
					string candidate = Path.Combine(dir.FullName, "game", "Resources");
					if (Directory.Exists(candidate)) folder = candidate;
				}
				return folder ??= Path.GetFullPath(Path.Combine("game", "Resources"));
			}
		}

		public static Object Load(string path) => Load(path, typeof(Object));

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			if (EngineHost.prefabs.TryGetValue(path, out GameObject prefab))
			{
				if (type.IsInstanceOfType(prefab)) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			}
			if (loaded.TryGetValue((path, type), out Object known)) return known;
			Object asset = null;
			string file = FindFile(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
				asset = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
			else if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject blank = new GameObject(Path.GetFileName(path));
				blank.isAsset = true;
				asset = blank;
			}
			else if (type != typeof(TextAsset) && !type.IsAbstract)
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileName(path);
			}
			return loaded[(path, type)] = asset;
		}

		static string FindFile(string path)
		{
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			if (Folder == "" || !Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}
}
