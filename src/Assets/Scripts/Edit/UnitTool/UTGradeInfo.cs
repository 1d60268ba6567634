/*
 * Edits the per-grade data of the selected unit: enhance number, skill slot count and one skill
 * index per slot, for grades 1 to 6. Each skill button stores its skill index as text in its
 * GameObject name, with "0" meaning an empty slot. SetData parses those names into
 * _gradeScript[m_grade - 1], and ShowData writes them back out. Clicking a skill button remembers
 * that button and its explain label and opens the select panel, which then calls SelectSkill or
 * RemoveSkill to fill or clear the remembered slot.
 */
using UnityEngine;

public class UTGradeInfo : FFMonoBehaviour 
{
	public UIPopupList m_currGradeList;

	/// <summary>
	/// One-based grade shown in the UI. Every access uses _gradeScript[m_grade - 1], so it must
	/// stay in the range 1 to 6.
	/// </summary>
	private int m_grade;

	public UIPopupList m_enhanceList;
	public UIPopupList m_skillSlotList;

	/// <summary>
	/// Both arrays are indexed by (int)SkillSlotIndex, and the same index pairs a button with its
	/// explain label.
	/// </summary>
	public CustomButton[] m_skillButtonList = new CustomButton[15];
	public CustomLabel[] m_skillExplainList = new CustomLabel[15];

	public UTSkillSelectPanel m_selectPanel;

	private CustomButton m_clickButton;
	private CustomLabel m_explainLabel;

	#region 상속
	public void Start()
	{
		for(SkillSlotIndex index = SkillSlotIndex.Start; index < SkillSlotIndex.__End; ++index)
		{
			CustomButton button = m_skillButtonList[(int)index];
			UIEventListener listener = UIEventListener.Get(button.gameObject);

			listener.onClick += ClickSkillButton;

			// The name "0" marks the slot as empty until a skill is shown or selected.
			button.name = "0";
		}
	}

	void Update()
	{
		// PageUp and PageDown change the grade only while a unit is selected.
		UnitScript currData = UTScene.Instance.GetCurrUnitData();
		if(currData == null)
		{
			return;
		}

		//등급 변경
		if(Input.GetKeyDown(KeyCode.PageUp))
		{
			GradeUp();
		}
		else if(Input.GetKeyDown(KeyCode.PageDown))
		{
			GradeDown();
		}
	}
	#endregion

	#region 버튼
	/// <summary>
	/// The order matters. SetData runs while m_grade still holds the old grade, so the edits on
	/// screen go into that grade. Only then does m_grade switch and ShowData load the new grade.
	/// Swapping the steps would write the old screen into the new grade.
	/// </summary>
	public void ChangeGrade()
	{
		UnitScript currData = UTScene.Instance.GetCurrUnitData();
		if(currData == null)
		{
			return;
		}

		//기존 등급데이터를 저장하고
		SetData(ref currData);
		//등급을 변경해서
		m_grade = int.Parse(m_currGradeList.value);
		//저장해놓은 등급데이터를 불러옴
		ShowData(ref currData);
	}

	public void GradeUp()
	{
		UnitScript currData = UTScene.Instance.GetCurrUnitData();
		if(currData == null)
		{
			return;
		}

		// Wraps around, so grade 6 goes to 1. Only the popup value is set here; m_grade changes
		// only when ChangeGrade runs.
		int nextGrade = m_grade + 1;

		if(nextGrade > 6)
		{
			nextGrade = 1;
		}

		m_currGradeList.value = string.Format("{0}", nextGrade);
	}

	public void GradeDown()
	{
		UnitScript currData = UTScene.Instance.GetCurrUnitData();
		if(currData == null)
		{
			return;
		}

		// Wraps around, so grade 1 goes to 6.
		int nextGrade = m_grade - 1;

		if(nextGrade < 1)
		{
			nextGrade = 6;
		}

		m_currGradeList.value = string.Format("{0}", nextGrade);
	}

	/// <summary>
	/// Writes the values on screen into all six grades, then sets each grade's _enhanceNum to its
	/// own grade number (for example, grade 3 gets 3). Finally it restores the original grade and
	/// redraws it.
	/// </summary>
	public void AllGradeSameButton()
	{
		UnitScript currData = UTScene.Instance.GetCurrUnitData();
		if(currData == null)
		{
			return;
		}

		int originGrade = m_grade;

		m_grade = 1;
		SetData(ref currData);
		currData._gradeScript[m_grade - 1]._enhanceNum = 1;

		m_grade = 2;
		SetData(ref currData);
		currData._gradeScript[m_grade - 1]._enhanceNum = 2;

		m_grade = 3;
		SetData(ref currData);
		currData._gradeScript[m_grade - 1]._enhanceNum = 3;

		m_grade = 4;
		SetData(ref currData);
		currData._gradeScript[m_grade - 1]._enhanceNum = 4;

		m_grade = 5;
		SetData(ref currData);
		currData._gradeScript[m_grade - 1]._enhanceNum = 5;

		m_grade = 6;
		SetData(ref currData);
		currData._gradeScript[m_grade - 1]._enhanceNum = 6;


		m_grade = originGrade;
		ShowData(ref currData);
	}

	#endregion

	#region 함수
	/// <summary>
	/// int.Parse throws if a popup value or button name is not a number. A button named "0" stores
	/// 0, which means an empty slot.
	/// </summary>
	public void SetData(ref UnitScript currData)
	{
		currData._gradeScript[m_grade - 1]._enhanceNum = int.Parse(m_enhanceList.value);
		currData._gradeScript[m_grade - 1]._numSkillSlot = int.Parse(m_skillSlotList.value);

		for(SkillSlotIndex index = SkillSlotIndex.Start; index < SkillSlotIndex.__End; ++index)
		{
			currData._gradeScript[m_grade - 1]._skillIndex[(int)index] = int.Parse(m_skillButtonList[(int)index].name);
		}
	}

	public void ShowData(ref UnitScript data)
	{
		m_enhanceList.value = string.Format("{0}", data._gradeScript[m_grade - 1]._enhanceNum);
		m_skillSlotList.value = string.Format("{0}", data._gradeScript[m_grade - 1]._numSkillSlot);

		for(SkillSlotIndex index = SkillSlotIndex.Start; index < SkillSlotIndex.__End; ++index)
		{
			int skillIndex = data._gradeScript[m_grade - 1]._skillIndex[(int)index];

			// A skill index of 0 is an empty slot, so the UI is cleared without looking up any
			// skill.
			if(skillIndex == 0)
			{
				CustomButton nullButton = m_skillButtonList[(int)index];
				CustomLabel explainLabel = m_skillExplainList[(int)index];

				nullButton.m_text.SetText(string.Empty);
				nullButton.name = string.Format("0");
				explainLabel.SetText(string.Empty);
				continue;
			}

			SkillScript skillScript = ScriptManager.Instance.GetSkillScript(skillIndex);

			CustomButton	skillButton =	m_skillButtonList[(int)index];
			CustomLabel explainLable =	m_skillExplainList[(int)index];

			skillButton.m_text.SetTextArgument("{0}", skillScript._skillName);
			skillButton.name = string.Format("{0}", skillIndex);
			// The explanation shown is taken from the first entry of the skill's level data.
			explainLable.SetText(skillScript._skillLevelData[0]._explain);
		}
	}

	/// <summary>
	/// Returns the widgets to grade 1, with enhance and slot count set to "0" and every slot empty.
	/// </summary>
	public void Reset()
	{
		m_currGradeList.value = string.Format("1");
		m_grade = 1;
		m_enhanceList.value = string.Format("0");
		m_skillSlotList.value = string.Format("0");

		for(SkillSlotIndex index = SkillSlotIndex.Start; index < SkillSlotIndex.__End; ++index)
		{
			CustomButton button = m_skillButtonList[(int)index];
			CustomLabel explainLabel = m_skillExplainList[(int)index];

			button.m_text.SetText(string.Empty);
			button.name = string.Format("0");
			explainLabel.SetText(string.Empty);
		}
	}

	void ClickSkillButton(GameObject buttonObject)
	{
		UnitScript currData = UTScene.Instance.GetCurrUnitData();
		if(currData == null)
		{
			return;
		}

		m_clickButton = buttonObject.GetComponent<CustomButton>();
		// Array.IndexOf finds the clicked button's slot, which gives the explain label of the same
		// slot.
		m_explainLabel = m_skillExplainList[System.Array.IndexOf(m_skillButtonList, m_clickButton)];
		
		m_selectPanel.OpenPanel(currData);
	}

	/// <summary>
	/// Receives a skill index name from the select panel and stores the skill's numeric index in
	/// the remembered button's name. If the name is unknown, the remembered slot is left unchanged
	/// and stays pending.
	/// </summary>
	public void SelectSkill(string skillIndexName)
	{
		SkillScript skillScript = ScriptManager.Instance.GetSkillScriptBySkillIndexName(skillIndexName);

		if(skillScript == null)
		{
			return;
		}
	
		m_clickButton.m_text.SetTextArgument("{0}", skillScript._skillName);
		m_clickButton.name = string.Format("{0}", skillScript._skillIndex);
		m_explainLabel.SetText(skillScript._skillLevelData[0]._explain);

		m_clickButton = null;
		m_explainLabel = null;
	}

	public void RemoveSkill()
	{
		// Does nothing when no slot is waiting for a choice.
		if(m_clickButton == null)
		{
			return;
		}

		m_clickButton.m_text.SetText(string.Empty);
		m_clickButton.name = string.Format("0");
		m_explainLabel.SetText(string.Empty);

		m_clickButton = null;
		m_explainLabel = null;
	}
	#endregion
}
