/*
 * Drives the team screen. It opens TownScene's shared info panel with its own IsPlayer delegate,
 * opens the team list and remembers the unit picked in TeamSelect. Each Enter method opens a
 * sub-panel for the selected unit and locks the team list, and the matching Exit method closes
 * that sub-panel and refreshes the list.
 */
using UnityEngine;

public class TeammatePanel : GuiPanel {

	static TeammatePanel instance;

	/// <summary>
	/// Set by TeamSelect and read by every Enter method and by GetEnhanceData.
	/// </summary>
	int m_selectUnitIndex;

	public TeamListPanel m_teamListPanel;
	public StrengthenPanel m_strengthenPanel;
	public CombinationPanel m_combinationPanel;
	
	DelegateIsPlayer m_isPlayer;
	DelegateEnhanceExit m_enhaceExit;
	DelegateEvolutionExit m_evolutionExit;
	DelegateRebirthExit m_rebirthExit;
	DelegateSkillExit m_skillExit;

	public static TeammatePanel Instance {
		get { return instance; }
	}

	public override void Awake ()
	{
		base.Awake ();

		// Only the first instance becomes Instance and builds the delegates.
		if (instance != null) return;

		instance = this;

		// Created once and passed to the TownScene sub-panels in the Enter methods below.
		m_isPlayer = new DelegateIsPlayer (IsPlayer);
		m_enhaceExit = new DelegateEnhanceExit (EnhanceExit);
		m_evolutionExit = new DelegateEvolutionExit (EvolutionExit);
		m_rebirthExit = new DelegateRebirthExit (RebirthExit);
		m_skillExit = new DelegateSkillExit (SkillExit);
	}

	public void OpenPanel ()
	{
		ShowPanel ();

		TownScene.Instance.m_infoPanel.OpenPanel (m_isPlayer);
		m_teamListPanel.OpenPanel ();
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();

		TownScene.Instance.m_infoPanel.ClosePanel ();
		m_teamListPanel.ClosePanel ();
	}

	public void TeamSelect (int unitIndex)
	{
		m_selectUnitIndex = unitIndex;
        TownScene.Instance.m_infoPanel.SetCharacter(unitIndex);
    }

	public void TeamExit ()
	{
		ClosePanel ();
	}

	public void RebirthEnter ()
	{
		// The grade is read from save data directly, so the selected unit must have save data; the
		// same holds for EvolutionEnter.
		TownScene.Instance.m_rebirthPanel.OpenPanel (m_rebirthExit, m_selectUnitIndex, UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex).grade);
		m_teamListPanel.LockPanel ();
	}

	public void RebirthExit ()
	{
		TownScene.Instance.m_rebirthPanel.ClosePanel ();
		m_teamListPanel.Refresh ();
	}

	public void EvolutionEnter ()
	{
		TownScene.Instance.m_evolutionPanel.OpenPanel (m_evolutionExit, m_selectUnitIndex, UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex).grade);
		
		m_teamListPanel.LockPanel ();
	}

	public void EvolutionExit ()
	{
		TownScene.Instance.m_evolutionPanel.ClosePanel ();
		m_teamListPanel.Refresh ();
	}

	public void CombinationEnter ()
	{
		// The combination and strengthen panels are fields of this panel and get only the unit
		// index, with no exit delegate.
		m_combinationPanel.OpenPanel (m_selectUnitIndex);

		m_teamListPanel.LockPanel ();
	}

	public void CombinationExit ()
	{
		m_combinationPanel.ClosePanel ();
		m_teamListPanel.Refresh ();
	}

	public void StrengthenEnter ()
	{
        m_strengthenPanel.OpenPanel (m_selectUnitIndex);

		m_teamListPanel.LockPanel ();
	}

	public void StrengthenExit ()
	{
		m_strengthenPanel.ClosePanel ();
		m_teamListPanel.Refresh ();
	}

	public void EnhanceEnter ()
	{
		TownScene.Instance.m_enhancePanel.OpenPanel (m_enhaceExit, m_selectUnitIndex);
		m_teamListPanel.LockPanel ();
	}

	public void EnhanceExit ()
	{
		TownScene.Instance.m_enhancePanel.ClosePanel ();
		m_teamListPanel.Refresh ();
	}

	public void SkillEnter ()
	{
		TownScene.Instance.m_skillPanel.OpenPanel (m_skillExit, m_selectUnitIndex);
		m_teamListPanel.LockPanel ();
	}
	
	public void SkillExit ()
	{
		TownScene.Instance.m_skillPanel.ClosePanel ();
		m_teamListPanel.Refresh ();
	}

	bool IsPlayer()
	{
        // Always false, so the info panel opened from here shows stamina and never the exp bar.
        return false;
	}

	public EnhanceSkillList GetEnhanceData ()
	{
		// Like RebirthEnter, this expects the selected unit to have save data.
		return UserInfo.Instance.teamData.GetTeamMateByUnitIndex (m_selectUnitIndex).enhanceSkillList;
	}
}
