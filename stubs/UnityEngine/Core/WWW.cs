// Stand-in for the Unity engine's WWW, AssetBundle and Caching (not the engine's code): file:// URLs
// and local paths are read from disk at once; any other address fails with the error
// "no network". The cache remembers which URL and version were downloaded. A bundle only stands
// for its file: the scenes it would hold are registered with the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public string url { get; }
		public byte[] bytes { get; } = new byte[0];
		public string error { get; }
		public bool isDone => true;
		public float progress => 1f;

		public WWW(string url)
		{
			this.url = url;
			string path = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				path = url.Substring("file://".Length);
				while (path.StartsWith("//")) path = path.Substring(1);
				if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
			}
			else if (url.Contains("://"))
			{
				error = "no network";
				return;
			}
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
		}

		public string text => new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd();

		public AssetBundle assetBundle => error == null ? new AssetBundle { name = url } : null;

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var www = new WWW(url);
			if (www.error == null) Caching.cached.Add((url, version));
			return www;
		}

		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset => null;

		public static AssetBundle CreateFromFile(string path) => File.Exists(path) ? new AssetBundle { name = path } : null;

		public void Unload(bool unloadAllLoadedObjects) => Destroy(this);
	}

	public static class Caching
	{
		internal static readonly HashSet<(string, int)> cached = new HashSet<(string, int)>();

		public static bool IsVersionCached(string url, int version) => cached.Contains((url, version));

		public static bool CleanCache()
		{
			cached.Clear();
			return true;
		}
	}
}
