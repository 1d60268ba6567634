/*
 * Connects the game to Google Play in-app billing through the GoogleIAB plugin. Awake hooks the
 * plugin's result events and then starts billing setup, and each public request stores a callback
 * before calling the plugin. When a query answers, each returned SKU becomes a ShopPanel.ShopInfo
 * entry in the shop lists, and then the stored callback is told the outcome. A purchase keeps its
 * product id in a field so that the success path and the already-owned path can consume that same
 * product afterwards. Only one pending callback of each kind is held, so a new request replaces
 * the one before it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Receives true after a successful inventory query has filled shop entries, and false when the
/// query failed.
/// </summary>
public delegate void DelegateQueryInvenResult(bool result);

public class AndroidManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so Instance is null until this component has awoken.
    /// </summary>
    static AndroidManager instance = null;

    public AndroidJavaObject m_activity;

    /// <summary>
    /// Holds the plugin's error text from a failed billing setup; it stays empty while setup
    /// succeeds or has not yet answered.
    /// </summary>
    public string m_initProductKeyError = string.Empty;

    DelegateQueryInvenResult m_queryCashInvenResult = null;
    DelegateQueryInvenResult m_queryPackageInvenResult = null;

    DelegateInappBuyResult m_purchaseItemResult = null;
    /// <summary>
    /// Kept so that PurchaseItemResultOK and the already-owned branch consume the product that was
    /// requested; each PurchaseItem call overwrites it.
    /// </summary>
    string m_purchaseId = string.Empty;

    public static AndroidManager Instance
    {
        get
        {
            return instance;
        }
    }



    public void Awake()
    {
        instance = this;
        // Handlers are attached before GoogleIAB.init so the setup result event already has
        // listeners when it fires.
        GoogleIABManager.billingSupportedEvent += ProductKeyInitResultOK;
        GoogleIABManager.billingNotSupportedEvent += ProductKeyInitResultFail;
        GoogleIABManager.queryInventorySucceededEvent += QueryCashInvenResultOK;
        GoogleIABManager.queryInventoryFailedEvent += QueryCashInvenResultFail;
        GoogleIABManager.purchaseSucceededEvent += PurchaseItemResultOK;
        GoogleIABManager.purchaseFailedEvent += PurchaseItemResultFail;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumeItemResultOK;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumeItemResultFail;

        GoogleIAB.init( "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
    }

    public void UnityLog( string strJavaLog )
    {
    }


    // success  complete
    void ProductKeyInitResultOK()
    {
        UserInfo.Instance.enableInapp = true;
    }

    void ProductKeyInitResultFail( string error )
    {
        UserInfo.Instance.enableInapp = false;
        m_initProductKeyError = error;

        UnityLog(error);
    }


    public void QueryCashInven( DelegateQueryInvenResult result, string[] strItemId )
    {
        // The callback is stored before the query, and either QueryCashInvenResultOK or
        // QueryCashInvenResultFail invokes it; a second query sent before the answer replaces it.
        m_queryCashInvenResult = result;

        GoogleIAB.queryInventory( strItemId );
    }

    public void QueryPackageInven(DelegateQueryInvenResult result, string[] strItemId)
    {
        m_queryPackageInvenResult = result;

        GoogleIAB.queryInventory(strItemId);
    }

    void QueryCashInvenResultOK( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        for (int i = 0; i < skus.Count; ++i)
        {
            ShopPanel.ShopInfo shopInfo = new ShopPanel.ShopInfo();

			// Each entry names Cash as its cost item with _requireNum 0, and the store's own price
			// string goes into _price below.
			shopInfo._requireIndex = Util.ChangeFromItemNameToItemIndex("Cash");
            shopInfo._requireNum = 0.0f;

            int cashNum = 1;
            // Any id other than "vipticket" must be "crystal" followed by digits: "crystal100"
            // gives _buyNum 100. Any other id makes int.Parse throw, which ends the loop before
            // the callback runs.
            if( skus[i].productId.Equals( "vipticket" ) )
            {
				shopInfo._buyIndex = Util.ChangeFromItemNameToItemIndex("VipTicket");
                ItemScript script = ScriptManager.Instance.GetItemScript(shopInfo._buyIndex);
                shopInfo._title = script._itemName;
            }
            else
            {
            	shopInfo._buyIndex = Util.ChangeFromItemNameToItemIndex("Crystal");
            	cashNum = int.Parse( skus[i].productId.Replace("crystal", string.Empty ) );
            	shopInfo._title = string.Format( "{0} {1}", ScriptManager.Instance.GetText("Crystal", false), skus[i].description );
            }
            shopInfo._buyNum = cashNum;

			shopInfo._price = skus[i].price;
            shopInfo._discount = 0;
            shopInfo._shopCategory = ShopCategory.Cash;

            shopInfo._productId = skus[i].productId;

            // Entries are appended to the existing Cash list, which is not cleared first.
            ShopPanel.Instance.m_shopInfoList[ShopCategory.Cash].Add(shopInfo);
        }

        m_queryCashInvenResult(true);
    }

    void QueryCashInvenResultFail(string error)
    {
        m_queryCashInvenResult(false);
    }
    void QueryPackageInvenResultOK(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        for (int i = 0; i < skus.Count; ++i)
        {
            ShopPanel.ShopInfo shopInfo = new ShopPanel.ShopInfo();
            shopInfo._requireIndex = Util.ChangeFromItemNameToItemIndex("Cash");
            shopInfo._requireNum = 0.0f;
            shopInfo._buyIndex = Util.ChangeFromItemNameToItemIndex("Crystal");

            // Uses the same "crystal"-plus-digits rule as the cash query, but every SKU is treated
            // as crystals and the entries go to the Package list.
            int cashNum = int.Parse(skus[i].productId.Replace("crystal", string.Empty));
            shopInfo._buyNum = cashNum;

            shopInfo._price = skus[i].price;
            shopInfo._title = skus[i].description;
            shopInfo._discount = 0;
            shopInfo._shopCategory = ShopCategory.Package;
            shopInfo._productId = skus[i].productId;

            ShopPanel.Instance.m_shopInfoList[ShopCategory.Package].Add(shopInfo);
        }
        m_queryCashInvenResult(true);
    }
    void QueryPAckageInvenResultFail(string error)
    {
        m_queryPackageInvenResult(false);
    }

    public void PurchaseItem( string strItemId, DelegateInappBuyResult inappResult )
    {
        m_purchaseItemResult = inappResult;
        m_purchaseId = strItemId;

        GoogleIAB.purchaseProduct(m_purchaseId);

    }

    void PurchaseItemResultOK( GooglePurchase purchase )
    {
        // The caller hears of success before the consume request is sent; the consume result only
        // reaches ConsumeItemResultOK or ConsumeItemResultFail.
        m_purchaseItemResult(true);

            GoogleIAB.consumeProduct(m_purchaseId);

    }

    void PurchaseItemResultFail( string error, int response )
    {
        UnityLog( string.Format("PurchaseItemResult Error={0} Response={1}", error, response ) );

        switch( response )
        {
            // Response 7 is Google Play billing's already-owned code. Consuming the stored id
            // releases the product so it can be bought again, yet the caller is still told false.
            case 7:
                ///이미 아이템이 구입되어 있다 
                GoogleIAB.consumeProduct(m_purchaseId);
                break;
        };

        m_purchaseItemResult(false);
    }

    void ConsumeItemResultOK( GooglePurchase purchase )
    {
    }

    void ConsumeItemResultFail( string error )
    {
        UnityLog( string.Format("ConsumeItemResult Error={0}", error ) );
    }
}
