/*
 * Builds the cost of evolving a unit from a given grade, displays it, and applies it. OpenPanel
 * computes a gold cost and a material list of soul stones and rune items, adds one row per
 * material, and enables the evolve button only when every material is held, the gold suffices and
 * the unit is below its max grade. EvolutionDo deducts gold and materials, evolves the unit,
 * refreshes the info panel and plays its effect, then calls the exit callback. ClosePanel clears
 * the list and destroys the rows, so each open must be paired with a close or the list keeps
 * growing.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolutionPanel : GuiPanel {
    static EvolutionPanel instance = null;
    public static EvolutionPanel Instance { get { return instance; } }

	int m_gold;
	int m_evolutionUnitIndex;
	 
	public CustomLabel m_requireGoldLabel;
	public CustomLabel m_lackAssetsLabel;

	public UIGrid m_materialGrid;


	public CustomButton m_evolutionDoButton;

	DelegateEvolutionExit m_evolutionExit;

	List<MaterialData> m_materialList = new List<MaterialData>();


    public override void Awake()
    {
        base.Awake();
        // Only the first instance to wake is stored; later ones leave Instance unchanged.
        if (instance != null)
            return;
        instance = this;
    }

	public void OpenPanel(DelegateEvolutionExit evolutionExit, int unitIndex,int grade)
	{
	
        ShowPanel();

		m_evolutionExit = evolutionExit;
		m_evolutionUnitIndex = unitIndex;
	
		// Stays true while everything is available; any shortage below sets it to false.
		bool lackAssets = true;

	    UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
            int soulStoneItemIndex = Util.GetSoulStoneIndex(unitIndex, unitSaveData.maxGrade);
		
		// Gold
		m_gold = (grade + 1) * 50000;
		// Grades 1 to 5 use the fixed amounts below; any other grade keeps the formula, e.g. grade
		// 6 costs (6 + 1) * 50000 = 350000.
		if(grade == 1)
		{
			m_gold = 30000;
		}
		if( grade == 2)
		{
			m_gold = 150000;
		}
		if( grade == 3)
		{
			m_gold = 500000;
		}	
		if( grade == 4)
		{
			m_gold = 1000000;
		}
		if( grade == 5)
		{
			m_gold = 5000000;
		}

		MaterialData materialData = new MaterialData();
		
		materialData._itemIndex = soulStoneItemIndex;
		// Soul stone amount scales with grade, e.g. grade 3 needs 15.
		materialData._num =  grade * 5;

		m_materialList.Add(materialData);

		// Each rune type added raises the next amount by 5. Grade 3 gives GreenRune 5, BlueRune
		// 10, BlackRune 15; grade 5 gives Gold 5, Red 10, Green 15, Blue 20, Black 25; grade 1
		// gives only BlackRune 5.
		int countPlus = 1;
		
		if(grade >= 5)
		{
			materialData = new MaterialData();
			
			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("GoldRune");
			materialData._num =  5 * countPlus;
			
			m_materialList.Add(materialData);
			
			countPlus++;
		}
		if(grade >= 4)
		{
			materialData = new MaterialData();
			
			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("RedRune");
			materialData._num =  5 * countPlus;
			
			m_materialList.Add(materialData);

			countPlus++;
		}
		if(grade >= 3)
		{
			materialData = new MaterialData();
			
			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("GreenRune");
			materialData._num =  5 * countPlus;
			
			m_materialList.Add(materialData);

			countPlus++;
		}
		if(grade >= 2)
		{
			materialData = new MaterialData();
			
			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("BlueRune");
			materialData._num =  5 * countPlus;
			
			m_materialList.Add(materialData);
			
			countPlus++;
		}
		
		materialData = new MaterialData();
		
		materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("BlackRune");
		materialData._num =  5 * countPlus;
		
		m_materialList.Add(materialData);
		
		for(int i = 0 ; i < m_materialList.Count; i++)
		{
			GameObject g_list = ResourceManager.Instance.ClonePrefab("CombinationList");
			CombinationList combinationList = g_list.GetComponent<CombinationList>();

			InvenSaveData invenSaveData = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(m_materialList[i]._itemIndex);
			
			// A false return is treated as a shortage of this material.
			if(!combinationList.SetIcon(m_materialList[i]._itemIndex, m_materialList[i]._num, invenSaveData))
			{
				lackAssets = false;
			}
			
			Util.AddGridChild(g_list, m_materialGrid);
		}
		m_materialGrid.repositionNow = true;
		
		m_requireGoldLabel.SetTextScriptArgument(m_gold);

		if(UserInfo.Instance.invenData.gold < m_gold)
		{
			lackAssets = false;
		}
		
		// A unit already at or above its max grade cannot evolve, regardless of assets.
		UnitSaveData tempUnitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
		if (tempUnitSaveData.grade >= tempUnitSaveData.maxGrade)
			lackAssets = false;

		if(!lackAssets)
		{
			m_lackAssetsLabel.SetActive(true);
			m_evolutionDoButton.SetEnable(false);
		}
		else
		{
			m_evolutionDoButton.SetEnable(true);
			m_lackAssetsLabel.SetActive(false);
		}
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_evolutionExit = null;

		m_evolutionUnitIndex = -1;
		
		m_materialList.Clear();
		
		// Destroy is deferred, so childCount does not change during the loop; DetachChildren then
		// empties the grid at once.
		for(int i = 0; i < m_materialGrid.transform.childCount;i++)
		{
			Destroy(m_materialGrid.transform.GetChild(i).gameObject);
		}
		m_materialGrid.transform.DetachChildren();
	}

	public void EvolutionDo()
	{
		// No recheck here: EvolutionDo relies on the button being enabled only when OpenPanel
		// found enough gold and materials.
		UserInfo.Instance.invenData.gold -= m_gold;
		
		for(int i = 0 ; i < m_materialList.Count; i++)
		{
			UserInfo.Instance.invenData.UseItem(m_materialList[i]._itemIndex, m_materialList[i]._num);
		}
		
		UserInfo.Instance.teamData.DoEvolution(m_evolutionUnitIndex);

        TownScene.Instance.m_infoPanel.SetCharacter(m_evolutionUnitIndex);

        TownScene.Instance.m_infoPanel.m_cardInfo.StartEvolutionEffect();

		// The callback is invoked before any ClosePanel, while it is still set.
		EvolutionExit();
	}

	public void EvolutionExit()
	{
		m_evolutionExit();
	}
}
