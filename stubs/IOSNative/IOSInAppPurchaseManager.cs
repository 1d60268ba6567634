// Stands in for IOSNative's StoreKit manager (IOSInAppPurchaseManager): no App Store is reached. The products added
// are listed as available when the store loads, and answers come through its events on a later frame; every purchase
// ends unpaid (InAppPurchaseState.Failed) unless a test sets PaidByTest.
using System;
using System.Collections.Generic;

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
	public const int SKErrorPaymentCancelled = 2;

	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;
	public static event Action<ISN_Result> OnStoreKitInitComplete;
	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;

	// Set only by a test: purchases then succeed.
	public static bool PaidByTest { get; set; }

	private List<IOSProductTemplate> m_products = new List<IOSProductTemplate>();

	public List<IOSProductTemplate> Products
	{
		get { return m_products; }
	}

	public void AddProductId(IOSProductTemplate product)
	{
		m_products.Add(product);
	}

	public void LoadStore()
	{
		PluginCallbacks.Post(() =>
		{
			foreach (IOSProductTemplate product in m_products)
			{
				product.IsAvaliable = true;
			}
			PluginCallbacks.Live(OnStoreKitInitComplete)?.Invoke(new ISN_Result { IsSucceeded = true });
		});
	}

	public void BuyProduct(string productId)
	{
		PluginCallbacks.Post(() =>
		{
			IOSStoreKitResult result = new IOSStoreKitResult { ProductIdentifier = productId, IsSucceeded = PaidByTest };
			if (PaidByTest)
			{
				result.State = InAppPurchaseState.Purchased;
			}
			else
			{
				result.State = InAppPurchaseState.Failed;
				result.Error = new ISN_Error { Code = SKErrorPaymentCancelled, Description = "No payment: the store stand-in ends every purchase unpaid" };
			}
			PluginCallbacks.Live(OnTransactionComplete)?.Invoke(result);
		});
	}
}
