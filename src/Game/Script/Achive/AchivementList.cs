/*
 * One row in the achievement list. It stores the click callback, achievement index and satisfied
 * flag, shows the localized name and a complete mark when satisfied, and passes itself to the
 * callback when clicked so the panel can show its details.
 */
using UnityEngine;

public class AchivementList : MonoBehaviour {
	
	private DelegateClickAchivementList m_clickList;

	/// <summary>
	/// Read by the panel on click to decide whether the reward button is enabled.
	/// </summary>
	public bool m_satisfy;
	public AchiveIndex m_achiveIndex;
	
	public SelectCustomButton m_selectButton;
	public CustomLabel m_achivementNameLabel;
	public UISprite m_completeSprite;

	public void SetAchivement(DelegateClickAchivementList clickQuestList,AchiveIndex achiveIndex,bool satisfy){
		m_clickList = clickQuestList;
		m_achiveIndex = achiveIndex;
		name = achiveIndex.ToString ();	// the list's entry is found by its achievement
		m_satisfy = satisfy;
		m_completeSprite.gameObject.SetActive (satisfy);
		AchiveScript script = ScriptManager.Instance.GetAchiveScript (achiveIndex);
		m_achivementNameLabel.SetText (ScriptManager.Instance.GetText (script._achiveIndex.ToString (), false));
	}

	public void QuestListClick(){
		m_clickList (this);
	}
	public void ShowSelect(bool select){
		m_selectButton.ShowSelect (select);
	}

	/// <summary>
	/// Write-only; enables or disables the row's select button.
	/// </summary>
	public bool buttonEnable{
		set{
			m_selectButton.SetEnable(value);
		}
	}
}
