using UnityEngine;

public class DungeonDropInfo : MonoBehaviour
{
	// Public
	public CustomLabel	m_infoLabel;

	// Functions
	public void	SetItem(DelegateRemoveDropItemData removeData, ItemDropType dropType, float chance)
	{
		m_removeItemData = removeData;
		m_dropType = dropType;

		m_infoLabel.SetTextArgument("{0} {1}%", dropType, chance);
	}

	public void	RemoveItemData()
	{
		m_removeItemData(m_dropType);
	}

	public ItemDropType dropType
	{
		get { return m_dropType; }
	}

	// Local
	DelegateRemoveDropItemData	m_removeItemData;
	ItemDropType	m_dropType;
}
