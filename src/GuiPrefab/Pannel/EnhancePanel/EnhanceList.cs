/*
 * One row of EnhancePanel's slot list. SetInfo stores the slot index and shows either an empty
 * slot with the equip button or the equipped rune's icon and stats with the remove button. The two
 * button handlers open the equip panel or the delete confirmation for that slot.
 */
using UnityEngine;

public class EnhanceList : MonoBehaviour {
	int m_arrayIndex;

	public EnhanceRuneIcon m_currIcon;
	public EnhanceRuneStatusGrid m_statusInfo;

	public CustomButton m_removeButton;
	public CustomButton m_equipButton;

	public void SetInfo(int arrayIndex, EnhanceRuneSaveData runeSaveData)
	{
		m_arrayIndex = arrayIndex;

		// Null save data means the slot is empty, so only the equip action is offered.
		if(runeSaveData == null)
		{
			m_removeButton.SetActive(false);
			m_equipButton.SetActive(true);

			m_currIcon.Reset();
			m_statusInfo.SetActive(false);
		}
		else
		{
			m_removeButton.SetActive(true);
			m_equipButton.SetActive(false);

			m_currIcon.SetIcon(runeSaveData, null);
			m_statusInfo.SetActive(true);
			m_statusInfo.SetEnhanceStatus(runeSaveData);
		}
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	void EnhanceEquip()
	{
		EnhancePanel.Instance.m_equipPanel.OpenPanel(m_arrayIndex);
	}

	void EnhanceRemove()
	{
		EnhancePanel.Instance.m_deleteConfirmPanel.OpenPanel(m_arrayIndex);
	}
}
