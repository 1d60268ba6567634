using UnityEngine;

public class AdColonyHelper
{
	public static string adColonyAppVersion = "version:1.0,store:google";
	public static string adColonyAppID = "YOUR_ADCOLONY_APP_ID";
	public static string adColonyZoneID = "YOUR_ADCOLONY_ZONE_ID";

	private static bool _isInitialized;

	public static void Init()
	{
		if (_isInitialized)
		{
			Debug.LogWarning("AdColony is already initialized.");
			return;
		}

		AdColony.OnVideoFinished = HandleVideoFinished;
		AdColony.Configure(adColonyAppVersion, adColonyAppID, adColonyZoneID);
		_isInitialized = true;
	}

	public static bool IsEnabelShow()
	{
		if (false == _isInitialized)
		{
			Init();
			return false;
		}

		return AdColony.IsVideoAvailable(adColonyZoneID);
	}

	public static void ShowAd()
	{
		if (AdColony.IsVideoAvailable(adColonyZoneID))
		{
			Debug.Log("Showing AdColony video now...");
			AdColony.ShowVideoAd(adColonyZoneID);
		}
		else
		{
			Debug.LogWarning(string.Format("Unable to show AdColony video. The zone {0} is not ready.", adColonyZoneID));
			AdvertisingPanel.Instance.AdvertisingFailed();
		}
	}

	private static void HandleVideoFinished(bool adShown)
	{
		if (adShown)
		{
			Debug.Log("The AdColony video was successfully shown.");
			AdvertisingPanel.Instance.AdvertisingFinished();
		}
		else
		{
			Debug.LogWarning("The AdColony video was not shown to the end.");
			AdvertisingPanel.Instance.AdvertisingSkiped();
		}

		AdvertisingPanel.Instance.AdvertisingContinued();
	}
}
