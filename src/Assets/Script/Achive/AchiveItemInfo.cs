/*
 * Shows one reward item as an icon and a count label; on removal it passes the icon's own index
 * and count back to the callback it was given.
 */
using UnityEngine;

public class AchiveItemInfo : MonoBehaviour 
{
	// Public
	public ItemIcon		m_itemIcon;
	public CustomLabel	m_infoLabel;

	// Functions
	public void	SetItem(DelegateRemoveAchiveItemData removeData, int itemIndex, int num)
	{
		m_removeItemData = removeData;

		m_itemIcon.SetIcon(itemIndex, num, null);
		m_infoLabel.SetTextArgument("{0}", num);
	}

	public void	RemoveItemData()
	{
		m_removeItemData(m_itemIcon._itemIndex, m_itemIcon._itemNum);
	}
	
	// Local
	DelegateRemoveAchiveItemData	m_removeItemData;
}
