// Stand-in for the Google Play OBB downloader plug-in's GooglePlayDownloader; not the vendor's code.
// It answers as the app's device would with its expansion-file folder (under persistentDataPath): the
// main/patch OBB path is that of a main.*.obb/patch.*.obb file in it, else null; nothing is fetched
// (there is no network).
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return true;
	}

	public static string GetExpansionFilePath()
	{
		return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "obb");
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return Obb(expansionFilePath, "main");
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return Obb(expansionFilePath, "patch");
	}

	static string Obb(string expansionFilePath, string kind)
	{
		if (!System.IO.Directory.Exists(expansionFilePath)) return null;
		string[] files = System.IO.Directory.GetFiles(expansionFilePath, kind + ".*.obb");
		return files.Length > 0 ? files[0] : null;
	}

	public static void FetchOBB()
	{
		UnityEngine.Debug.Log("GooglePlayDownloader: no network, nothing fetched");
	}
}
