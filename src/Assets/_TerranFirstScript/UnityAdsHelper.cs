using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper
{
	public static string unityAdsIosGameID = "YOUR_IOS_GAME_ID";
	public static string unityAdsAndroidGameID = "YOUR_ANDROID_GAME_ID";

	private static Action _handleFinished;
	private static Action _handleSkipped;
	private static Action _handleFailed;
	private static Action _onContinue;

	public static void Init()
	{
		string gameId = null;
#if UNITY_ANDROID
		gameId = unityAdsAndroidGameID;
#elif UNITY_IPHONE
        gameId = unityAdsIosGameID;
#endif

		if (!Advertisement.isSupported)
		{
			Debug.LogWarning("Unity Ads is not supported on the current runtime platform.");
			return;
		}

		if (Advertisement.isInitialized)
		{
			Debug.LogWarning("Unity Ads is already initialized.");
			return;
		}

		if (string.IsNullOrEmpty(gameId))
		{
			Debug.LogError("The game ID value is not set. A valid game ID is required to initialize Unity Ads.");
			return;
		}

		Advertisement.Initialize(gameId, false);
	}

	public static bool isShowing
	{
		get { return Advertisement.isShowing; }
	}

	public static bool isSupported
	{
		get { return Advertisement.isSupported; }
	}

	public static bool isInitialized
	{
		get { return Advertisement.isInitialized; }
	}

	public static bool IsReady()
	{
		if(false == IsInit())
		{
			Init();
			return false;
		}

		return Advertisement.isReady();
	}

	public static bool IsInit()
	{
		return Advertisement.isInitialized;
	}

	public static void ShowAd()
	{
		ShowAd(null, null, null, null, null);
	}

	public static void ShowAd(string zoneID)
	{
		ShowAd(zoneID, null, null, null, null);
	}

	public static void ShowAd(string zoneID, Action handleFinished)
	{
		ShowAd(zoneID, handleFinished, null, null, null);
	}

	public static void ShowAd(string zoneID, Action handleFinished, Action handleSkipped)
	{
		ShowAd(zoneID, handleFinished, handleSkipped, null, null);
	}

	public static void ShowAd(string zoneID, Action handleFinished, Action handleSkipped, Action handleFailed)
	{
		ShowAd(zoneID, handleFinished, handleSkipped, handleFailed, null);
	}

	public static void ShowAd(string zoneID, Action handleFinished, Action handleSkipped, Action handleFailed, Action onContinue)
	{
		if (string.IsNullOrEmpty(zoneID))
		{
			zoneID = null;
		}

		_handleFinished = handleFinished;
		_handleSkipped = handleSkipped;
		_handleFailed = handleFailed;
		_onContinue = onContinue;

		if (Advertisement.isReady(zoneID))
		{
			Debug.Log("Showing ad now...");
			var options = new ShowOptions { resultCallback = HandleShowResult };
			options.pause = true;
			Advertisement.Show(zoneID, options);
		}
		else
		{
			Debug.LogWarning(string.Format("Unable to show ad. The ad placement zone {0} is not ready.", object.ReferenceEquals(zoneID, null) ? "default" : zoneID));
			if (!object.ReferenceEquals(handleFailed, null))
			{
				handleFailed();
			}
			if (!object.ReferenceEquals(onContinue, null))
			{
				onContinue();
			}
		}
	}

	private static void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				if (!object.ReferenceEquals(_handleFinished, null))
				{
					_handleFinished();
				}
				break;
			case ShowResult.Skipped:
				Debug.LogWarning("The ad was skipped before reaching the end.");
				if (!object.ReferenceEquals(_handleSkipped, null))
				{
					_handleSkipped();
				}
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				if (!object.ReferenceEquals(_handleFailed, null))
				{
					_handleFailed();
				}
				break;
		}

		if (!object.ReferenceEquals(_onContinue, null))
		{
			_onContinue();
		}
	}
}
