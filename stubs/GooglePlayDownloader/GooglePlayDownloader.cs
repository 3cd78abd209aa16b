// Stand-in for the Google Play OBB downloader plug-in's GooglePlayDownloader; not the vendor's code.
// This program never runs on Android: there is no expansion-file folder, no OBB file, and nothing to fetch.
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return false;
	}

	public static string GetExpansionFilePath()
	{
		return null;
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
	}
}
