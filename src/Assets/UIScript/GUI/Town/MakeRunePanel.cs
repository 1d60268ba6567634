/*
 * Crafts enhance runes, one at a time or ten at a time, from two fixed materials set once in
 * Awake: one BlackRune and 2000 Gold. Refresh marks each material the player lacks. It enables
 * each make button only when the inventory covers one batch or ten batches. A make spends the
 * materials, opens the matching gain panel held by LaboratoryPanel and refreshes the buttons.
 */
using UnityEngine;

public class MakeRunePanel : GuiPanel
{
	public CustomButton m_makeButton;
	
	public CustomButton m_10makeButton;
	
	/// <summary>
	/// Awake writes to indices 0 and 1: rune cost first, then gold cost.
	/// </summary>
	public ItemIcon[] m_materialItem = new ItemIcon[2];
	
	public override void Awake()
	{
		base.Awake();
		
		int blackRune = Util.ChangeFromItemNameToItemIndex("BlackRune");
		int gold = Util.ChangeFromItemNameToItemIndex("Gold");
		
		m_materialItem[0].SetIcon(blackRune, 1, null);
		m_materialItem[1].SetIcon(gold, 2000, null);
	}
	
	public void OpenPanel()
	{
		ShowPanel();
		Refresh();
	}
	
	public void Refresh()
	{
		bool lack = false;
		bool lack10 = false;
		for( int i = 0; i < m_materialItem.Length; ++i ) {
			if( !UserInfo.Instance.invenData.IsHaveItem(m_materialItem[i]._itemIndex, m_materialItem[i]._itemNum) ) {
				m_materialItem[i].LackAsset(true);
				lack = true;
			}
			
			else {
				m_materialItem[i].LackAsset(false);
			}
		}
		
		for( int i = 0; i < m_materialItem.Length; ++i ) {
			// The ×10 check only feeds the ten-make button. For example, 9 BlackRune and 50000
			// Gold enables the single make but not the ten, because 9 < 10.
			if( !UserInfo.Instance.invenData.IsHaveItem(m_materialItem[i]._itemIndex, m_materialItem[i]._itemNum*10) ) {
				lack10 = true;
			}
		}

		if( lack ){
			m_makeButton.SetEnable( false );
		}
		else{
			m_makeButton.SetEnable( true );
		}
		
		if( lack10 ){
			m_10makeButton.SetEnable( false );
		}
		else{
			m_10makeButton.SetEnable( true );
		}
	}
	
	public void MakeRune()
	{
		// While a quest is running, the inventory-space check is skipped; Make10Rune always
		// performs it.
		if( !QuestManager.Instance.IsStartQuest() ) {
			if( !UserInfo.Instance.invenData.IsEnableGainItem(0) ) {
				PopupInfo.Instance.SetTextIndex("NoInvenNum");
				return;
			}
		}
		
		// Amounts are not rechecked here; the method relies on Refresh having disabled the button
		// when materials are short.
		for( int i = 0; i < m_materialItem.Length; ++i ) {
			UserInfo.Instance.invenData.UseItem(m_materialItem[i]._itemIndex, m_materialItem[i]._itemNum);
		}

		LaboratoryPanel.Instance.m_gainEnhanceRunePanel.OpenPanel( 80.0f, 15.0f, 5.0f, 5.0f );
		
		Refresh();
	}
	
	public void Make10Rune()
	{
		if( !UserInfo.Instance.invenData.IsEnableGainItem(0) ) {
			PopupInfo.Instance.SetTextIndex("NoInvenNum");
			return;
		}
		
		SoundManager.Instance.PlayActionSound( "LevelUp" );
		
		for( int i = 0; i < m_materialItem.Length; ++i ) {
			UserInfo.Instance.invenData.UseItem(m_materialItem[i]._itemIndex, m_materialItem[i]._itemNum * 10);
		}
		
		LaboratoryPanel.Instance.m_gain10EnhanceRunePanel.OpenPanel( 80.0f, 15.0f, 5.0f, 5.0f );

		Refresh();
	}
}
