/*
 * One editable row for an achievement list element, with a quest label, a count input, gold and
 * soul inputs, and a grid of extra reward items. ShowData copies an AchiveList into the widgets
 * and remembers the row's list position. SetData copies the widgets back into a fresh AchiveList.
 * Quest and item choices come back from the load panels through delegates built in Awake. The
 * insert and remove buttons go through the index panel using the stored position.
 */
using UnityEngine;

public class AchiveToolInfoList : MonoBehaviour 
{
	// Public
	public UIInput		m_numInput;
	public UIInput		m_goldInput;
	public UIInput		m_soulInput;
	public CustomLabel	m_itemNameLabel;
	public UIInput		m_numItemInput;
	public UIGrid		m_itemGrid;
	public CustomLabel	m_questNameLabel;

	public int			_arrayIndex	{ get; set; }

	// Base Functions
	void				Awake() 
	{
		// The delegates are created once here so the same instances can be handed to the load
		// panels and to every item entry.
		m_itemSelect		= new DelegateSelectAchiveItem(SelectItem);
		m_itemRemove		= new DelegateRemoveAchiveItemData(RemoveItemData);
		m_questSelect		= new DelegateSelectAchiveQuest(SelectQuest);
		
	}
	
	public void			InsertData()
	{
		AchiveToolScene.Instance.m_achiveInfo.AddData(_arrayIndex);
	}

	public void			RemoveData()
	{
		AchiveToolScene.Instance.m_achiveInfo.RemoveData(_arrayIndex);
	}

	public void		SetData(AchiveList achive)
	{
		//--- 퀘스트
		if( m_questNameLabel.GetText() != string.Empty	)
		{
			achive._questIndex = int.Parse(m_questNameLabel.name);
		}
		//------------------------------------------------------------------

		//--- 타입에 따른 입력값
		int		value = 0;
		//--- 개수 // 코드의 String to Int 변경
		if(m_numInput.value != string.Empty	)
		{
			value = int.Parse(m_numInput.value);
		}
		achive._num = value;
		//------------------------------------------------------------------

		//--- 클리어보상
		int		goldIndex	= Util.ChangeFromItemNameToItemIndex("Gold");
		int		soulIndex	= Util.ChangeFromItemNameToItemIndex("Soul");

		int		gold		= 0;
		int		soul		= 0;

		// Gold / Soul
		if(m_goldInput.value != string.Empty	)
		{
			gold		= int.Parse(m_goldInput.value);
			achive._clearReward.AddItem(goldIndex, gold);
		}

		if(m_soulInput.value != string.Empty	)
		{
			soul		= int.Parse(m_soulInput.value);
			achive._clearReward.AddItem(soulIndex, soul);
		}
		//--- 아이템

		for (int i=0; i<m_itemGrid.gameObject.transform.childCount; ++i)
		{
			GameObject			grid		= m_itemGrid.gameObject.transform.GetChild(i).gameObject;
			AchiveItemInfo		item		= grid.GetComponent<AchiveItemInfo>();
			
			achive._clearReward.AddItem(item.m_itemIcon._itemIndex, item.m_itemIcon._itemNum);
		}
	}
	
	public void		ShowData(int arrayIndex, AchiveList achive)
	{
		_arrayIndex = arrayIndex;

		Util.RemoveGridChild(m_itemGrid);

		//--- 퀘스트
		if( achive._questIndex != 0)
		{
			QuestScript			questScript = ScriptManager.Instance.GetQuestScript(achive._questIndex);
			m_questNameLabel.SetText(questScript._questName);
			m_questNameLabel.name = questScript._questIndex.ToString();
		}
		//------------------------------------------------------------------
		//--- 타입에 따른 입력값
		m_numInput.value = achive._num.ToString();
		//------------------------------------------------------------------
		//--- 클리어보상
		int		goldIndex	= Util.ChangeFromItemNameToItemIndex("Gold");
		int		soulIndex	= Util.ChangeFromItemNameToItemIndex("Soul");

		int		gold		= 0;
		int		soul		= 0;

		// Gold / Soul
		gold = achive._clearReward.GetItemNum(goldIndex);
		soul = achive._clearReward.GetItemNum(soulIndex);

		// A zero amount leaves the input as it is instead of writing "0", so a missing reward
		// stays blank.
		if(gold != 0)
		{
			m_goldInput.value = achive._clearReward.GetItemNum(goldIndex).ToString();
		}

		if(soul != 0)
		{
			m_soulInput.value = achive._clearReward.GetItemNum(soulIndex).ToString();
		}

		//--- 아이템
		foreach (var elem in achive._clearReward._itemList)
		{
			if( elem.Key == goldIndex || elem.Key == soulIndex)
			{
				continue;
			}

			GameObject			gridObject	= ResourceManager.Instance.ClonePrefab("AchiveItemInfo");
			AchiveItemInfo		item		= gridObject.GetComponent<AchiveItemInfo>();
			
			item.SetItem(m_itemRemove, elem.Key, elem.Value._num);
			Util.AddGridChild(gridObject, m_itemGrid);
		}
		m_itemGrid.repositionNow = true;
	}

	public void		Reset()
	{
		m_numInput.value		= string.Empty;
		
		m_goldInput.value		= string.Empty;
		m_soulInput.value		= string.Empty;

		m_itemNameLabel.SetText(string.Empty);
		m_numItemInput.value	= string.Empty;

		Util.RemoveGridChild(m_itemGrid);
	}

	// Button Function
	public void			ShowItemList()
	{
		AchiveToolScene.Instance.m_achiveItemLoadPanel.OpenPanel(m_itemSelect);
	}

	DelegateSelectAchiveItem		m_itemSelect;
	public		void				SelectItem(string indexName)
	{
		m_itemNameLabel.SetText(indexName);
	}
	

	public void			ShowQuestList()
	{
		AchiveToolScene.Instance.m_achiveQuestLoadPanel.OpenPanel(m_questSelect);
	}

	DelegateSelectAchiveQuest		m_questSelect;
	public		void				SelectQuest(string indexName)
	{
		// The label text ends up as the quest name, while the GameObject name keeps the index
		// string for SetData to parse. int.Parse throws if the selected name is not numeric.
		QuestScript		questScript = ScriptManager.Instance.GetQuestScript(int.Parse(indexName));

		m_questNameLabel.SetText(indexName);
		m_questNameLabel.name = indexName;
		m_questNameLabel.SetText(questScript._questName);
	}

	public void			RemoveQuest()
	{
		m_questNameLabel.SetText(string.Empty);
	}

	/// <summary>
	/// Adds an extra reward from the chosen item name and the count input. An unknown name is
	/// logged, and an empty count does nothing. Afterwards the count input is cleared, but the
	/// chosen name stays.
	/// </summary>
	public void			AddClearItem()
	{
		ItemScript		script = ScriptManager.Instance.GetItemScriptByIndexName(m_itemNameLabel.m_text.text);
		if( script == null)
		{
			Debug.Log(string.Format("AddItem!! Fail. Name={0}", m_itemNameLabel.m_text.text));
			return;
		}
		if( m_numItemInput.value == string.Empty)
		{
			return;
		}

		int			num		= int.Parse(m_numItemInput.value);

		GameObject			gridObject	= ResourceManager.Instance.ClonePrefab("AchiveItemInfo");
		AchiveItemInfo		item		= gridObject.GetComponent<AchiveItemInfo>();

		item.SetItem(m_itemRemove, script._itemIndex, num);
		Util.AddGridChild(gridObject, m_itemGrid);
		m_itemGrid.repositionNow = true;
		m_numItemInput.value = string.Empty;
	}

	DelegateRemoveAchiveItemData		m_itemRemove;
	/// <summary>
	/// Removes every entry whose index and count both match, so two identical entries both go. The
	/// kept entries are collected, all children are detached, and only the kept ones are re-added.
	/// This is needed because Destroy takes effect later in the frame, so destroyed objects would
	/// still be counted as children when the grid repositions.
	/// </summary>
	public void		RemoveItemData(int itemIndex, int num)
	{
		//--- 지우고 층별로 리스트에 담기
		System.Collections.Generic.List<AchiveItemInfo>		currNodeList = new System.Collections.Generic.List<AchiveItemInfo>();
		for (int i=0; i<m_itemGrid.gameObject.transform.childCount; ++i)
		{
			GameObject		currNode	= m_itemGrid.gameObject.transform.GetChild(i).gameObject;
			AchiveItemInfo	achiveItem	= currNode.GetComponent<AchiveItemInfo>();
			if( achiveItem.m_itemIcon._itemIndex == itemIndex && achiveItem.m_itemIcon._itemNum == num)
			{
				//--- 지우기
				MonoBehaviour.Destroy(currNode);
				continue;
			}
			currNodeList.Add(achiveItem);
		}

		//--- 다시 세팅
		// 자식 없애기
		m_itemGrid.gameObject.transform.DetachChildren();

		for (int i=0; i<currNodeList.Count; ++i)
		{
			Util.AddGridChild(currNodeList[i].gameObject, m_itemGrid);
		}
		m_itemGrid.repositionNow = true;
		currNodeList.Clear();
		currNodeList = null;
	}
}
