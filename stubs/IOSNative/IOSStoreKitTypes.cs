// Stands in for IOSNative's StoreKit records: a product, its price tier, and the results the store answers with.
public class IOSProductTemplate
{
	public string Id;
	public string DisplayName;
	public string LocalizedPrice;
	public ISN_InAppPriceTier PriceTier;
	public bool IsAvaliable;
}

public enum ISN_InAppPriceTier
{
	Tier1 = 1,
	Tier2 = 2,
	Tier3 = 3,
	Tier4 = 4,
	Tier8 = 8,
	Tier23 = 23,
	Tier38 = 38,
	Tier56 = 56,
}

public enum InAppPurchaseState
{
	Purchased,
	Restored,
	Deferred,
	Failed,
}

public class ISN_Error
{
	public int Code;
	public string Description;
}

public class ISN_Result
{
	public bool IsSucceeded;
	public ISN_Error Error;
}

public class IOSStoreKitResult : ISN_Result
{
	public string ProductIdentifier;
	public InAppPurchaseState State;
}

public class IOSStoreKitRestoreResult : ISN_Result
{
}

public class IOSStoreKitVerificationResponse
{
	public int status;
	public string originalJSON;
}
