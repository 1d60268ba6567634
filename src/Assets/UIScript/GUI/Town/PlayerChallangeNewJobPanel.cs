/*
 * Confirms unlocking a player job at a cost of 10 of the item named Player_4. Refresh looks up and
 * caches that item's index, shows the cost and flags any shortfall. YesButton refuses when
 * flagged. Otherwise it spends the items, saves the job type as enabled, closes the panel,
 * refreshes PlayerPanel and broadcasts an UnlockJob event.
 */
using UnityEngine;

public class PlayerChallangeNewJobPanel : GuiPanel
{
	private bool m_lackAsset;
	
	private int m_soulStonIndex;
	
	private int m_numSoulStone = 10;
	
	private UnitType m_unitType;
	
	public ItemIcon m_asset;

	public void OpenPanel(UnitType type)
	{
		ShowPanel();
		
		m_unitType = type;
		Refresh();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}
	
	public void Refresh()
	{
		m_lackAsset = false;
		
		// Zero means the index is not yet looked up, so the name lookup runs once per panel.
		if( m_soulStonIndex == 0 ) {
			m_soulStonIndex = Util.ChangeFromItemNameToItemIndex("Player_4");
		}
		m_asset.SetIcon(m_soulStonIndex, m_numSoulStone, null);
		if( !UserInfo.Instance.invenData.IsHaveItem(m_soulStonIndex, m_numSoulStone) ){
			m_asset.LackAsset(true);
			m_lackAsset = true;
		}
	}
	
	public void YesButton()
	{
		// The flag is only current after Refresh, which OpenPanel always calls.
		if( m_lackAsset ) {
			PopupInfo.Instance.SetTextIndex("LackAssets");
			return;
		}
		
		UserInfo.Instance.invenData.UseItem(m_soulStonIndex, m_numSoulStone);
		
		UserInfo.Instance.playerData.SaveEnablePlayerType(m_unitType);
		
		ClosePanel();
		
		PlayerPanel.Instance.Refresh();
		
		SoundManager.Instance.PlayActionSound( "LevelUp" );
		
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.UnlockJob, new object[0] );
	}
	
	public void NoButton()
	{
		ClosePanel();
	}
}
