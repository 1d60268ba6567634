/*
 * One row in a skill-learn list: SetInfo stores the unit, skill and slot, and SkillLearn opens the
 * confirm panel with a delegate that passes the learned skill to SkillPanel.
 */
using UnityEngine;

public class SkillLearnList : MonoBehaviour
{
	int m_unitIndex;
	int m_num;
	SkillScript m_skillScript;
	SkillSlotIndex m_slotIndex;

	public CustomLabel m_skillNameLabel;
	public CustomLabel m_numLabel;
	public UISprite m_alreadyLearnSprite;
	public UISprite m_titleBarSprite;

	DelegateSkillLearn m_skillLearn;

	public void SetInfo( int unitIndex, SkillScript skillScript, SkillSlotIndex slotIndex, int num )
	{
		m_unitIndex = unitIndex;
		m_skillScript = skillScript;
		m_slotIndex = slotIndex;
		m_num = num;
		m_alreadyLearnSprite.gameObject.SetActive( false );	// the prefab's mark starts hidden

		Refresh();

		// SetInfo has to run before SkillLearn, which hands this delegate to the confirm panel.
		m_skillLearn = new DelegateSkillLearn( SkillLearnComplete );
	}

	public void Refresh()
	{
		m_skillNameLabel.SetText( m_skillScript._skillName );
		m_numLabel.SetTextScriptArgument( m_num );
		// Passive skills get a blue title bar tint (0.3, 0.7, 0.9).
		if( m_skillScript._passiveSkill )
		{
			m_titleBarSprite.color = new Color( 0.3f, 0.7f, 0.9f );
		}
	}

	void SkillLearn()
	{
		TownScene.Instance.m_learnSkillConfirmPanel.OpenPanel( m_skillLearn, m_unitIndex, m_skillScript._skillIndex, m_slotIndex );
	}

	void SkillLearnComplete( SkillSaveData saveData )
	{
		SkillPanel.Instance.SkillLearnComplete( saveData );
	}

	public void AlreadyLearnSkill()
	{
		m_alreadyLearnSprite.gameObject.SetActive( true );
	}
}
