// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. Plainly: IsReady is
// true once Initialize was called; Show then prints the ad and calls back Finished at once (a
// watched video). Before Initialize, IsReady is false and Show calls back Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
			Console.WriteLine("UnityAds: initialized " + gameId + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady(string placementId = null)
		{
			return isInitialized;
		}

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
			Console.WriteLine("UnityAds: video " + (placementId ?? "default") + " " + result);
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
