/*
 * Scene singleton of the unit tool, holding every unit in m_unitList keyed by index name.
 * m_currUnitIndexName picks the one being edited; UTUnitInfo and UTGradeInfo show it through
 * ShowData and write edits back through SetData. Awake builds a pool of free unit indices, and
 * Start removes the indices of the units already loaded. SaveButton first pushes the UI into the
 * current unit, then rewrites the ROOT element of the unit XML from the whole list. Instance is
 * set in Awake, so other components can use UTScene.Instance only after that.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class UTScene : FFMonoBehaviour 
{
	private static UTScene instance;

	SortedDictionary<string, UnitScript> m_unitList = new SortedDictionary<string, UnitScript>();
	List<int> m_unitIndexPool = new List<int>();
	/// <summary>
	/// An empty string means no unit is selected, and GetCurrUnitData then returns null.
	/// </summary>
	string m_currUnitIndexName = string.Empty;

	public UTUnitInfo m_unitInfo;
	public UTGradeInfo m_skillInfo;

	/// <summary>
	/// Set by CopyButton and used up by the next AddData, which copies it into the new unit.
	/// </summary>
	public UnitScript m_copyData;
	
	public UTAddPanel m_addPanel;
	public UTLoadPanel m_loadPanel;

	public static UTScene Instance { get { return instance; } }

	#region 상속
	public override void Awake()
	{
		base.Awake();
		
		instance = this;

		ResourceManager.Instance.LoadAllPrefab();

		//인덱스풀 생성
		for(int i=1; i<5000; ++i)
		{
			// The pool holds 1 to 4999 in ascending order, so GenerateUnitIndex always hands out
			// the lowest free index.
			m_unitIndexPool.Add(i);
		}
	}

	void Start()
	{
		//유닛정보 불러오기
		SortedDictionary<string, UnitScript>.Enumerator iter = ScriptManager.Instance.GetUnitScriptListByUnitIndexName().GetEnumerator();
		while(iter.MoveNext())
		{
			UnitScript unitScript = iter.Current.Value;
			UnitScript copyData = new UnitScript();

			// The entry stored is the same UnitScript object that ScriptManager returned, so edits
			// made in the tool change that object.
			copyData = unitScript;
			m_unitList.Add(copyData._unitIndexName, copyData);

			// Indices already used by loaded units leave the pool, so they are not handed out
			// again.
			m_unitIndexPool.Remove(copyData._unitIndex);
		}
	}
	#endregion

	#region 버튼
	void LoadButton()
	{
		if(m_unitList.Count == 0)
		{
			return;
		}

		// The selection and both info panels are cleared before the load panel opens.
		m_currUnitIndexName = string.Empty;
		m_unitInfo.Reset();
		m_skillInfo.Reset();
		m_loadPanel.OpenPanel();
	}

	public void SaveButton()
	{
		//데이터를 먼저 한번 저장한 후에
		UnitScript currData = instance.GetCurrUnitData();
		if(currData != null)
		{
			m_unitInfo.SetData(ref currData);
			m_skillInfo.SetData(ref currData);
		}

		//파일에 저장
		TextAsset textAsset = Resources.Load("GameData/UnitScriptList") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(textAsset.text);

		XmlNode root = doc.SelectSingleNode("ROOT");
		root.RemoveAll();

		SortedDictionary<string, UnitScript>.Enumerator iter = m_unitList.GetEnumerator();
		while(iter.MoveNext())
		{
			UnitScript unitScript = iter.Current.Value;

			//유닛부 정보
			XmlElement element = doc.CreateElement("UnitScript");
			element.SetAttribute("Index", string.Format("{0}", unitScript._unitIndex));
			element.SetAttribute("IndexName", string.Format("{0}", unitScript._unitIndexName));
			element.SetAttribute("StartGrade", string.Format("{0}", unitScript._startGrade));
			element.SetAttribute("MaxGrade", string.Format("{0}", unitScript._maxGrade));
			element.SetAttribute("PotentialGrade", string.Format("{0}", unitScript._potentialGrade));
			// Values are written with string.Format, so enums are stored as their names and bools
			// as True or False.
			element.SetAttribute("Type", string.Format("{0}", unitScript._unitType));


			//디테일 정보
			SaveDetailInfo(ref doc, ref element, unitScript);

			//등급부 스킬정보
			SaveGradeInfo(ref doc, ref element, unitScript);
		
			root.AppendChild(element);
		}

		doc.Save(Application.dataPath + "/Resources/GameData/UnitScriptList.xml");
	}

	void SaveDetailInfo(ref XmlDocument doc, ref XmlElement parentElement, UnitScript data)
	{
		XmlElement detailElement = doc.CreateElement("DetailInfo");

		detailElement.SetAttribute("Combination", string.Format("{0}", data._combination));
		detailElement.SetAttribute("SoulStone", string.Format("{0}", data._soulStone));
		detailElement.SetAttribute("StartLevel", string.Format("{0}", data._startLevel));
		detailElement.SetAttribute("Left", string.Format("{0}", data._left));
		detailElement.SetAttribute("Right", string.Format("{0}", data._right));
		detailElement.SetAttribute("Gender", string.Format("{0}", data._gender));
		detailElement.SetAttribute("Category1", string.Format("{0}", data._category1));
		detailElement.SetAttribute("AIType", string.Format("{0}", data._aiType));

		detailElement.SetAttribute("Image1", string.Format("{0}", data._haveImage[0]));
		detailElement.SetAttribute("Image2", string.Format("{0}", data._haveImage[1]));
		detailElement.SetAttribute("Image3", string.Format("{0}", data._haveImage[2]));
		detailElement.SetAttribute("Image4", string.Format("{0}", data._haveImage[3]));
		detailElement.SetAttribute("Image5", string.Format("{0}", data._haveImage[4]));
		detailElement.SetAttribute("Image6", string.Format("{0}", data._haveImage[5]));

		parentElement.AppendChild(detailElement);
	}

	void SaveGradeInfo(ref XmlDocument doc, ref XmlElement parentElement, UnitScript data)
	{
		// Writes six elements, GradeData_1 to GradeData_6, from _gradeScript[0] to
		// _gradeScript[5].
		for(int i=0;i<6;++i)
		{
			XmlElement gradeElement = doc.CreateElement(string.Format("GradeData_{0}", i+1));

			gradeElement.SetAttribute("Enhance", data._gradeScript[i]._enhanceNum.ToString());
			gradeElement.SetAttribute("SkillSlot", data._gradeScript[i]._numSkillSlot.ToString());

			for(SkillSlotIndex index = SkillSlotIndex.Start; index < SkillSlotIndex.__End; ++index)
			{
				int skillIndex = data._gradeScript[i]._skillIndex[(int)index];
				
				if(skillIndex == 0)
				{
					// Empty slots (0) get no attribute. Each filled slot's attribute is named
					// after its SkillSlotIndex value.
					continue;
				}

				string slotIndex = string.Format("{0}", index);
				gradeElement.SetAttribute(slotIndex, string.Format("{0}", skillIndex));
			}
			
			parentElement.AppendChild(gradeElement);
		}		
	}
	#endregion
	#region 함수
	public void RemoveButton()
	{
		if(!m_unitList.ContainsKey(m_currUnitIndexName))
		{
			return;
		}

		m_unitList.Remove(m_currUnitIndexName);

		m_currUnitIndexName = string.Empty;
		m_unitInfo.Reset();
		m_skillInfo.Reset();
	}

	public void CopyButton()
	{
		UnitScript currData = GetCurrUnitData();
		if(currData == null)
		{
			return;
		}

		// Remembers the current unit; AddButton then opens the add panel, and AddData copies this
		// data into the new unit.
		m_copyData = currData;
		
		AddButton();
	}

	void AddButton()
	{
		m_currUnitIndexName = string.Empty;
		m_unitInfo.Reset();
		m_skillInfo.Reset();
		m_addPanel.OpenPanel();
	}

	public void SelectData(string unitIndexName)
	{
		if(!m_unitList.ContainsKey(unitIndexName)) 
		{
			return;
		}

		UnitScript unitScript = m_unitList[unitIndexName];

		m_currUnitIndexName = unitScript._unitIndexName;
		m_unitInfo.ShowData(ref unitScript);
		m_skillInfo.ShowData(ref unitScript);
	}

	public void AddData(int unitIndex, string unitIndexName)
	{
		// The new unit becomes the selection. It is reset, then filled from m_copyData if a copy
		// is pending, and then given its own index, index name and name. A copy therefore keeps
		// every field except these. Add throws if the index name already exists.
		m_currUnitIndexName = unitIndexName;

		UnitScript unitScript = new UnitScript();
		unitScript.Reset();

		if(m_copyData != null)
		{
			unitScript.CopyData(m_copyData);
			m_copyData = null;
		}

		unitScript._unitIndex		= unitIndex;
		unitScript._unitIndexName	= unitIndexName;
		unitScript._unitName		= ScriptManager.Instance.GetText(unitIndexName, false);
		if(unitScript._unitName == null)
		{
			// 텍스트가 아직 없으면 목록에 인덱스 이름으로 보인다.
			unitScript._unitName = unitIndexName;
		}

		m_unitList.Add(unitIndexName, unitScript);

		m_unitInfo.ShowData(ref unitScript);
		m_skillInfo.ShowData(ref unitScript);
	}

	public int GenerateUnitIndex()
	{
		// Takes the front of the ascending pool. An empty pool throws ArgumentOutOfRangeException.
		int unitIndex = m_unitIndexPool[0];
		m_unitIndexPool.RemoveAt(0);

		return unitIndex;
	}

	public UnitScript GetCurrUnitData()
	{
		if(!m_unitList.ContainsKey(m_currUnitIndexName)) 
		{
			return null;
		}

		return m_unitList[m_currUnitIndexName];
	}

	public UnitScript GetUnitData(string key)
	{
		if(!m_unitList.ContainsKey(key)) 
		{
			return null;
		}

		return m_unitList[key];
	}

	public SortedDictionary<string, UnitScript> GetUnitdataList()
	{
		return m_unitList;
	}
	#endregion
}
