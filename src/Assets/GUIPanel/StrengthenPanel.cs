/*
 * Level-up screen for one teammate. OpenPanel stores the unit and calls RefreshInfo. RefreshInfo
 * shows the current and next stats and the soul and gold costs, and disables the button for
 * lacking assets, the player level cap or the unit's max level. LevelUp spends the costs, raises
 * the level, refreshes this panel and the town info panel, and sends a UnitLevelUp event.
 */
using UnityEngine;

public class StrengthenPanel : GuiPanel
{
	private int m_selectUnitIndex = 0;

	public CustomLabel    m_prevLevelLabel;
	public MainStatusInfoPanel    m_prevStatInfo;
	public CustomLabel    m_nextLevelLabel;
	public MainStatusInfoPanel    m_nextStatInfo;
	
	public CustomLabel	m_requireSoulLabel;
	public CustomLabel	m_requireGoldLabel;
	public CustomLabel	m_lackAssetsLabel;
	public CustomLabel	m_limitPlayerLevelLabel;
	
	public UIPanel		  m_nextPanel;
	
	public CustomButton	  m_levelUpButton;
	
	/// <summary>
	/// Multiplier applied to the level's soul cost to get the gold cost.
	/// </summary>
	private float m_requireLevelupGold = 2.5f;
	
	public void OpenPanel(int unitIndex)
	{
		ShowPanel();
		
		m_selectUnitIndex = unitIndex;
		
		RefreshInfo();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}
	
	public void RefreshInfo()
	{
		UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);
		
		m_prevLevelLabel.SetTextArgument("{0}", data.level);
        
        m_prevStatInfo.SetStat(m_selectUnitIndex);
		
		// The button starts enabled on each refresh; the checks below can only disable it.
		m_levelUpButton.SetEnable (true);
		m_lackAssetsLabel.gameObject.SetActive(false);
		
		LevelExpTable levelExpTable = ScriptManager.Instance.GetLevelExpTable(data.level);
		
		m_requireSoulLabel.SetTextScriptArgument(levelExpTable._unitExp);
		
		// Example: a soul cost of 100 gives 100 * 2.5 = 250, which passes through Util.Lower to
		// give the gold cost.
		int requireGold = Util.Lower(levelExpTable._unitExp * m_requireLevelupGold);
		m_requireGoldLabel.SetTextScriptArgument(requireGold);

		bool lackAssetes = false;
 		if(UserInfo.Instance.invenData.soul < levelExpTable._unitExp)
 		{
 			lackAssetes = true;
			m_requireSoulLabel.m_text.color = Color.red;
 		}else {
			m_requireSoulLabel.m_text.color = Color.white;
		}
		
		if(UserInfo.Instance.invenData.gold < requireGold)
		{
			lackAssetes = true;
			m_requireGoldLabel.m_text.color = Color.red;
		}else {
			m_requireGoldLabel.m_text.color = Color.white ;
		}
		
		// The player level cap comes first: at the cap the lack label stays hidden even when
		// assets are short, though the short costs still turn red.
		if(data.level >= UserInfo.Instance.playerData.maxPlayerLevel)
		{
		    m_limitPlayerLevelLabel.SetActive(true);
		    m_limitPlayerLevelLabel.SetTextScriptArgument(UserInfo.Instance.playerData.maxPlayerLevel);
		    m_levelUpButton.SetEnable(false);
		}
		else
		{
		    m_limitPlayerLevelLabel.SetActive(false);
		    
   		    if(lackAssetes == true)
		    {
		        m_lackAssetsLabel.gameObject.SetActive(true);
		        m_levelUpButton.SetEnable (false);
		    }
		}

		// MAX LEVEL 체크
		if(Util.GetMaxLevel(data) == data.level)
		{
			// Overrides any enabling above; the test is equality, so the next-level panel appears
			// for any level other than the max.
			m_levelUpButton.SetEnable(false);
			
			m_nextPanel.gameObject.SetActive(false);
		}
		else
		{
			m_nextPanel.gameObject.SetActive(true);
			m_nextLevelLabel.SetTextArgument("{0}", data.level+1);
			m_nextStatInfo.SetNextStat(m_selectUnitIndex);
		}
	}
	
	public void LevelUp()
	{
		// No checks are repeated here; the costs come from the level before teamData.LevelUp
		// raises it, matching what RefreshInfo showed.
		UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);
		
		LevelExpTable levelExpTable = ScriptManager.Instance.GetLevelExpTable(data.level);
		
		int requireGold = Util.Lower(levelExpTable._unitExp * m_requireLevelupGold);
		
		UserInfo.Instance.invenData.gold -= requireGold;
		
		UserInfo.Instance.invenData.soul -= levelExpTable._unitExp;
		
		UserInfo.Instance.teamData.LevelUp(m_selectUnitIndex);
		
		SoundManager.Instance.PlayActionSound("LevelUp");
		
		// Refreshing after the level-up shows the next level's costs and stats.
		RefreshInfo();
        TownScene.Instance.m_infoPanel.SetCharacter (m_selectUnitIndex);

		object[] param = new object[2];
		param[0] = data.unitIndex;
		param[1] = data.level;
		
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.UnitLevelUp, param);
	}
}
