/*
 * Item editor form. Start fills the popup lists from enum ranges and from the stage names sorted
 * alphabetically. ShowData copies an item's fields into the widgets, SetData copies the editable
 * widgets back into an item, and Reset clears the form. SaveData writes the form into ITScene's
 * current item. The index, index name, name and description are only displayed, and SetData does
 * not write them back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ITItemInfo : FFMonoBehaviour
{
	public UISprite m_itemIconSprite;
	
	public CustomLabel m_itemIndexLabel;
	public CustomLabel m_itemIndexNameLabel;
	public CustomLabel m_itemNameLabel;
    
	public UIToggle m_enableSellToggle;
	public UIPopupList m_dropTypeList;
    public UIPopupList m_priceList;
    public UIPopupList m_itemTypeList;
	public UIToggle m_dontRemoveToggle;
    
    public UIToggle m_enableUseToggle;
    public UIPopupList m_itemActionTypeList;
    public UIPopupList m_linkStageList;
	
    public CustomLabel m_explainLabel;
	
	private void Start()
	{
		m_dropTypeList.items.Clear();
		// Each enum is walked from None up to, but not including, its EndOf marker. This makes the
		// popup strings match the names that Enum.Parse expects in SetData.
		for (ItemDropType dropType = ItemDropType.None; dropType < ItemDropType.EndOfItemDropType; ++dropType)
		{
			m_dropTypeList.items.Add(string.Format("{0}", dropType));
		}

        m_itemTypeList.items.Clear();
		for (ItemType type = ItemType.None; type < ItemType.EndOfItemType; ++type)
		{
			m_itemTypeList.items.Add(string.Format("{0}", type));
		}

        m_itemActionTypeList.items.Clear();
		for (ItemActionType type = ItemActionType.None; type < ItemActionType.EndOfItemActionType; ++type)
		{
			m_itemActionTypeList.items.Add(string.Format("{0}", type));
		}

        m_linkStageList.items.Clear();
        // Stages are re-keyed by index name so the popup lists them alphabetically. A duplicate
        // index name would make Add throw.
        SortedDictionary<string, StageScript> stageList = new SortedDictionary<string, StageScript>();   
        var stageIter = ScriptManager.Instance.GetStageScriptList().GetEnumerator();
        while(stageIter.MoveNext())
        {
            stageList.Add(stageIter.Current.Value._stageIndexName, stageIter.Current.Value );
        }
        
        // None is always the first entry, ahead of the sorted stage names.
        m_linkStageList.items.Add("None");
        var iter = stageList.GetEnumerator();
        while(iter.MoveNext())
        {
            m_linkStageList.items.Add(string.Format("{0}", iter.Current.Key));
        }
        stageList.Clear();
        stageList = null;
	}

    /// <summary>
    /// Enum.Parse and Int32.Parse throw if a popup holds text that is not an enum name or an
    /// integer. For that reason, the values must come from Start, ShowData or Reset. The link stage
    /// and description are not copied.
    /// </summary>
    public void SetData(ref ItemScript currData)
    {
		currData._icon =  m_itemIconSprite.spriteName;
        currData._enableSell = m_enableSellToggle.value;
         currData._itemType= (ItemType)Enum.Parse(typeof(ItemType), m_itemTypeList.value);
         currData._dontRemove= m_dontRemoveToggle.value;
        currData._dropType = (ItemDropType)Enum.Parse(typeof(ItemDropType), m_dropTypeList.value);
		currData._price = Int32.Parse(m_priceList.value);
        currData._enableUse = m_enableUseToggle.value;
        currData._actionType = (ItemActionType)Enum.Parse(typeof(ItemActionType), m_itemActionTypeList.value);
	}

	public void ShowData(ref ItemScript data)
	{
		// SoulStone items use the character icon atlas, and all other item types use the general
		// icon atlas.
		if(data._itemType == ItemType.SoulStone)
		{
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("CharacterIcon_Atlas");
		}
		else
		{
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");
		}

		// An empty icon field falls back to the sprite named after the item's index name.
		if(data._icon == string.Empty)
		{
			m_itemIconSprite.spriteName = data._itemIndexName;
		}
		else
		{
			m_itemIconSprite.spriteName = data._icon;
		}
		m_itemIndexLabel.SetTextArgument("인덱스 : {0}",data._itemIndex);
		m_itemIndexNameLabel.SetTextArgument("인덱스이름 : {0}",data._itemIndexName);
		m_itemNameLabel.SetTextArgument("이름 : {0}",data._itemName);
		m_enableSellToggle.value = data._enableSell;
        m_itemTypeList.value =string.Format("{0}", data._itemType);
         m_dontRemoveToggle.value = data._dontRemove;
        m_dropTypeList.value = string.Format("{0}",data._dropType);
        
		m_priceList.value = string.Format("{0}",data._price);
        m_enableUseToggle.value = data._enableUse;
        m_itemActionTypeList.value= string.Format("{0}",data._actionType);
		m_explainLabel.SetText(data._explain);
	}

	public void Reset()
	{
		m_itemIndexLabel.SetTextArgument("인덱스 :");
		m_itemIndexNameLabel.SetTextArgument("인덱스이름 :");
		m_itemNameLabel.SetTextArgument("이름 :");
		m_enableSellToggle.value = false;
        // These reset values are valid enum names and a valid integer, so calling SetData right
        // after Reset still parses.
        m_itemTypeList.value = "None";
		
        m_dropTypeList.value  = "None";
        m_priceList.value = "0";
        m_enableUseToggle.value = false;
        m_itemActionTypeList.value  = "None";
		m_explainLabel.SetText(string.Empty);
	}

	public void SaveData()
	{
		ItemScript data = ITScene.Instance.GetCurrItemData();
		if (data == null)
		{
			return;
		}

		// The null check shows ItemScript is a reference type, so SetData's changes land on the
		// object ITScene returned.
		SetData(ref data);
	}
	
}
