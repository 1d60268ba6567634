/*
 * Fills label rows with an enhance rune's main and support stats. Each non-null status entry shows
 * its name, level and a value from Util.CalcEnhanceValue for the rune's grade, with a percent
 * suffix for every status except physical and magical defence, which show without a suffix. Null
 * entries hide their label, and the grid is laid out again at the end.
 */
using UnityEngine;

public class EnhanceRuneStatusGrid : MonoBehaviour {
	public UIGrid m_enhanceDetailGrid;
	public CustomLabel[] m_enhanceDetailMainLabel = new CustomLabel[5];
	public CustomLabel[] m_enhanceDetailSupportLabel = new CustomLabel[5];

	public void SetEnhanceStatus(EnhanceRuneSaveData saveData)
	{
		// Status i writes label i, so each status array must be no longer than its label array.
		for(int i = 0; i < saveData._mainStatus.Length; i++)
		{
			if(saveData._mainStatus[i] == null)
			{
				m_enhanceDetailMainLabel[i].SetActive(false);
			}
			else
			{
				m_enhanceDetailMainLabel[i].SetActive(true);
				
				float mainValue = Util.CalcEnhanceValue(saveData._itemGrade, saveData._mainStatus[i]._status, saveData._mainStatus[i]._level);
				int level = saveData._mainStatus[i]._level;
				
				// The two defence statuses get an empty suffix; every other status is shown with
				// "%".
				switch(saveData._mainStatus[i]._status)
				{
				case EnhanceStatusIndex.PhysicalDefence:
				case EnhanceStatusIndex.MagicalDefence:
					m_enhanceDetailMainLabel[i].SetTextScriptArgument(Util.StatusIndexToString( saveData._mainStatus[i]._status ), level, mainValue, string.Empty);
					break;
					default:
						m_enhanceDetailMainLabel[i].SetTextScriptArgument(Util.StatusIndexToString( saveData._mainStatus[i]._status ), level, mainValue, "%");
					break;
				}
			}
		}
		
		// Same rule as the main statuses, applied to the support labels.
		for(int i = 0; i < saveData._supportStatus.Length; i++)
		{
			if(saveData._supportStatus[i] == null)
			{
				m_enhanceDetailSupportLabel[i].SetActive(false);
			}
			else
			{
				m_enhanceDetailSupportLabel[i].SetActive(true);
				
				float mainValue = Util.CalcEnhanceValue(saveData._itemGrade, saveData._supportStatus[i]._status, saveData._supportStatus[i]._level);
				
				switch(saveData._supportStatus[i]._status)
				{
				case EnhanceStatusIndex.PhysicalDefence:
				case EnhanceStatusIndex.MagicalDefence:
					m_enhanceDetailSupportLabel[i].SetTextScriptArgument(Util.StatusIndexToString( saveData._supportStatus[i]._status ), saveData._supportStatus[i]._level, mainValue, string.Empty);
					break;
					default:
						m_enhanceDetailSupportLabel[i].SetTextScriptArgument(Util.StatusIndexToString( saveData._supportStatus[i]._status ), saveData._supportStatus[i]._level, mainValue, "%");
					break;
				}
			}
		}
		
		// Lays the grid out immediately after labels have been shown or hidden.
		m_enhanceDetailGrid.Reposition();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
