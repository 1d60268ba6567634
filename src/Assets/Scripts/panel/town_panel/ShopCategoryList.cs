/*
 * One shop tab button; its label key is the category name plus "Shop" (Gold gives GoldShop), and
 * clicks forward the button and category to ShopPanel.
 */
using UnityEngine;

public class ShopCategoryList : MonoBehaviour
{
	ShopCategory m_category;
	public SelectCustomButton m_selectButton;

	public void SetCategory( ShopCategory category )
	{
		m_category = category;
		m_selectButton.m_text.SetText( ScriptManager.Instance.GetText( m_category + "Shop", false ) );
	}

	public void ClickCategory()
	{
		ShopPanel.Instance.ClickCategory( m_selectButton, m_category );
	}
}
