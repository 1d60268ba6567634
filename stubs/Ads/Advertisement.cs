// Stands in for Unity Ads (UnityEngine.Advertisements): no picture. Once initialized, an ad asked for is ready, and
// an ad shown ends, on a later frame, as watched to the end (ShowResult.Finished).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
		public bool pause;
	}

	public static class Advertisement
	{
		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized { get; private set; }

		public static bool isShowing { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool isReady(string zoneId = null)
		{
			return isInitialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			if (!isReady(zoneId))
			{
				options?.resultCallback?.Invoke(ShowResult.Failed);
				return;
			}
			isShowing = true;
			PluginCallbacks.Post(() =>
			{
				isShowing = false;
				options?.resultCallback?.Invoke(ShowResult.Finished);
			});
		}
	}
}
