/*
 * Edits the unit-level fields of the selected unit. Start fills each popup with enum names,
 * ShowData writes a UnitScript into the widgets, and SetData parses the widgets back with
 * int.Parse and Enum.Parse. Every popup value must therefore be a number or an enum name, or
 * SetData throws. Reset puts fixed defaults into the widgets, and SaveData writes the widgets into
 * the current unit when one is selected.
 */
using UnityEngine;

public class UTUnitInfo : FFMonoBehaviour 
{
	public UISprite m_unitIconSprite; 
	public CustomLabel m_unitIndexLabel;
	public CustomLabel m_unitIndexNameLabel;
	public CustomLabel m_unitNameLabel;

	public UIPopupList m_startGradeList;
	public UIPopupList m_maxGradeList;
	public UIPopupList m_potentialGradeList;

	public UIToggle m_enableCombinationToggle;
	public UIToggle m_soulStoneToggle;

	public UIPopupList m_unitTypeList;
	public UIPopupList m_levelList;
	public UIPopupList m_leftWeaponList;
	public UIPopupList m_rightWeaponList;
	public UIPopupList m_genderList;

	public UIPopupList m_category1List;
	public UIPopupList m_aiTypeList;

	/// <summary>
	/// Toggle i maps to _haveImage[i], which SaveDetailInfo writes as Image1 to Image6.
	/// </summary>
	public  UIToggle[] m_imageToggleList = new UIToggle[6];
	
	#region 상속
	void Start()
	{
		//Type
		m_unitTypeList.items.Clear();
		// The type list starts at Defender, so unlike the load panel's type list it has no None
		// entry.
		for(UnitType type = UnitType.Defender; type < UnitType.Count; ++type)
		{
			m_unitTypeList.items.Add(string.Format("{0}", type));
		}

		//weapon 아이템
		m_leftWeaponList.items.Clear();
		for(UnitWeapon weapon = UnitWeapon.None; weapon < UnitWeapon.__End; ++weapon)
		{
			m_leftWeaponList.items.Add(string.Format("{0}", weapon));
		}

		m_rightWeaponList.items.Clear();
		for(UnitWeapon weapon = UnitWeapon.None; weapon < UnitWeapon.__End; ++weapon)
		{
			m_rightWeaponList.items.Add(string.Format("{0}", weapon));
		}

		//성별
		m_genderList.items.Clear();
		for(Gender gender = Gender.None; gender < Gender.Count; ++gender)
		{
			m_genderList.items.Add(string.Format("{0}", gender));
		}

		//UnitInfo
		m_category1List.items.Clear();
		for(UnitCategory1 Category1 = UnitCategory1.None; Category1 < UnitCategory1.__End; ++Category1)
		{
			m_category1List.items.Add(string.Format("{0}", Category1));
		}

		m_aiTypeList.items.Clear();
		for(AiType aiType = AiType.None; aiType < AiType.__End; ++aiType)
		{
			m_aiTypeList.items.Add(string.Format("{0}", aiType));
		}
	}
	#endregion

	#region 함수
	public void SetData(ref UnitScript currData)
	{
		currData._combination		= m_enableCombinationToggle.value;
		currData._soulStone			= m_soulStoneToggle.value;
		// int.Parse throws FormatException if the popup value is not a number.
		currData._startGrade		= int.Parse(m_startGradeList.value);
		currData._maxGrade			= int.Parse(m_maxGradeList.value);
		currData._potentialGrade	= int.Parse(m_potentialGradeList.value);
		currData._unitType			= (UnitType)System.Enum.Parse(typeof(UnitType), m_unitTypeList.value);
		currData._startLevel		= int.Parse(m_levelList.value);
		currData._left				= (UnitWeapon)System.Enum.Parse(typeof(UnitWeapon), m_leftWeaponList.value);
		currData._right				= (UnitWeapon)System.Enum.Parse(typeof(UnitWeapon), m_rightWeaponList.value);
		currData._gender			= (Gender)System.Enum.Parse(typeof(Gender), m_genderList.value);
		currData._category1			= (UnitCategory1)System.Enum.Parse(typeof(UnitCategory1), m_category1List.value);
		currData._aiType			= (AiType)System.Enum.Parse(typeof(AiType), m_aiTypeList.value);
	
		// Loops over the toggle count, so _haveImage needs at least as many entries as there are
		// toggles.
		for(int i=0;i<m_imageToggleList.Length;++i)
		{
			currData._haveImage[i] = m_imageToggleList[i].value;
		}
	}

	public void ShowData(ref UnitScript data)
	{
		// The icon sprite is looked up by the unit's index name with "_1" appended.
		m_unitIconSprite.spriteName = string.Format("{0}_1", data._unitIndexName);
		m_unitIndexLabel.SetTextArgument("유닛인덱스 : {0}", data._unitIndex);
		m_unitIndexNameLabel.SetTextArgument("유닛인덱스네임 : {0}", data._unitIndexName);
		m_unitNameLabel.SetTextArgument("유닛네임 : {0}", data._unitName);

		m_enableCombinationToggle.value = data._combination;
		m_soulStoneToggle.value			= data._soulStone;
		m_startGradeList.value			= string.Format("{0}", data._startGrade);
		m_maxGradeList.value			= string.Format("{0}", data._maxGrade);
		m_potentialGradeList.value		= string.Format("{0}", data._potentialGrade);
		m_unitTypeList.value			= string.Format("{0}", data._unitType);
		m_levelList.value				= data._startLevel.ToString();
		m_leftWeaponList.value			= string.Format("{0}", data._left);
		m_rightWeaponList.value			= string.Format("{0}", data._right);
		m_genderList.value				= string.Format("{0}", data._gender);
		m_category1List.value			= string.Format("{0}", data._category1);
		m_aiTypeList.value				= string.Format("{0}", data._aiType);
	
		for(int i=0;i<m_imageToggleList.Length;++i)
		{
			m_imageToggleList[i].value	= data._haveImage[i];
		}
	}

	public void Reset()
	{
		// Only the label prefixes remain, with no value after them.
		m_unitIndexLabel.SetTextArgument("유닛인덱스 :");
		m_unitIndexNameLabel.SetTextArgument("유닛인덱스네임 :");
		m_unitNameLabel.SetTextArgument("유닛네임 :");

		m_startGradeList.value = "1";
		m_maxGradeList.value = "1";
		m_potentialGradeList.value = "1";
		m_enableCombinationToggle.value = false;
		m_unitTypeList.value = "None";
		m_levelList.value = "1";
		m_leftWeaponList.value = "None";
		m_rightWeaponList.value = "None";
		m_genderList.value = "None";
		m_category1List.value = "None";
		m_aiTypeList.value = "None";
		for(int i=0;i<m_imageToggleList.Length;++i)
		{
			m_imageToggleList[i].value	= false;
		}
	}

	public void SaveData()
	{
		// Does nothing when no unit is selected.
		UnitScript currData = UTScene.Instance.GetCurrUnitData();
		if(currData == null)
		{
			return;
		}

		SetData(ref currData);
	}

	#endregion
}
