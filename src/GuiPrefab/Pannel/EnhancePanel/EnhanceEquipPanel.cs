/*
 * Lets the player pick a stored enhance rune and equip it into one slot of the unit selected in
 * EnhancePanel. OpenPanel fills the grid with rune icons wired to EquipIconClick, clears the
 * preview, disables the equip button, and shows the soul stone cost, flagged as lacking when the
 * inventory does not cover it. EquipIconClick highlights the chosen icon, previews its stats and
 * enables equipping when no stones are needed or they are held. EquipComplete applies the equip
 * and consumes stones and rune. ClosePanel empties the grid, so each open rebuilds it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnhanceEquipPanel : GuiPanel {
	int m_numSoulStone;

	int m_equipArrayIndex;
	int m_enhanceRuneItemArrayIndex;

	EnhanceRuneIcon m_currIcon;

	public EnhanceRuneIcon m_equipIcon;
	public CustomLabel m_materialLabel;
	public EnhanceRuneStatusGrid m_equipRuneInfo;
	public ItemIcon m_material;

	ClickEnhanceRuneIcon m_clickIcon = null;

	public UIGrid m_enhanceRuneGrid;

	public UIPanel m_dragPanel;

	public CustomButton m_equipButton;

	public void OpenPanel(int equipArrayIndex)
	{
		ShowPanel();

		// The click delegate is created on first open and reused on later opens.
		if(m_clickIcon == null)
		{
			m_clickIcon = new ClickEnhanceRuneIcon(EquipIconClick);
		}

		m_equipArrayIndex = equipArrayIndex;
		
		Util.ResetDragPanelPosition(m_dragPanel);

		SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickIcon);

		m_equipIcon.Reset();
		m_equipIcon.SetActive(false);
		m_equipRuneInfo.SetActive(false);
		m_equipButton.SetEnable(false);


		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(EnhancePanel.Instance.m_enhanceUnitIndex);
		// This count is both the soul stone amount shown on m_material and the amount
		// EquipComplete later consumes.
		int numSoulStone = UserInfo.Instance.teamData.GetEquipNum(unitSaveData.unitIndex);

		m_numSoulStone = numSoulStone;

		if( numSoulStone == 0)
		{
			m_material.SetActive(false);
			m_materialLabel.SetActive(false);
		}
		else
		{
            m_material.SetActive(true);
            m_materialLabel.SetActive(true);
		}


        // The icon keeps its item index and count; the inventory check below and EquipComplete
        // both read them back from m_material.
        m_material.SetIcon(Util.GetSoulStoneIndex(unitSaveData.unitIndex, unitSaveData.maxGrade), m_numSoulStone, null);

		if(!UserInfo.Instance.invenData.IsHaveItem(m_material._itemIndex, m_material._itemNum))
		{
			m_material.LackAsset(true);
		}
		else
		{
			m_material.LackAsset(false);
		}

	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		
		Util.RemoveGridChild(m_enhanceRuneGrid);
	}

	void EquipComplete()
	{
		// Closing only removes the icon grid; m_enhanceRuneItemArrayIndex and m_material still
		// hold the selection used below.
		ClosePanel();

		// The save data is read before enhanceRuneData.UseItem runs for the same index, so Equip
		// receives the rune's data.
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_enhanceRuneItemArrayIndex);

		UserInfo.Instance.teamData.Equip(EnhancePanel.Instance.m_enhanceUnitIndex, m_equipArrayIndex, saveData);
 
        // Consumes the soul stone cost set in OpenPanel; when m_numSoulStone is 0 the amount is 0.
        UserInfo.Instance.invenData.UseItem(m_material._itemIndex, m_material._itemNum);

		UserInfo.Instance.enhanceRuneData.UseItem(m_enhanceRuneItemArrayIndex);


		SoundManager.Instance.PlayActionSound("LevelUp");

		EnhancePanel.Instance.Refresh();
	}

	void EquipCancel()
	{
		ClosePanel();
	}
	 
	public void EquipIconClick(EnhanceRuneIcon selectIcon, int arrayIndex)
	{
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);

		if(m_currIcon != null)
			m_currIcon._select = false;

		m_currIcon = selectIcon;
		m_currIcon._select = true;

		m_enhanceRuneItemArrayIndex = arrayIndex;
		
		m_equipIcon.SetActive(true);
		m_equipIcon.SetIcon(arrayIndex, null);
		m_equipRuneInfo.SetActive(true);
		m_equipRuneInfo.SetEnhanceStatus(saveData);

		// Enabled when no stones are required or the cost is covered, e.g. a cost of 0 enables it
		// even if the icon is flagged as lacking.
		if(m_numSoulStone == 0 || !m_material._lackAsset)
		{
			m_equipButton.SetEnable(true);
		}
		else
		{
			m_equipButton.SetEnable(false);
		}
	}

	public void SettingEnhanceRuneList(UIGrid grid, ClickEnhanceRuneIcon delegateClickIcon)
	{
		// One bucket per item grade; grade g goes to index g - 1, so only grades 1 to 3 fit in
		// these three buckets.
		SortedDictionary<string,List<int>>[] tempSortList = new SortedDictionary<string,List<int>> [3]{null,null,null};
		
		for(int j = 0 ; j < tempSortList.Length;j++)
		{
			if(tempSortList[j] == null)
				tempSortList[j] = new SortedDictionary<string, List<int>>();
		}
		
		foreach(var enhanceRuneData_Pair in UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList())
		{
			EnhanceRuneSaveData enhanceRuneData = enhanceRuneData_Pair.Value;
			
			// Runes at level zero get no icon.
			if(enhanceRuneData.IsLevelZero())
				continue;
			
			// Within a grade, runes are grouped by the name of their first main status;
			// SortedDictionary keeps these names in ascending order.
			string statusIndex = Util.StatusIndexToString(enhanceRuneData._mainStatus[0]._status);
			
			if(!tempSortList[(int)enhanceRuneData._itemGrade-1].ContainsKey(statusIndex))
			{
				List<int> tmpList = new List<int>();
				tempSortList[(int)enhanceRuneData._itemGrade-1].Add(statusIndex,tmpList);
			}
			
			tempSortList[(int)enhanceRuneData._itemGrade-1][statusIndex].Add(enhanceRuneData_Pair.Key);
		}
		
		// Walking the buckets from last to first puts higher grades first, e.g. every grade 3 rune
		// before any grade 1 rune, then by status name, then in the order the runes were listed.
		for(int i = tempSortList.Length-1; i >= 0 ; i--)
		{
			foreach(var outList in tempSortList[i])
			{
				for(int k = 0 ; k < outList.Value.Count; k++)
				{
					GameObject prefab2 = ResourceManager.Instance.ClonePrefab("EnhanceRuneIcon");
					EnhanceRuneIcon icon2 = prefab2.GetComponent<EnhanceRuneIcon>();
					
					icon2.SetIcon(outList.Value[k], delegateClickIcon);
						
					Util.AddGridChild(prefab2, grid);
				}
			}
		}
		
		// After the icons are built the temporary lists and buckets are emptied and released.
		for(int i = 0 ; i < tempSortList.Length;i++)
		{
			foreach(var outList in tempSortList[i])
			{
				for(int k = 0 ; k < outList.Value.Count; k++)
				{
					outList.Value.Clear();
				}
			}
			
			tempSortList[i].Clear();
			tempSortList[i] = null;
		}
		
		tempSortList = null;
		
		// Asks the grid to lay out the newly added icons.
		grid.repositionNow = true;
	}
}
