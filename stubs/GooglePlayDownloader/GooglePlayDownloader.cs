// Stand-in for the Google Play OBB downloader plug-in's GooglePlayDownloader; not the vendor's code.
// It answers as the app's device would with its expansion-file folder (under persistentDataPath) and
// no OBB file in it, so DownloadObbTools takes its own path; nothing is fetched (there is no network).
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
		return null;
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
		UnityEngine.Debug.Log("GooglePlayDownloader: no network, nothing fetched");
	}
}
