/*
 * One job entry in the player's job list. SetJobList records the unit index and type, shows the
 * type sprite, and shows the lock overlay only when the type is not enabled. ClearLock opens the
 * unlock dialog for this type. ActiveJob makes this unit the player's unit and refreshes
 * PlayerPanel.
 */
using UnityEngine;

public class PlayerJobList : MonoBehaviour
{
	public GameObject m_enableObject;
	
	public UISprite m_typeSprite;
	
	private UnitType m_type;
	
	private int m_unitIndex;
	
	public void SetJobList(int unitIndex, UnitType type)
	{
		m_unitIndex = unitIndex;
		m_type = type;
		
		m_typeSprite.spriteName = Util.GetTypeSpriteName(type);
		
		if( UserInfo.Instance.playerData.LoadEnablePlayerType(type) ) {
			m_enableObject.SetActive(false);
		}
		
		else{
			m_enableObject.SetActive(true);
		}
	}
	
	public bool IsUnitIndex(int unitIndex)
	{
		if( m_unitIndex != unitIndex ) {
			return false;
		}
		
		return true;
	}
	
	public void ClearLock()
	{
		PlayerPanel.Instance.m_newJobPanel.OpenPanel(m_type);
	}
	
	public void ActiveJob()
	{
		UserInfo.Instance.teamData.SavePlayerUnitIndex( m_unitIndex );
		
		PlayerPanel.Instance.Refresh();
	}
}
