// Stands in for the Google Play billing plugin's event hub (GoogleIABManager): the store's answers, raised on the
// main thread on a later frame to the handlers whose objects still live.
using System;
using System.Collections.Generic;

public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void OnBillingSupported()
	{
		PluginCallbacks.Live(billingSupportedEvent)?.Invoke();
	}

	internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		PluginCallbacks.Live(queryInventorySucceededEvent)?.Invoke(purchases, skus);
	}

	internal static void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		PluginCallbacks.Live(purchaseSucceededEvent)?.Invoke(purchase);
	}

	internal static void OnPurchaseFailed(string error, int response)
	{
		PluginCallbacks.Live(purchaseFailedEvent)?.Invoke(error, response);
	}

	internal static void OnConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		PluginCallbacks.Live(consumePurchaseSucceededEvent)?.Invoke(purchase);
	}

	internal static void OnConsumePurchaseFailed(string error)
	{
		PluginCallbacks.Live(consumePurchaseFailedEvent)?.Invoke(error);
	}
}
