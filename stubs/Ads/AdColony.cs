// Stands in for the AdColony SDK (video ads): no picture. A configured zone always has a video ready, and a video
// shown ends, on a later frame, as watched to the end (OnVideoFinished(true)).
using System;
using System.Collections.Generic;

public static class AdColony
{
	public static Action<bool> OnVideoFinished;

	private static readonly List<string> s_zoneIds = new List<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		s_zoneIds.AddRange(zoneIds);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return s_zoneIds.Contains(zoneId);
	}

	public static bool ShowVideoAd(string zoneId)
	{
		if (!IsVideoAvailable(zoneId))
		{
			return false;
		}
		PluginCallbacks.Post(() => OnVideoFinished?.Invoke(true));
		return true;
	}
}
