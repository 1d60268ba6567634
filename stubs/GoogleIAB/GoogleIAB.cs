// Stands in for the Google Play billing plugin's calls (GoogleIAB): no store is reached. It lists the products asked
// for and answers through GoogleIABManager's events on a later frame; every purchase ends unpaid (purchaseFailedEvent)
// unless a test sets PaidByTest.
using System.Collections.Generic;

public class GoogleIAB
{
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

	// Set only by a test: purchases then succeed.
	public static bool PaidByTest { get; set; }

	// bought and not yet consumed
	private static readonly List<string> s_owned = new List<string>();

	public static void init(string publicKey)
	{
		PluginCallbacks.Post(() => GoogleIABManager.OnBillingSupported());
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			// the store's catalogue is not here: an item shows its id and no price
			skuInfos.Add(new GoogleSkuInfo { productId = sku, description = sku, price = "-" });
			if (s_owned.Contains(sku))
			{
				purchases.Add(new GooglePurchase());
			}
		}
		PluginCallbacks.Post(() => GoogleIABManager.OnQueryInventorySucceeded(purchases, skuInfos));
	}

	public static void purchaseProduct(string sku)
	{
		PluginCallbacks.Post(() =>
		{
			if (!PaidByTest)
			{
				GoogleIABManager.OnPurchaseFailed("No payment: the billing stand-in ends every purchase unpaid", BILLING_RESPONSE_RESULT_USER_CANCELED);
				return;
			}
			s_owned.Add(sku);
			GoogleIABManager.OnPurchaseSucceeded(new GooglePurchase());
		});
	}

	public static void consumeProduct(string sku)
	{
		PluginCallbacks.Post(() =>
		{
			if (s_owned.Remove(sku))
			{
				GoogleIABManager.OnConsumePurchaseSucceeded(new GooglePurchase());
			}
			else
			{
				GoogleIABManager.OnConsumePurchaseFailed(string.Format("Item not owned: {0}", sku));
			}
		});
	}
}
