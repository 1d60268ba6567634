/*
 * Connects the game's cash shop to the iOS StoreKit plugin's purchase manager. Init registers one
 * product template per name, subscribes to the manager's static events and loads the store. When
 * loading succeeds, OnStoreKitInitComplete turns each available product into a ShopPanel entry
 * under ShopCategory.Cash and reports success to the query callback. buyItem stores a per-purchase
 * callback and starts the purchase, and OnTransactionComplete later answers that stored callback
 * with true or false. Instance is set in Awake, so it stays null until this component has awoken.
 */
using System;

using UnityEngine;
using UnityEngine.SocialPlatforms;

using System.Security.Cryptography;



public class IosManager : MonoBehaviour
{
	private static IosManager instance;
	/// <summary>
	/// Set by Init. It is called with true only from OnStoreKitInitComplete, and only after at
	/// least one available product has been listed.
	/// </summary>
	private DelegateQueryInvenResult m_queryCashInvenResult;
	/// <summary>
	/// Replaced on every buyItem call, so the transaction handler answers whichever callback was
	/// stored last.
	/// </summary>
	private DelegateInappBuyResult m_inappResult;

	public static IosManager Instance
	{
		get
		{
			return instance;
		}
	}

	public void Awake()
	{
		instance = this;
	}

	public void Init( DelegateQueryInvenResult queryCashInven, string[] productList )
	{
		m_queryCashInvenResult = queryCashInven;

		for( int i = 0; i < productList.Length; i ++ )
		{
			IOSProductTemplate template1 = new IOSProductTemplate();
			// Each store id is the given name with a tft. prefix, e.g. crystal270 becomes
			// tft.crystal270. OnStoreKitInitComplete later strips the tft.crystal prefix to get
			// the crystal count.
			template1.Id = string.Format( "tft.{0}", productList[i] );

			// The display name, price text and tier are set locally on the template. A name not
			// matched by this switch is still registered, carrying only its Id.
			switch( productList[i] )
			{
				case "crystal50":
					{
						template1.DisplayName = "Crystal 50";
						template1.LocalizedPrice = "US$ 1.09";
						template1.PriceTier = ISN_InAppPriceTier.Tier1;
						break;
					}
				case "crystal120":
					{
						template1.DisplayName = "Crystal 100 (+20)";
						template1.LocalizedPrice = "US$ 2.19";
						template1.PriceTier = ISN_InAppPriceTier.Tier2;
						break;
					}
				case "crystal270":
					{
						template1.DisplayName = "Crystal 200 (+70)";
						template1.LocalizedPrice = "US$ 4.39";
						template1.PriceTier = ISN_InAppPriceTier.Tier4;
						break;
					}
				case "crystal600":
					{
						template1.DisplayName = "Crystal 400 (+200)";
						template1.LocalizedPrice = "US$ 8.79";
						template1.PriceTier = ISN_InAppPriceTier.Tier8;
						break;
					}
				case "crystal2000":
					{
						template1.DisplayName = "Crystal 1200 (+800)";
						template1.LocalizedPrice = "US$ 25.29";
						template1.PriceTier = ISN_InAppPriceTier.Tier23;
						break;
					}
				case "crystal3600":
					{
						template1.DisplayName = "Crystal 1900 (+1700)";
						template1.LocalizedPrice = "US$ 41.79";
						template1.PriceTier = ISN_InAppPriceTier.Tier38;
						break;
					}
				case "crystal8000":
					{
						template1.DisplayName = "Crystal 4000 (+4000)";
						template1.LocalizedPrice = "US$ 87.99";
						template1.PriceTier = ISN_InAppPriceTier.Tier56;
						break;
					}
				case "vipticket":
					{
						template1.DisplayName = "VIP Ticket";
						template1.LocalizedPrice = "US$ 3.29";
						template1.PriceTier = ISN_InAppPriceTier.Tier3;
						break;
					}
			}
					
			ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(template1);
		}
		
		// The handlers are attached before LoadStore, so the store-init completion event is
		// already subscribed when loading starts.
		IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;
		IOSInAppPurchaseManager.OnStoreKitInitComplete += new Action<ISN_Result>(this.OnStoreKitInitComplete);
		IOSInAppPurchaseManager.OnTransactionComplete += new Action<IOSStoreKitResult>(this.OnTransactionComplete);
		IOSInAppPurchaseManager.OnRestoreComplete += new Action<IOSStoreKitRestoreResult>(this.OnRestoreComplete);
		
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.LoadStore();
	}

	public void buyItem( string productId, DelegateInappBuyResult inappResult )
	{
		// The callback is stored before BuyProduct, so it is in place when the transaction event
		// arrives.
		m_inappResult = inappResult;
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct( productId );
	}

	private void UnlockProducts(string productIdentifier)
	{
		// Reports success to the callback stored by the latest buyItem call.
		m_inappResult( true );
	}

	private void OnTransactionComplete(IOSStoreKitResult result)
	{
		Debug.Log("OnTransactionComplete: " + result.ProductIdentifier);
		Debug.Log("OnTransactionComplete: state: " + result.State);
		
		// Purchased and Restored both count as success. Deferred and Failed report false, and only
		// Failed logs the error code and description. Any other state gets no callback.
		switch (result.State)
		{
			case InAppPurchaseState.Purchased:
			case InAppPurchaseState.Restored:
				
				UnlockProducts(result.ProductIdentifier);
				break;
				
			case InAppPurchaseState.Deferred:
				m_inappResult( false );
				break;
			case InAppPurchaseState.Failed:
				m_inappResult( false );
				Debug.Log("Transaction failed with error, code: " + result.Error.Code);
				Debug.Log("Transaction failed with error, description: " + result.Error.Description);
				break;
		}
		
	}
	
	private void OnRestoreComplete(IOSStoreKitRestoreResult res)
	{
		if(res.IsSucceeded) 
		{
			IOSNativePopUpManager.showMessage("Success", "Restore Compleated");
		} 
		else 
		{
			IOSNativePopUpManager.showMessage("Error: " + res.Error.Code, res.Error.Description);
		}
	}

	private void HandleOnVerificationComplete(IOSStoreKitVerificationResponse response) 
	{
		IOSNativePopUpManager.showMessage("Verification", "Transaction verification status: " + response.status.ToString());
		Debug.Log("ORIGINAL JSON: " + response.originalJSON);
	}


	private void OnStoreKitInitComplete(ISN_Result result)
	{
		if( !result.IsSucceeded )
		{
			IOSNativePopUpManager.showMessage("StoreKit Init Failed", "Error code: " + result.Error.Code + "\nError description:" + result.Error.Description);
			return;
		}
		
		// Counts how many available products were added to the cash shop list.
		int count = 0;
		for( int i = 0; i < ISN_Singleton<IOSInAppPurchaseManager>.Instance.Products.Count; i ++ )
		{
			IOSProductTemplate tpl1 = ISN_Singleton<IOSInAppPurchaseManager>.Instance.Products[i];
			// Products the store marks as unavailable are skipped and never reach the shop.
			if( !tpl1.IsAvaliable )
			{
				continue;
			}
			
			ShopPanel.ShopInfo newInfo = new ShopPanel.ShopInfo();
			// Cash entries carry a required amount of 0. The shown price comes from the store's
			// LocalizedPrice instead.
			newInfo._requireIndex = Util.ChangeFromItemNameToItemIndex("Cash");
			newInfo._requireNum = 0;
			
			int buyNum = 1;
			// The VIP ticket is sold as one VipTicket item titled from its item script. Every
			// other id is treated as a crystal pack.
			if( tpl1.Id.Equals("tft.vipticket") )
			{
				newInfo._buyIndex = Util.ChangeFromItemNameToItemIndex("VipTicket");
				
				ItemScript itemScript = ScriptManager.Instance.GetItemScript( newInfo._buyIndex );
				
				newInfo._title = itemScript._itemName;
			}
			else
			{
				newInfo._buyIndex = Util.ChangeFromItemNameToItemIndex("Crystal");
				
				// The crystal amount is parsed from the id, e.g. tft.crystal270 gives 270. An id
				// must leave only digits after removing tft.crystal, or int.Parse throws.
				buyNum = int.Parse( tpl1.Id.Replace("tft.crystal", string.Empty) );
				
				newInfo._title = tpl1.DisplayName;
			}
			
			newInfo._buyNum = buyNum;
			newInfo._price = tpl1.LocalizedPrice;
			newInfo._discount = 0;
			newInfo._shopCategory = ShopCategory.Cash;
			newInfo._productId = tpl1.Id;
			
			ShopPanel.Instance.m_shopInfoList[ShopCategory.Cash].Add( newInfo );
			count ++;
		}

		// With no available product the query callback is not called at all.
		if( count > 0 )
		{
			m_queryCashInvenResult( true );
		}
	}
}
