// Stand-in for the Google Analytics v3 plug-in's GoogleAnalyticsV3; not the vendor's code.
// Nothing is sent anywhere: each logged screen or exception is printed.
using UnityEngine;

public class GoogleAnalyticsV3
{
	private static GoogleAnalyticsV3 _instance;

	public static GoogleAnalyticsV3 getInstance()
	{
		if (_instance == null)
		{
			_instance = new GoogleAnalyticsV3();
		}
		return _instance;
	}

	public void LogScreen(string title)
	{
		Debug.Log("GoogleAnalytics screen: " + title);
	}

	public void LogException(ExceptionHitBuilder builder)
	{
		Debug.Log("GoogleAnalytics exception: " + builder.GetExceptionDescription() + " (fatal: " + builder.IsFatal() + ")");
	}
}
