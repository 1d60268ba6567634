/*
 * Main job menu for the player character. Refresh binds the i-th child of the job table to the
 * i-th unit in the team's player list and shows the active unit's type sprite. It hides the entry
 * for the active unit and re-lays out the table. LockPanel hides the button grid while a sub-panel
 * is open; Refresh shows the grid again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMainPanel : GuiPanel
{
	public UISprite m_activePlayerUnitTypeSprite;
	
	public UITable m_jobList;
	
	private List<Transform> m_jobTransformList;
	
	public UIGrid m_buttonGrid;
	
	public void OpenPanel()
	{
		ShowPanel();
		Refresh();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}
	
	public void LockPanel()
	{
		m_buttonGrid.gameObject.SetActive(false);
	}
	
	public void Refresh()
	{
		if( m_jobTransformList == null ) {
			// The child list is cached on first use. The loop below indexes it by player-list
			// position, so the table needs at least as many children as m_playerList has entries.
			m_jobTransformList = m_jobList.GetChildList();
		}
		
		List<int> list = UserInfo.Instance.teamData.m_playerList;
		for( int i = 0; i < list.Count; ++i ) {
			UnitScript script = ScriptManager.Instance.GetUnitScript( list[i] );
			PlayerJobList jobList = m_jobTransformList[i].GetComponent<PlayerJobList>();
			jobList.SetJobList( list[i], script._unitType );
		}
		
		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetPlayerUnitSaveData();
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript( unitSaveData.unitIndex );
		m_activePlayerUnitTypeSprite.spriteName = Util.GetTypeSpriteName(unitScript._unitType);
		
		for( int i = 0; i < m_jobTransformList.Count; ++i ) {
			PlayerJobList jobList = m_jobTransformList[i].GetComponent<PlayerJobList>();
			// Hiding the active unit's entry means only other jobs can be picked.
			if( jobList.IsUnitIndex(unitSaveData.unitIndex) ) {
				jobList.gameObject.SetActive(false);
			}
			
			else{
				jobList.gameObject.SetActive(true);
			}
		}
		
		// The table is re-laid out so the hidden entry leaves no gap.
		m_jobList.repositionNow = true;
		
		m_buttonGrid.gameObject.SetActive(true);
	}
}
