/*
 * Shows the materials and gold that a unit's combination recipe needs, and performs the
 * combination. OpenPanel finds the recipe through the unit's index name and clones one row per
 * material into the grid. It enables the action button only when every row and the gold check
 * pass. CombinationDo then spends the gold and items, adds the unit to the team and reopens the
 * teammate panel. Rows from an earlier open stay in the grid until ClosePanel runs.
 */
using UnityEngine;

public class CombinationPanel : GuiPanel
{
	private static CombinationPanel instance = null;
	public static CombinationPanel Instance {
		get { return instance; }
	}

	private int m_selectUnitIndex = 0;

	public CustomLabel m_requireGoldLabel;

	public CustomLabel m_lackAssetsLabel;
	
	public UIGrid m_materialGrid;
	
	public CustomButton       m_combinationDoButton;
	
	private CombinationScript m_combinationScript;


	public override void Awake ()
	{
		base.Awake ();
		// Only the first instance to wake becomes the shared Instance; later ones still run the
		// base setup but cannot be reached through it.
		if (instance != null)
			return;

		instance = this;
	}

	public void OpenPanel (int selectUnitIndex)
	{
		ShowPanel ();
		m_selectUnitIndex = selectUnitIndex;

		UnitScript unitScript = ScriptManager.Instance.GetUnitScript (m_selectUnitIndex);
		m_combinationScript = ScriptManager.Instance.GetCombinationScript (unitScript._unitIndexName);

		bool canCombination = true;
		// Each material is checked even after one fails, so every lacking row gets marked.
		for (int i = 0; i < m_combinationScript._materialList.Count; ++i)
		{
			GameObject obj = ResourceManager.Instance.ClonePrefab ("CombinationList");
			CombinationList material = obj.GetComponent<CombinationList> ();
			InvenSaveData data = UserInfo.Instance.invenData.GetInvenInfoByItemIndex (m_combinationScript._materialList [i]._itemIndex);
			if (!material.SetIcon (m_combinationScript._materialList [i]._itemIndex, m_combinationScript._materialList [i]._num, data))
				canCombination = false;

			obj.transform.parent = m_materialGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
		}

		m_materialGrid.repositionNow = true;

		m_requireGoldLabel.SetTextScriptArgument(m_combinationScript._gold);

		if (UserInfo.Instance.invenData.gold < m_combinationScript._gold)
		{
			canCombination = false;
		}

		if (!canCombination)
		{
			m_lackAssetsLabel.SetActive(true);
			m_combinationDoButton.SetEnable(false);
		}
		else
		{
			m_combinationDoButton.SetEnable(true);
			m_lackAssetsLabel.SetActive(false);
		}
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
		m_selectUnitIndex = 0;
		
		// Destroy takes effect later in the frame, so the children are still counted here;
		// DetachChildren then empties the grid at once, so the next open lays out only new rows.
		for (int i = 0; i < m_materialGrid.transform.childCount; ++i)
		{
		    Destroy(m_materialGrid.transform.GetChild(i).gameObject);
		}
		
		m_materialGrid.transform.DetachChildren();
	}
    
    public void CombinationDo()
    {
        // No amount is rechecked here; OpenPanel enables the button only when the gold and every
        // material suffice.
        UserInfo.Instance.invenData.gold -= m_combinationScript._gold;
        
        for(int i = 0; i < m_combinationScript._materialList.Count; ++i)
        {
            UserInfo.Instance.invenData.UseItem(m_combinationScript._materialList[i]._itemIndex, m_combinationScript._materialList[i]._num);
        }

        UserInfo.Instance.teamData.AddTeamMate (m_selectUnitIndex, false);
        TownScene.Instance.m_infoPanel.SetCharacter (m_selectUnitIndex);
		TeammatePanel.Instance.m_teamListPanel.TeammateSort ();
		TownScene.Instance.m_infoPanel.m_cardInfo.StartEvolutionEffect();
        // ClosePanel resets m_selectUnitIndex, so every use of it above must come first.
        ClosePanel ();
		TeammatePanel.Instance.OpenPanel ();
        
        UserInfo.Instance.playerData.numCombination += 1;
    }
}
