/*
 * Shows the equipment rune slots of one unit and hosts the equip and delete sub-panels, which
 * reach it through the static Instance. OpenPanel stores the exit callback and unit index, then
 * Refresh hides all rows, shows as many as the unit's current grade allows, fills them from the
 * unit's equip data and updates the town info panel. EnhanceDeleteConfirmOK returns the rune to
 * storage when asked, spending a cancel potion for Highest grade, then unequips the slot and
 * refreshes.
 */
using UnityEngine;

public class EnhancePanel : GuiPanel {
    static EnhancePanel instance = null;
    public static EnhancePanel Instance { get { return instance; } }
	
	public int m_enhanceUnitIndex;

	public UIGrid m_enhanceListGrid;

	public EnhanceList[] m_equipList = new EnhanceList[6];

	DelegateEnhanceExit m_enhanceExit;

	public EnhanceEquipPanel m_equipPanel;
	public EnhanceDeleteConfirmPanel m_deleteConfirmPanel;

    public override void Awake()
    {
        base.Awake();
        // Only the first instance to wake is stored; later ones leave Instance unchanged.
        if (instance != null)
            return;
        instance = this;
    }

	public void OpenPanel(DelegateEnhanceExit enhanceExit, int selectUnitIndex)
	{
		ShowPanel();
		m_enhanceExit = enhanceExit;

		m_enhanceUnitIndex = selectUnitIndex;
		Refresh();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_enhanceExit = null;
	}

	public void Refresh()
	{
		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_enhanceUnitIndex);
		
		EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(m_enhanceUnitIndex);

        for (int i = 0; i < m_equipList.Length; i++)
        {
            m_equipList[i].SetActive(false); 
        }

        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitSaveData._unitIndex);
        // Grades are 1-based, so grade 2 reads _gradeScript[1]; its _enhanceNum must not exceed
        // the length of m_equipList. With _enhanceNum 3, rows 0 to 2 are shown and filled.
        for (int i = 0; i < unitScript._gradeScript[unitSaveData.grade - 1]._enhanceNum; i++)
        {
            m_equipList[i].SetActive(true); ;
        }

		for(int i = 0; i < unitScript._gradeScript[unitSaveData.grade - 1]._enhanceNum; i++)
		{
			EnhanceRuneSaveData runeSaveData = equipData._equipData[i];

			m_equipList[i].SetInfo(i, runeSaveData);
		}

		m_enhanceListGrid.repositionNow = true;

		TownScene.Instance.m_infoPanel.SetCharacter(m_enhanceUnitIndex);
	} 

	public void EnhanceExit()
	{
		// Callable only while the panel is open, because ClosePanel sets the callback to null.
		m_enhanceExit();
	}

	public void EnhanceDeleteConfirmOK(int arrayIndex, bool usePotion)
	{
		// When usePotion is false the rune is only unequipped below and is not added back to the
		// stored runes.
		if(usePotion)
		{
			EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(m_enhanceUnitIndex);

			EnhanceRuneSaveData saveData = equipData._equipData[arrayIndex];

			UserInfo.Instance.enhanceRuneData.AddEnhanceRune(saveData);

			if(saveData._itemGrade == ItemGrade.Highest)
			{
				UserInfo.Instance.invenData.UseItem(Util.ChangeFromItemNameToItemIndex("EnhanceCancelPotion"), 1);
			}
		}

		UserInfo.Instance.teamData.UnEquip(m_enhanceUnitIndex, arrayIndex);

		SoundManager.Instance.PlayActionSound("LevelUp");

		Refresh();
	}
}
