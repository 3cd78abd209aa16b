// Stand-in for the Unity engine's PlayerPrefs (not the engine's code): a key-value store of ints and
// strings kept in the file PlayerPrefs.json under Application.persistentDataPath (written on each
// change).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Keeps ints and strings per key, loaded once from a JSON file and rewritten to it on every
	/// set or delete, where Unity writes only on Save or at quit.
	/// </summary>
	public static class PlayerPrefs
	{
		// key -> [kind ("int" or "string"), value]
		static Dictionary<string, string[]> store;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string[]> Store
		{
			get
			{
				if (store == null)
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
				return store;
			}
		}

		static string Get(string key, string kind) => Store.TryGetValue(key, out string[] v) && v[0] == kind ? v[1] : null;

		static void Set(string key, string kind, string value)
		{
			Store[key] = new[] { kind, value };
			Save();
		}

		public static int GetInt(string key) => GetInt(key, 0);

		public static int GetInt(string key, int defaultValue) => Get(key, "int") is string s ? int.Parse(s) : defaultValue;

		public static void SetInt(string key, int value) => Set(key, "int", value.ToString());

		public static string GetString(string key) => GetString(key, "");

		public static string GetString(string key, string defaultValue) => Get(key, "string") ?? defaultValue;

		public static void SetString(string key, string value) => Set(key, "string", value);

		public static bool HasKey(string key) => Store.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			Store.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Store.Clear();
			Save();
		}

		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Store));
	}
}
