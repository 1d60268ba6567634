/*
 * Picker panel that lists every item script as a button, sorted by item name, with a type popup
 * that hides buttons of other types. OpenPanel stores the caller's callback and builds the
 * buttons. Clicking a button passes its name, which is the item's index name, to that callback and
 * closes the panel. ClosePanel clears the sorted list and the buttons, so each opening starts
 * again from the script manager's data.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchiveToolItemLoadPanel : GuiPanel
{
	// Public
	public UIPanel			m_dragPanel;
	
	public UIGrid			m_buttolList;
	public UIPopupList		m_typeList;

	// Base Functions
	public void		Start()
	{
		for (ItemType i = ItemType.None; i < ItemType.EndOfItemType; ++i)
		{
			m_typeList.items.Add(string.Format("{0}", i));
		}
	}

	//--- Load Panel
	private DelegateSelectAchiveItem	m_selectITem;

	// 리스트
	public SortedDictionary<string, ItemScript>			m_list = new SortedDictionary<string, ItemScript>();

	// Functions
	
	public void 	OpenPanel(DelegateSelectAchiveItem selectITem)
	{
		this.ShowPanel();
		m_selectITem = selectITem;

		//-- ItemScript 갱신
		foreach (var itemScript in ScriptManager.Instance.GetItemScriptList())
		{
			ItemScript	script = itemScript.Value;
			// Items that share a display name are logged and only the first is kept, because the
			// dictionary is keyed by name.
			if( m_list.ContainsKey(script._itemName))
			{
				Debug.Log(string.Format("Unit Duplicate!! Name={0}", script._itemName));
				continue;
			}

			m_list.Add(script._itemName, script);
		}	

		foreach (var sortedDictionary in m_list)
		{
			ItemScript	script = sortedDictionary.Value;

			GameObject		buttonObject	= ResourceManager.Instance.ClonePrefab("CustomButton");
			// The button name carries the index name, which the click handler uses and which
			// ChangeType uses to look the script up again.
			buttonObject.name				= script._itemIndexName;
			
			CustomButton	button			= buttonObject.GetComponent<CustomButton>();
			button.m_text.SetText(script._itemName);

			Util.AddGridChild(buttonObject, m_buttolList);

			UIEventListener	eventObject	= UIEventListener.Get(buttonObject);
			eventObject.onClick += new UIEventListener.VoidDelegate(UnitLoadButtonClick);
		}
		
		m_buttolList.repositionNow = true;
		ChangeType();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		m_selectITem = null;

		m_list.Clear();
		Util.RemoveGridChild(m_buttolList);
	}

	// 버튼 Delegate
	void	UnitLoadButtonClick(GameObject clickObject)
	{
		m_selectITem(clickObject.name);

		//--- 패널 닫기
		ClosePanel();
	}

	/// <summary>
	/// Shows all buttons first, then, for any type other than None, hides those whose item type
	/// differs. Buttons whose name does not resolve stay visible.
	/// </summary>
	public void ChangeType()
	{
		if( m_typeList.value == string.Empty )
		{
			return;
		}
		
		if( m_typeList.value == null)
		{
			return;
		}

		Util.ResetDragPanelPosition(m_dragPanel);

		ItemType	type = (ItemType)System.Enum.Parse(typeof(ItemType), m_typeList.value);

		for (int i = 0; i < m_buttolList.gameObject.transform.childCount; ++i)
		{
			m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
		}
		
		if( type != ItemType.None)
		{
			for (int i = 0; i < m_buttolList.gameObject.transform.childCount; ++i)
			{
				GameObject		loadButton		= m_buttolList.transform.GetChild(i).gameObject;
				ItemScript		script			= ScriptManager.Instance.GetItemScriptByIndexName(loadButton.name);
				if( script == null )
				{
					Debug.Log(string.Format("LoadButtonname is Invalid ={0}", loadButton.name));
					continue;
				}
				if( script._itemType != type)
				{
					loadButton.SetActive(false);
				}
			}
		}
		
		m_buttolList.repositionNow = true;
	}

	private void Exit()
	{
		this.ClosePanel();
	}
}
