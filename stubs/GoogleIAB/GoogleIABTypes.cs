// Stands in for the Google Play billing plugin's records: a purchase and a product (SKU) as the store lists it.
public class GooglePurchase
{
}

public class GoogleSkuInfo
{
	public string productId;
	public string description;
	public string price;
}
