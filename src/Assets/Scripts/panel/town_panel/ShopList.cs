/*
 * Shows one shop row: SetShopInfo fills icon, name, price and discount, and enables the buy button
 * only when the row can be bought; a click reports the row's index back to ShopPanel.
 */
using UnityEngine;

public class ShopList : MonoBehaviour
{
	/// <summary>
	/// Position of this entry in its category list; ShopPanel uses it to find the ShopInfo to buy.
	/// </summary>
	int m_arrayIndex;

	public ItemIcon m_itemIcon;
	public CustomLabel m_name;
	public UISprite m_priceIcon;
	public CustomLabel m_priceText;
	public CustomButton m_button;
	public UISprite m_enableSprite;
	public UISprite m_discountSprite;
	public CustomLabel m_discountLabel;
	public UISprite m_soldOutSprite;

	public void SetShopInfo( int arrayIndex, ShopPanel.ShopInfo shopInfo )
	{
		m_arrayIndex = arrayIndex;
		ItemScript script = ScriptManager.Instance.GetItemScript( shopInfo._requireIndex );

		m_itemIcon.SetIcon( shopInfo._buyIndex, shopInfo._buyNum, null );
		m_name.SetText( shopInfo._title );
		m_priceIcon.spriteName = string.Format( "{0}", script._icon );

		// Same formula ShopPanel.CompleteTrade uses when charging: requireNum 1000 with discount
		// 15 gives 1000 * 85 * 0.01 = 850 before Util.Upper.
		int discountPrice = Util.Upper( shopInfo._requireNum * ( 100 - shopInfo._discount ) * 0.01f );
		if( shopInfo._discount != 0 )
		{
			m_discountLabel.gameObject.SetActive( true );
			m_discountSprite.gameObject.SetActive( true );
			m_discountLabel.SetTextScriptArgument( shopInfo._discount );
		}
		else
		{
			m_discountLabel.gameObject.SetActive( false );
			m_discountSprite.gameObject.SetActive( false );	
		}

		// Cash rows show the store price string and stay clickable; the discounted price and the
		// affordability and stock checks apply only to other categories.
		if( shopInfo._shopCategory == ShopCategory.Cash )
		{
			m_priceText.SetText( shopInfo._price );
			m_priceText.color = Color.white;
			m_enableSprite.gameObject.SetActive( false );
			m_button.SetEnable( true );
		}
		else
		{
			m_priceText.SetText( Util.ThousandComma( discountPrice ) );
			if( !UserInfo.Instance.invenData.IsHaveItem( shopInfo._requireIndex, discountPrice ) )
			{
				m_priceText.color = Color.red;
				m_enableSprite.gameObject.SetActive( true );
				m_button.SetEnable( false );
			}
			else
			{
				m_priceText.color = Color.white;
				m_enableSprite.gameObject.SetActive( false );
				m_button.SetEnable( true );
			}

			// Runs after the affordability check, so a sold-out row stays disabled even when the
			// player could pay.
			if( UserInfo.Instance.shopData.GetEventShopSellNum( shopInfo._shopCategory, m_arrayIndex ) <= 0 )
			{
				m_soldOutSprite.gameObject.SetActive( true );
				m_enableSprite.gameObject.SetActive( true );
				m_button.SetEnable( false );
			}
			else
			{
				m_soldOutSprite.gameObject.SetActive( false );
			}
		}
	}

	public void SetActive( bool active )
	{
		this.gameObject.SetActive( active );
	}

	public void ShopBuyClick()
	{
		ShopPanel.Instance.ClickShopbutton( m_arrayIndex );
	}
}
