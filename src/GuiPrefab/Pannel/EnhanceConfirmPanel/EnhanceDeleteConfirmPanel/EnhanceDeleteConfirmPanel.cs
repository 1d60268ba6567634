/*
 * Confirms removal of the rune in one equipment slot of the unit chosen in EnhancePanel. OpenPanel
 * stores the slot index and offers the cancel-potion toggle only when the player holds at least
 * one EnhanceCancelPotion and the slot's rune grade is Highest. Otherwise it shows the potion icon
 * as lacking and hides the toggle. OKButton forwards the slot and a potion flag to
 * EnhancePanel.EnhanceDeleteConfirmOK and closes, and ClosePanel sets the index to -1.
 */
using UnityEngine;

public class EnhanceDeleteConfirmPanel : GuiPanel {
	public ItemIcon m_itemIcon;
	public UIToggle m_useCancelPotionToggle;
	public CustomLabel m_usePotionLabel;
	public CustomLabel m_usePotionConfirmLabel;
	public CustomLabel m_explain1Label;
	public CustomLabel m_explain2Label;

	int m_arrayIndex;

	public void OpenPanel(int arrayIndex)
	{
		ShowPanel();

		m_arrayIndex = arrayIndex;

		// Reset on every open so a choice from an earlier removal does not carry over.
		m_useCancelPotionToggle.value = false;

		int posionIndex = Util.ChangeFromItemNameToItemIndex("EnhanceCancelPotion");

		EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(EnhancePanel.Instance.m_enhanceUnitIndex);

		// Either condition failing hides the potion option: no potion held, or a rune below
		// Highest grade.
		if (!UserInfo.Instance.invenData.IsHaveItem(Util.ChangeFromItemNameToItemIndex("EnhanceCancelPotion"),1) || equipData._equipData[m_arrayIndex]._itemGrade != ItemGrade.Highest)
		{
			// Count 0 with LackAsset marks the potion as unavailable in this case.
			m_itemIcon.SetIcon(posionIndex, 0, null);
			m_itemIcon.LackAsset(true);
			m_useCancelPotionToggle.gameObject.SetActive(false);
			m_usePotionLabel.SetActive(false);

			m_explain1Label.SetActive(true);
			m_explain2Label.SetActive(false);
		}
		else
		{
			
			m_itemIcon.SetIcon(posionIndex, UserInfo.Instance.invenData.GetNumItem(posionIndex), null);
			m_itemIcon.LackAsset(false);
			m_useCancelPotionToggle.gameObject.SetActive(true);
			m_usePotionLabel.SetActive(true);

			m_explain1Label.SetActive(false);
			m_explain2Label.SetActive(true);
		}
		// Hidden on open; ClickToggle shows it only while the toggle is on.
		m_usePotionConfirmLabel.SetActive(false);
	}

	public void ClickToggle()
	{
		if (m_useCancelPotionToggle.value)
		{
			m_usePotionConfirmLabel.SetActive(true);
		}
		else
		{
			m_usePotionConfirmLabel.SetActive(false);
		}
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		// -1 marks that no slot is selected after closing.
		m_arrayIndex = -1;
	}

	public void OKButton()
	{
        

    
        EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(EnhancePanel.Instance.m_enhanceUnitIndex);
        // The grade is read again here. For Highest the player's toggle decides; any other grade
        // passes true, which makes EnhanceDeleteConfirmOK return the rune to storage without
        // spending a potion, since it consumes one only for Highest.
        if (equipData._equipData[m_arrayIndex]._itemGrade == ItemGrade.Highest)
        {
            EnhancePanel.Instance.EnhanceDeleteConfirmOK(m_arrayIndex, m_useCancelPotionToggle.value);
        }
        else {
              EnhancePanel.Instance.EnhanceDeleteConfirmOK(m_arrayIndex,true);
        }

		ClosePanel();
	}

	public void CancelButton()
	{
		ClosePanel();
	}
}
