/*
 * Offers three ways to reroll the shop: free while free refreshes remain, otherwise gold or
 * crystal at prices that grow with use. Each click spends its cost, counts the use and calls
 * ShopPanel.RefreshShop through RefreshOK.
 */
using UnityEngine;

public class ShopRefreshConfirmPanel : GuiPanel
{
	public CustomLabel m_goldLabel;
	public CustomButton m_goldButton;
	public CustomLabel m_crystalLabel;
	public CustomButton m_crystalButton;
	public CustomLabel m_freeLabel;
	public CustomButton m_freeButton;

	int m_goldPrice;
	int m_crystalPrice;

	public void OpenPanel()
	{
		ShowPanel();

		ShopSaveData saveData = UserInfo.Instance.shopData.GetShopSaveData();
		m_freeLabel.SetTextScriptArgument( saveData.freeShopRefreshNum );
		// With free refreshes left, only the free button is enabled and both paid prices read 0.
		if( saveData.freeShopRefreshNum > 0 )
		{
			m_freeLabel.color = Color.white;
			m_freeButton.SetEnable( true );
			m_goldButton.SetEnable( false );
			m_crystalButton.SetEnable( false );

			m_goldLabel.SetText( string.Format( "x {0}", 0 ) );
			m_crystalLabel.SetText( string.Format( "x {0}", 0 ) );
		}
		else
		{
			m_freeLabel.color = Color.red;
			m_freeButton.SetEnable( false );
			m_goldButton.SetEnable( true );
			m_crystalButton.SetEnable( true );

			// Gold doubles from 100 per past gold refresh: 0 uses cost 100, 3 cost 800, 10 cost
			// 102400, and 11 or more hit the 128000 cap. The clamp to 15 keeps the power of two
			// inside int.
			int tempUse = saveData.useRefresh;
			if( tempUse > 15 )
				tempUse = 15;
			m_goldPrice = 100 * ( int )System.Math.Pow( 2, tempUse );
			if( m_goldPrice >= 128000 )
				m_goldPrice = 128000;

			// Crystal cost rises by one per past crystal refresh, from 1 up to a cap of 20.
			m_crystalPrice = saveData.useCrystalRefresh + 1;
			if( m_crystalPrice >= 20 )
				m_crystalPrice = 20;

			m_goldLabel.SetText( string.Format( "x {0}", m_goldPrice ) );
			m_crystalLabel.SetText( string.Format( "x {0}", m_crystalPrice ) );

			if( UserInfo.Instance.invenData.gold < m_goldPrice )
			{
				m_goldButton.SetEnable( false );
				m_goldLabel.color = Color.red;
			}
			else
			{
				m_goldButton.SetEnable( true );
				m_goldLabel.color = Color.white;
			}

			if( UserInfo.Instance.invenData.crystal < m_crystalPrice )
			{
				m_crystalButton.SetEnable( false );
				m_crystalLabel.color = Color.red;
			}
			else
			{
				m_crystalButton.SetEnable( true );
				m_crystalLabel.color = Color.white;
			}
		}
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void CrystalClick()
	{
		// Spends the price set when the panel opened; the button was enabled only if the player
		// held that much at that time.
		UserInfo.Instance.invenData.crystal -= m_crystalPrice;
		UserInfo.Instance.shopData.UseCrystalRefreshNum();
		RefreshOK();
	}

	public void GoldClick()
	{
		UserInfo.Instance.invenData.gold -= m_goldPrice;
		UserInfo.Instance.shopData.UseRefreshNum();
		RefreshOK();
	}

	public void FreeClick()
	{
		UserInfo.Instance.shopData.UseFreeRefreshNum();
		RefreshOK();
	}

	public void ClickCancelRefresh()
	{
		ClosePanel();
	}

	public void RefreshOK()
	{
		ClosePanel();
		ShopPanel.Instance.RefreshShop();
		SoundManager.Instance.PlayActionSound( "LevelUp" );
	}
}
