/*
 * Edits a list of drop types as a grid of DungeonDropInfo items, where the grid's children are the
 * only record of the list. ShowData rebuilds the grid from a list, AddSurelyDropItem appends one
 * item of the type chosen in the popup, and SetData reads the children back into a caller's list
 * in grid order. Each item gets RemoveItemData as its removal callback. Start fills the popup with
 * the type names that AddSurelyDropItem later parses.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageToolSurelyItemInfo : MonoBehaviour
{
	public UIPopupList m_dropTypeList;
	public UIGrid m_itemGrid;
	
	private DelegateRemoveDropItemData m_itemRemove;

	private void Awake()
	{
		// The delegate is built once here and handed to every item, so an item can call back into
		// RemoveItemData.
		m_itemRemove = RemoveItemData;
	}

	private void Start()
	{
		m_dropTypeList.items.Clear();

		// Adds every name from None up to the one before EndOfItemDropType, so each popup entry
		// parses back with Enum.Parse.
		for(ItemDropType index = ItemDropType.None; index < ItemDropType.EndOfItemDropType; ++index)
		{
			m_dropTypeList.items.Add(string.Format("{0}", index));
		}
	}

	public void SetData(List<ItemDropType> dropTypeList)
	{
		// The caller's list is emptied first, so after the call it holds exactly one entry per
		// grid child, in child order.
		dropTypeList.Clear();

		for(int i = 0; i< m_itemGrid.transform.childCount; i++)
		{
			DungeonDropInfo itemInfo = m_itemGrid.transform.GetChild(i).GetComponent<DungeonDropInfo>();
			dropTypeList.Add(itemInfo.dropType);
		}
	}

	public void ShowData(List<ItemDropType> dropTypeList)
	{
		Util.RemoveGridChild(m_itemGrid);

		for(int i = 0; i< dropTypeList.Count; ++i)
		{
			GameObject itemObject = ResourceManager.Instance.ClonePrefab("DungeonDropInfo");
			DungeonDropInfo itemInfo = itemObject.GetComponent<DungeonDropInfo>();

			itemInfo.SetItem(m_itemRemove, dropTypeList[i], 100);

			Util.AddGridChild(itemObject, m_itemGrid);
		}
	
		m_itemGrid.repositionNow = true;
	}

	public void Reset()
	{
		Util.RemoveGridChild(m_itemGrid);
	}

	public void AddSurelyDropItem()
	{
		GameObject itemObject = ResourceManager.Instance.ClonePrefab("DungeonDropInfo");
		DungeonDropInfo itemInfo = itemObject.GetComponent<DungeonDropInfo>();

		itemInfo.SetItem(m_itemRemove, (ItemDropType)System.Enum.Parse(typeof(ItemDropType), m_dropTypeList.value), 100);

		Util.AddGridChild(itemObject, m_itemGrid);

		m_itemGrid.repositionNow = true;
	}

	public void RemoveItemData(ItemDropType dropType)
	{
		List<DungeonDropInfo> regeneratItem = new List<DungeonDropInfo>();

		for(int i = 0; i< m_itemGrid.transform.childCount; ++i)
		{
			DungeonDropInfo itemInfo = m_itemGrid.transform.GetChild(i).GetComponent<DungeonDropInfo>();

			// Every child of the given type is removed, so duplicates of that type all go at once.
			if(itemInfo.dropType == dropType)
			{
				GameObject.Destroy(itemInfo.gameObject);
			}
			else
			{
				regeneratItem.Add(itemInfo);
			}
		}

		// Destroy takes effect only at the end of the frame, so destroyed items would still count
		// as children; detaching all children and re-adding the survivors leaves the grid with
		// only the kept items.
		m_itemGrid.transform.DetachChildren();

		for(int i = 0; i< regeneratItem.Count; i++)
		{
			Util.AddGridChild(regeneratItem[i].gameObject, m_itemGrid);
		}

		m_itemGrid.repositionNow = true;

		regeneratItem.Clear();
		regeneratItem = null;
	}
}
