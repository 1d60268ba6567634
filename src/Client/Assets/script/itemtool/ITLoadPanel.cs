/*
 * Item picker panel. On open it copies ITScene's items into a dictionary sorted by item name and
 * makes one button per item, named by the item's index name and labelled with its item name.
 * Clicking a button selects that item in ITScene and closes the panel. The type popup filters the
 * buttons. Closing clears the dictionary and the buttons, so each open rebuilds them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ITLoadPanel : GuiPanel
{
	public UIPanel m_dragPanel;
	public UIGrid m_buttolList;
	public UIPopupList m_itemTypeList;
	public SortedDictionary<string, ItemScript> m_itemList = new SortedDictionary<string, ItemScript>();
	
	public void Start()
	{
		// Fills the type filter from None up to, but not including, EndOfItemType, matching what
		// ChangeType parses.
		for (ItemType itemType = ItemType.None; itemType < ItemType.EndOfItemType; ++itemType)
		{
			m_itemTypeList.items.Add(string.Format("{0}", itemType));
		}
	}
	
	public void OpenPanel()
	{
		ShowPanel();

		var itemlist = ITScene.Instance.GetItemdataList();
		var itemitor = itemlist.GetEnumerator();
		
		while(itemitor.MoveNext())
		{
			ItemScript item = itemitor.Current.Value;
			// The dictionary is keyed by display name, so items that share a name are logged and
			// only the first one is kept.
			if (m_itemList.ContainsKey(item._itemName))
				Debug.Log(string.Format("Unit Duplicate!! Name={0}", item._itemName));
			else
				m_itemList.Add(item._itemName, item);
		}
		
        itemitor = m_itemList.GetEnumerator();
        while (itemitor.MoveNext())
        {
            ItemScript item = itemitor.Current.Value;
			GameObject buttonObject = ResourceManager.Instance.ClonePrefab("CustomButton");
			// The button name holds the index name, which UnitLoadButtonClick and ChangeType use
			// to look the item up in ITScene.
			buttonObject.name = item._itemIndexName;
			CustomButton button = buttonObject.GetComponent<CustomButton>();
			button.m_text.SetText(item._itemName);
			Util.AddGridChild(buttonObject,m_buttolList);

			UIEventListener listener = UIEventListener.Get(buttonObject);
			listener.onClick += UnitLoadButtonClick;
        }
        
		m_buttolList.repositionNow = true;
		
		ChangeType();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		m_itemList.Clear();
		Util.RemoveGridChild(m_buttolList);
	}

	void UnitLoadButtonClick(GameObject clickObject)
	{
		ITScene.Instance.SelectData(clickObject.name);
		ClosePanel();
	}

	/// <summary>
	/// An empty selection does nothing. Otherwise every button is shown first. For any type other
	/// than None, each button whose item has a different type is then hidden. A button whose name
	/// matches no item is logged and stays visible.
	/// </summary>
	public void ChangeType()
    {
        if(m_itemTypeList.value == string.Empty)
        {
            return;
        }
        // Scrolls the list back to its start so a filtered list is not left scrolled past its
        // visible buttons.
        Util.ResetDragPanelPosition(m_dragPanel);
        
        ItemType type = (ItemType)Enum.Parse(typeof(ItemType), m_itemTypeList.value);
		for (int i = 0; i < m_buttolList.transform.childCount; ++i)
		{
			m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
		}

		if (type != ItemType.None)
		{
			for (int i = 0; i < m_buttolList.transform.childCount; ++i)
			{
				GameObject buttonGameObject = m_buttolList.transform.GetChild(i).gameObject;
				ItemScript item = ITScene.Instance.GetItemData(buttonGameObject.name);
				if (item == null)
				{
					Debug.Log(string.Format("LoadButtonname is Invalid ={0}", buttonGameObject.name) );
				}
				else if (item._itemType != type)
				{
					buttonGameObject.SetActive(false);
				}
			}
		}
        m_buttolList.repositionNow = true;
    }

	private void Exit()
    {
		ClosePanel();
    }

}
