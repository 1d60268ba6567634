/*
 * Picks a skill for the slot that UTGradeInfo has marked. Awake builds one button per skill,
 * sorted by skill name and named with the skill index name. OpenPanel derives the starting type
 * filter from the unit's type. Clicking a button passes its index name to SelectSkill on the
 * scene's m_skillInfo, and Remove clears the marked slot instead; both then close the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTSkillSelectPanel : GuiPanel 
{
	private UnitScript m_unitScript;
	private SkillType m_skillType;

	/// <summary>
	/// Keyed by skill name. When names repeat, the first skill is kept and the others are logged
	/// and get no button.
	/// </summary>
	public SortedDictionary<string, SkillScript> m_skillList = new SortedDictionary<string, SkillScript>();

	public UIGrid m_buttolList;
	public UIPopupList m_skillTypeList;

	#region 상속
	public override void Awake()
	{
		base.Awake();

		for(SkillType index = SkillType.None; index < SkillType.__End; ++index)
		{
			m_skillTypeList.items.Add(string.Format("{0}", index));
		}

		Dictionary<int, SkillScript>.Enumerator skill = ScriptManager.Instance.GetSkillScriptList().GetEnumerator();
		while(skill.MoveNext())
		{
			SkillScript unitScript = skill.Current.Value;

			if(m_skillList.ContainsKey(unitScript._skillName))
			{
				Debug.Log(string.Format("Skill Duplicate!! Name={0}", unitScript._skillName));
				continue;
			}

			m_skillList.Add(unitScript._skillName, unitScript);
		}

		SortedDictionary<string, SkillScript>.Enumerator iter = m_skillList.GetEnumerator();
		while(iter.MoveNext())
		{
			SkillScript skillScript = iter.Current.Value;

			GameObject buttonObject = ResourceManager.Instance.ClonePrefab("CustomButton");
			buttonObject.name = skillScript._skillIndexName;

			CustomButton button = buttonObject.GetComponent<CustomButton>();
			button.m_text.SetText(skillScript._skillName);

			Util.AddGridChild(buttonObject, m_buttolList);

			UIEventListener listener = UIEventListener.Get(buttonObject);
			listener.onClick += UnitLoadButtonClick;
		}
	}
	#endregion

	#region 버튼
	public void OpenPanel(UnitScript unitScript)
	{
		ShowPanel();

		m_unitScript = unitScript;

		// The first filter comes from the unit's type, so the list opens already narrowed for that
		// unit.
		m_skillType = Util.ChangeFromUnitTypeToSkillType(m_unitScript._unitType);
		m_skillTypeList.value = m_skillType.ToString();
		
		ChangeType();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	void UnitLoadButtonClick(GameObject clickObject)
	{
		UTScene.Instance.m_skillInfo.SelectSkill(clickObject.name);
		ClosePanel();
	}

	public void ChangeType()
	{
		// Parsed from the popup, so changing the popup by hand overrides the type set by
		// OpenPanel.
		m_skillType = (SkillType)System.Enum.Parse(typeof(SkillType), m_skillTypeList.value);

		//전체 보여주기
		for(int i = 0; i < m_buttolList.transform.childCount; i++)
		{
			m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
		}

		//필요 없는것만 걸러냄
		if(m_skillType != SkillType.None)
		{
			for(int i = 0; i < m_buttolList.transform.childCount; i++)
			{
				GameObject button = m_buttolList.transform.GetChild(i).gameObject;
				CustomButton skillButton = button.GetComponent<CustomButton>();

				//필수스킬은 모두 표시
				if(m_skillList[skillButton.GetText()]._skillType == SkillType.EssentialSkill)
				{
					continue;
				}

				if(m_skillList[skillButton.GetText()]._skillType == m_skillType)
				{
					continue;
				}

				if((m_unitScript._category1 == UnitCategory1.GiganticMonster || m_unitScript._category1 == UnitCategory1.MasuMonster) && m_skillList[skillButton.GetText()]._skillType == SkillType.MonsterSkill)
				{
					continue;
				}

				button.SetActive(false);
			}
		}
	
		m_buttolList.repositionNow = true;
	}

	void Remove()
	{
		UTScene.Instance.m_skillInfo.RemoveSkill();

		ClosePanel();
	}

	void Exit()
	{
		ClosePanel();
	}
	#endregion
}
