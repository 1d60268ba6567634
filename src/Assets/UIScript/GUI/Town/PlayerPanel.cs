/*
 * Town panel for the player character. It coordinates the shared info panel, the job menu, and the
 * enhance, skill, evolution and rebirth panels owned by TownScene. Each Enter method opens a
 * TownScene panel with the current player unit index and an exit delegate, then locks the job
 * menu. The matching Exit method closes that panel and refreshes or reopens the menu. Refresh
 * updates the info panel's character and the menu, and decides whether the rebirth button shows.
 */
using UnityEngine;

public class PlayerPanel : GuiPanel
{
	static private PlayerPanel instance;
	
	public PlayerMainPanel m_mainMenuPanel;
	
	public PlayerChallangeNewJobPanel m_newJobPanel;
	
	public CustomButton m_rebirthButton;
	
	public UIGrid m_buttonList;
	
	DelegateIsPlayer m_isPlayer;
	
	DelegateEnhanceExit m_enhaceExit;
	
	DelegateEvolutionExit m_evolutionExit;
	
	DelegateRebirthExit m_rebirthExit;
	
	DelegateSkillExit m_skillExit;
	
	static public PlayerPanel Instance
	{
		get
		{
			return instance;
		}
	}
	
	public override void Awake()
	{
		base.Awake();
		
		if( instance != null ) {
			return;
		}
		instance = this;
		
		// Delegates are created once and stored, so the same instances go to each panel; only the
		// instance that claimed the static slot creates them.
		m_isPlayer = IsPlayer;
		m_enhaceExit = EnhanceExit;
		m_evolutionExit = EvolutionExit;
		m_rebirthExit = RebirthExit;
		m_skillExit = SkillExit;
	}
	
	public void OpenPanel()
	{
		ShowPanel();
		
		TownScene.Instance.m_infoPanel.OpenPanel(m_isPlayer);
		
		m_mainMenuPanel.OpenPanel();
		
		Refresh();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
		
		TownScene.Instance.m_infoPanel.ClosePanel();
	}
	
	public void Refresh()
	{
		UnitSaveData playerUnitSaveData = UserInfo.Instance.teamData.GetPlayerUnitSaveData();
		UnitScript playerUnitScript = ScriptManager.Instance.GetUnitScript( playerUnitSaveData.unitIndex );
		
		TownScene.Instance.m_infoPanel.SetCharacter( playerUnitSaveData.unitIndex );
		
		m_mainMenuPanel.Refresh();
		
		// Rebirth Button Enable.
		if( playerUnitSaveData.grade >= playerUnitSaveData.maxGrade
			&& playerUnitSaveData.level >= Util.GetMaxLevel(playerUnitSaveData)
			&& playerUnitSaveData.maxGrade < playerUnitScript._potentialGrade ) {
			// For example, grade 5 of max grade 5, at max level, with potential grade 6 shows the
			// button; potential grade 5 hides it.
			m_rebirthButton.SetActive( true );
		}
		else{
			m_rebirthButton.SetActive( false );
		}
		
		m_buttonList.repositionNow = true;
	}
	
	public void PlayerExit()
	{
		ClosePanel();
	}
	
	private void PlayerEnhanceEnter()
	{
		TownScene.Instance.m_enhancePanel.OpenPanel( m_enhaceExit, UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex );
		// Hiding the menu's buttons stops a second sub-panel from opening over this one.
		m_mainMenuPanel.LockPanel();
	}
	
	private void EnhanceExit()
	{
		TownScene.Instance.m_enhancePanel.ClosePanel();
		
		m_mainMenuPanel.Refresh();
	}
	
	private void SkillEnter()
	{
		TownScene.Instance.m_skillPanel.OpenPanel( m_skillExit, UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex );
		m_mainMenuPanel.LockPanel();
	}
	
	private void SkillExit()
	{
		TownScene.Instance.m_skillPanel.ClosePanel();
		
		// Unlike the other exits, this one reopens the menu, which both shows it and refreshes it.
		m_mainMenuPanel.OpenPanel();
	}
	
	private void PlayerEvolutionEnter()
	{
		UnitSaveData playerUnitSaveData = UserInfo.Instance.teamData.GetPlayerUnitSaveData();
		
		// Max level is checked before remaining grade room, so its message takes priority.
		if( playerUnitSaveData.level < Util.GetMaxLevel(playerUnitSaveData) ) {
			PopupInfo.Instance.SetTextIndex( "EvolutionMaxLevel" );
			return;
		}
		if( playerUnitSaveData.grade >= playerUnitSaveData.maxGrade ) {
			PopupInfo.Instance.SetTextIndex( "EvolutionMax" );
			return;
		}
		
		TownScene.Instance.m_evolutionPanel.OpenPanel( m_evolutionExit, UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex, UserInfo.Instance.teamData.GetPlayerUnitSaveData().grade );
		m_mainMenuPanel.LockPanel();
	}
	
	private void EvolutionExit()
	{
		TownScene.Instance.m_evolutionPanel.ClosePanel();
		
		m_mainMenuPanel.Refresh();
	}
	
	private void PlayerRebirthEnter()
	{
		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetPlayerUnitSaveData();
		TownScene.Instance.m_rebirthPanel.OpenPanel( m_rebirthExit, unitSaveData.unitIndex, unitSaveData.grade );
		m_mainMenuPanel.LockPanel();
	}
	
	private void RebirthExit()
	{
		// Refresh runs first so the rebirth button reflects the new grade. Refresh already
		// refreshes the menu, which is refreshed again after the panel closes.
		Refresh();
		
		TownScene.Instance.m_rebirthPanel.ClosePanel();
		
		m_mainMenuPanel.Refresh();
	}
	
	private bool IsPlayer()
	{
		// Handed to the info panel as its callback; it always answers true.
		return true;
	}
	
	public EnhanceSkillList GetEnhanceData()
	{
		return UserInfo.Instance.teamData.GetPlayerUnitSaveData().enhanceSkillList;
	}
}
