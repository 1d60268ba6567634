/*
 * Prices the next inventory expansion, doubling the cost with each past expansion. On confirm it
 * pays the gold, adds capacity and refreshes the town inventory.
 */
using UnityEngine;
using System;

public class ExpansionInvenPanel : GuiPanel
{
    #region Public
    public CustomLabel m_goldPriceLabel;
	public CustomButton m_OKButton;
    #endregion

    #region Private
    int m_goldPrice;
    #endregion

    #region Public 
    public void OpenPanel()
	{
		ShowPanel();

		int num = UserInfo.Instance.invenData.LoadExpansionInvenNum();
		if (num > 10)
			num = 10;

		// The cost doubles from 10000: 0 past expansions cost 10000, and 3 cost 80000. Any price
		// above 1200000 becomes 1280000, which is already reached at 7.
		m_goldPrice = 10000 * (int)Math.Pow(2, num);

		if (m_goldPrice > 1200000)
			m_goldPrice = 1280000;

		m_goldPriceLabel.SetText(m_goldPrice.ToString());

		// OK stays disabled while the player holds less gold than the price.
		if(UserInfo.Instance.invenData.gold < m_goldPrice)
			m_OKButton.SetEnable(false);
		else
			m_OKButton.SetEnable(true);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void ExpansionInven()
	{
        // Gold is paid by consuming the gold item's count, then one expansion is added.
        UserInfo.Instance.invenData.UseItem(UserInfo.Instance.invenData.m_goldIndex, m_goldPrice);
        UserInfo.Instance.invenData.AddInvenNum();
        SoundManager.Instance.PlayActionSound("LevelUp");
		ClosePanel();

		TownScene.Instance.m_invenPanel.Refresh();
    }

	public void CancelButton()
	{
		ClosePanel();
	}
    #endregion
}
