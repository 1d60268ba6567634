/*
 * Runs the shop screen: it keeps one ShopInfo list per category, builds the category tabs in
 * Awake, and fills up to 12 ShopList rows in SetCategory. Non-cash lists are rebuilt from the
 * event shop save data whenever the Gold list is empty, which RefreshShop arranges after rolling
 * new stock. The Cash tab first waits on a store inventory query whose callback calls SetCategory
 * again. CompleteTrade charges, grants and redraws for a given row; other panels reach the shop
 * through the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPanel : GuiPanel
{
	static ShopPanel instance;
	SelectCustomButton m_selectButton;
	public UIGrid m_menuButtonList;
	ShopCategory m_category;
	public UIGrid m_listGrid;
	public UIPanel m_dragPanel;
	public ConfirmTradePanel m_comfirmPanel;
	public Dictionary<ShopCategory, List<ShopInfo> > m_shopInfoList = new Dictionary<ShopCategory, List<ShopInfo>>();
	/// <summary>
	/// Twelve row slots: the Cash branch needs CashPruductIndex.Max rows and other categories need
	/// as many rows as their list holds, so each must stay at or below 12.
	/// </summary>
	public ShopList[] m_shopList = new ShopList[ 12 ];

    public CustomLabel m_nextRefreshTimeLabel;
    public CustomLabel m_remainFreeRefreshShopLabel;
	public ShopRefreshConfirmPanel m_refreshConfirm;

	DelegateQueryInvenResult m_queryCashInvenResult;

	public InappResultPanel m_resultPanel;
	public WaitShopInfoPanel m_waitPanel;
	public bool m_initFail = false;

	public UISprite m_texInfoSprite;

	public static ShopPanel Instance
	{
		get { return instance; }
	}

	public override void Awake()
	{
		base.Awake();

		// Only the first panel to wake becomes Instance and is set up; a later one returns here
		// with no tabs and no category lists.
		if( instance != null )
			return;

		instance = this;
		m_queryCashInvenResult = new DelegateQueryInvenResult( QueryCashInvenResult );

		// Every category gets an empty list up front, so m_shopInfoList[category] can be read for
		// any value from None to Max - 1 without a missing key.
		for( ShopCategory i = ShopCategory.None; i < ShopCategory.Max; ++i )
		{
			m_shopInfoList[ i ] = new List<ShopInfo>();
		}
		// Tabs start at Gold and skip Package; the Gold tab is highlighted to match m_category,
		// which also starts as Gold.
		for( ShopCategory i = ShopCategory.Gold; i < ShopCategory.Max; ++i )
		{
			if( i == ShopCategory.Package )
				continue;

			GameObject newCategoryList = ResourceManager.Instance.ClonePrefab( "ShopCategoryList" );
			newCategoryList.name = i.ToString();	// the tab is found by its category
			ShopCategoryList categoryList = newCategoryList.GetComponent<ShopCategoryList>();
			categoryList.SetCategory( i );
			if( i == ShopCategory.Gold )
			{
				m_selectButton = categoryList.m_selectButton;
				m_selectButton.ShowSelect( true );
			}
			Util.AddGridChild( newCategoryList, m_menuButtonList );
		}
		m_menuButtonList.repositionNow = true;

        m_category = ShopCategory.Gold;
    }

	public override void UpdateOneSecond()
	{
		ShopSaveData saveData = UserInfo.Instance.shopData.GetShopSaveData();
		m_nextRefreshTimeLabel.SetTextScriptArgument( TimerManager.Instance.refreshShopTimer.GetCurrTime().totalSeconds );
		m_remainFreeRefreshShopLabel.SetTextScriptArgument( saveData.freeShopRefreshNum );
		// The flag is cleared before RefreshShop, so each raise of the flag causes one reroll;
		// OpenPanel makes the same check on opening.
		if( saveData.enableRefresh )
		{
			UserInfo.Instance.shopData.SetEnableRefresh( false );
			RefreshShop();
		}
	}

	public void OpenPanel()
	{
		ShowPanel();

		// Cleared on every open, so a failed cash query is retried the next time the panel opens.
		m_initFail = false;
		ShopSaveData saveData = UserInfo.Instance.shopData.GetShopSaveData();
		m_nextRefreshTimeLabel.SetTextScriptArgument( TimerManager.Instance.refreshShopTimer.GetCurrTime().totalSeconds );
		m_remainFreeRefreshShopLabel.SetTextScriptArgument( saveData.freeShopRefreshNum );
		if( saveData.enableRefresh )
		{
			UserInfo.Instance.shopData.SetEnableRefresh( false );
            RefreshShop();
        }
		else
		{
			SetCategory();
		}
    }

    public override void ClosePanel()
    {
		base.ClosePanel();
 	}

	public void SetCategory()
	{
		// All rows are hidden first, so rows past the new list's length do not keep old entries.
		for( int i = 0; i < m_shopList.Length; ++i )
		{
			m_shopList[ i ].SetActive( false );
		}

		Util.ResetDragPanelPosition( m_dragPanel );
		m_listGrid.repositionNow = true;

		// An empty Cash list starts a query for every CashPruductIndex name and returns;
		// QueryCashInvenResult then calls SetCategory again. After a failure m_initFail stops that
		// call from querying again, and the still empty list returns below.
		if( m_category == ShopCategory.Cash && m_shopInfoList[ ShopCategory.Cash ].Count == 0 && !m_initFail )
		{
			m_waitPanel.SetActive( true );
			m_waitPanel.SetEnableButton( false );
			string[] products = new string[ (int)CashPruductIndex.Max ];
			for( CashPruductIndex i = CashPruductIndex.crystal50; i < CashPruductIndex.Max; ++i )
			{
				products[ (int)i ] = i.ToString();
			}
			AndroidManager.Instance.QueryCashInven( m_queryCashInvenResult, products );
			products = null;
			return;
		}

		// An empty Gold list marks the non-cash lists as unbuilt, and RefreshShop clears them to
		// force this rebuild. None, Cash and Package are skipped, as are null save entries.
		if( m_shopInfoList[ ShopCategory.Gold ].Count == 0 )
		{
			for( ShopCategory category = ShopCategory.None; category < ShopCategory.Max; ++category )
			{
				EventShopData[] saveData = UserInfo.Instance.shopData.GetEventShopList( category );
				if( saveData == null )
					continue;

				if( category == ShopCategory.None || category == ShopCategory.Cash || category == ShopCategory.Package )
					continue;

				m_shopInfoList[ category ].Clear();

				for( int i = 0; i < saveData.Length; ++i )
				{
					if( saveData[ i ] == null )
						continue;

					ShopScript script = ScriptManager.Instance.GetShopScript( saveData[ i ]._shopIndex );
					ShopInfo shopInfo = new ShopInfo();
					shopInfo._requireIndex = script._requireIndex;
					shopInfo._requireNum = script._requireNum;
					shopInfo._buyIndex = script._buyIndex;
					shopInfo._buyNum = script._buyNum;
					shopInfo._price = Util.ThousandComma( script._requireNum );

					ItemScript itemScript = ScriptManager.Instance.GetItemScript( script._buyIndex );
					if( script._buyNum > 1 )
						shopInfo._title = string.Format( "{0} {1}", itemScript._itemName, Util.ThousandComma( script._buyNum ) );
					else
						shopInfo._title = itemScript._itemName;
					// The discount comes from the save entry that RefreshShop rolled, not from the
					// shop script.
					shopInfo._discount = saveData[ i ]._discount;
					shopInfo._shopCategory = script._shopCategory;
					m_shopInfoList[ category ].Add( shopInfo );
				}
			}
		}

		List<ShopInfo> list = m_shopInfoList[ m_category ];
		if( list.Count == 0 )
			return;

		// Cash rows follow CashPruductIndex order: for each product the list is searched for a
		// matching _productId, that entry goes into row (int)product, and its list position is
		// passed so a click maps back to it.
		if( m_category == ShopCategory.Cash )
		{
			m_texInfoSprite.gameObject.SetActive( true );
			for( CashPruductIndex i = CashPruductIndex.crystal50; i < CashPruductIndex.Max; ++i )
			{
				int arrayIndex = 0;
				for( arrayIndex = 0; arrayIndex < list.Count; ++arrayIndex )
				{
					if( list[ arrayIndex ]._productId.Equals( i.ToString() ) )
						break;
				}
				m_shopList[ (int)i ].SetShopInfo( arrayIndex, list[ arrayIndex ] );
				m_shopList[ (int)i ].SetActive( true );
			}
		}
		else
		{
			m_texInfoSprite.gameObject.SetActive( false );
			for( int i = 0; i < list.Count; ++i )
			{
				m_shopList[ i ].SetShopInfo( i, list[ i ] );
				m_shopList[ i ].SetActive( true );
			}
		}
	}

	void QueryCashInvenResult( bool result )
	{
		if( !result )
		{
			m_waitPanel.SetFail();
			m_initFail = true;

			SetCategory();
			return;
		}

		m_waitPanel.SetActive( false );

		SetCategory();
	}

	/// <summary>
	/// Shows a failure message with its OK button enabled, or hides the result panel, and redraws
	/// the current category in both cases.
	/// </summary>
	void QueryPackageInvenResult( bool result )
	{
		if( !result )
		{
			m_resultPanel.SetActive( true, "QueryInventoryFailTitle", "QueryInventoryFail" );
			m_resultPanel.SetEnableButton( true );
			SetCategory();
			return;
		}
		
		m_resultPanel.SetActive( false, null, null );
		SetCategory();
	}

	public void RefreshShop()
	{
        // Restarts the countdown shown in m_nextRefreshTimeLabel and wipes the saved event stock
        // before new slots are added.
        TimerManager.Instance.refreshShopTimer.ResetTime();
		UserInfo.Instance.shopData.ResetEventShop();

		List<ShopScript> refreshShopList = new List<ShopScript>();
		for( ShopCategory shopCatefory = ShopCategory.Gold; shopCatefory < ShopCategory.Max; ++shopCatefory )
		{
			List<ShopScript> map = ScriptManager.Instance.GetShopScript( shopCatefory );
			if( map == null )
				continue;

			if( shopCatefory == ShopCategory.Cash || shopCatefory == ShopCategory.Package )
				continue;

			List<ShopScript> shopList = new List<ShopScript>();
			for( int j = 0; j < map.Count; ++j )
			{
				if( !map[ j ]._openShop )
					continue;

				shopList.Add( map[ j ] );
			}

			// Draws distinct open scripts at random; each pick leaves the pool, and the loop stops
			// when the quota from GetEventShopNum is met or the pool is empty. With 8 open scripts
			// and a quota of 6, six slots are filled; with 4 open, only four.
			while( true )
			{
				if( shopList.Count == 0 )
					break;

				if( refreshShopList.Count == UserInfo.Instance.shopData.GetEventShopNum( shopCatefory ) )
					break;

				int number = Random.Range( 0, shopList.Count );
				if( refreshShopList.Contains( shopList[ number ] ) )
					continue;

				refreshShopList.Add( shopList[ number ] );
				shopList.RemoveAt( number );
			}

			shopList.Clear();
			shopList = null;

			// Slot k gets its own discount and stock count from ChanceManager; refreshShopList is
			// cleared afterwards so the next category counts from zero.
			for( int k = 0; k < refreshShopList.Count; ++k )
			{
				int chance = ChanceManager.Instance.GetShopDiscount();
				int num = ChanceManager.Instance.GetShopNum();
				UserInfo.Instance.shopData.AddEventShop( shopCatefory, k, refreshShopList[ k ]._shopIndex, chance, num );
			}

			refreshShopList.Clear();
		}
		refreshShopList = null;

		// Clearing the built lists makes SetCategory rebuild them from the new save data.
		for( ShopCategory i = ShopCategory.Gold; i < ShopCategory.Max; ++i )
		{
			if( i == ShopCategory.Cash || i == ShopCategory.Package )
				continue;

			m_shopInfoList[ i ].Clear();
		}
			
		SetCategory();
	}

	public void ClickCategory( SelectCustomButton selectButton, ShopCategory shopCategory )
	{
		if( shopCategory == m_category )
			return;

		if( m_selectButton != null )
		{
			m_selectButton.ShowSelect( false );
		}

		m_selectButton = selectButton;
		m_selectButton.ShowSelect( true );

		m_category = shopCategory;
		SetCategory();
	}

	public void ClickShopbutton( int arrayIndex )
	{
		// arrayIndex is a position in the current category's list, as stored by
		// ShopList.SetShopInfo.
		m_comfirmPanel.OpenPanel( arrayIndex, m_shopInfoList[ m_category ][ arrayIndex ] );
	}

	public void ClickRefreshShop()
	{
		m_refreshConfirm.OpenPanel();
	}

	public void CompleteTrade( int arrayIndex )
	{
		SoundManager.Instance.PlayActionSound( "LevelUp" );
		// Cash purchases only grant items here. Other categories pay the discounted price,
		// computed as in ShopList, receive the item and record the purchase for that slot.
		if( m_shopInfoList[ m_category ][ arrayIndex ]._shopCategory == ShopCategory.Cash )
		{
			ProcessCashShop( arrayIndex );
		}
		else
		{
			int discountPrice = Util.Upper( m_shopInfoList[ m_category ][ arrayIndex ]._requireNum * ( 100 - m_shopInfoList[ m_category ][ arrayIndex ]._discount ) * 0.01f );
			UserInfo.Instance.invenData.UseItem( m_shopInfoList[ m_category ][ arrayIndex ]._requireIndex, discountPrice );
			UserInfo.Instance.invenData.AddItem( m_shopInfoList[ m_category ][ arrayIndex ]._buyIndex, m_shopInfoList[ m_category ][ arrayIndex ]._buyNum );
			UserInfo.Instance.shopData.BuyShop( m_category, arrayIndex );	
		}
		if( AssetsPanel.Instance )
			AssetsPanel.Instance.Refresh();
		UserInfo.Instance.playerData.numBuyShop++;
		// Redraws the rows so prices, affordability and sold-out marks match the new inventory.
		ShopPanel.Instance.SetCategory();
	}

	public void ProcessCashShop( int arrayIndex )
	{
		UserInfo.Instance.invenData.AddItem( m_shopInfoList[ m_category ][ arrayIndex ]._buyIndex, m_shopInfoList[ m_category ][ arrayIndex ]._buyNum );
		UserInfo.Instance.playerData.BuyCrystal( m_shopInfoList[ m_category ][ arrayIndex ]._buyNum );
	}

	/// <summary>
	/// A struct, so an element read from a list is a copy; a changed field has to be written back
	/// to the list to stick. CopyData copies all nine properties.
	/// </summary>
	public struct ShopInfo
	{
		public string _title { get; set; }
		public string _price { get; set; }
		public string _productId { get; set; }
		public int _requireIndex { get; set; }
		public float _requireNum { get; set; }
		public int _buyIndex { get; set; }
		public int _buyNum { get; set; }
		public int _discount { get; set; }
		public ShopCategory _shopCategory { get; set; }

		public void CopyData( ShopPanel.ShopInfo originData )
		{
			_title = originData._title;
			_price = originData._price;
			_productId = originData._productId;
			_requireIndex = originData._requireIndex;
			_requireNum = originData._requireNum;
			_buyIndex = originData._buyIndex;
			_buyNum = originData._buyNum;
			_discount = originData._discount;
			_shopCategory = originData._shopCategory;
		}
	}
}
