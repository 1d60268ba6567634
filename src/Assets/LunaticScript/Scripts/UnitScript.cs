/*
 * Loads unit definitions from an XML resource and indexes them by unit index, by index name and by
 * category. LoadXmlData resets a new UnitScript and reads the unit element's attributes. It then
 * reads a DetailInfo child for descriptive fields and GradeData_N children for per-grade data, and
 * finally looks up the display name. Grades are 1-based in the data and in calls, and map to the
 * six-element _gradeScript array as grade-1.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitScript
{
	public int _unitIndex;
	public string _unitIndexName;
	public string _unitName;
	public bool _combination;
	public bool _soulStone;
	public int _startGrade;
	public int _maxGrade;
	public int _potentialGrade;
	public UnitType _unitType;
	public int _startLevel;
	public UnitWeapon _left;
	public UnitWeapon _right;
	public Gender _gender;
	public UnitCategory1 _category1;
	public AiType _aiType;
	/// <summary>
	/// Reset marks only the first image as present; the Image1 to Image6 attributes overwrite the
	/// entries.
	/// </summary>
	public bool[] _haveImage = new bool[6];
	/// <summary>
	/// Six grade slots; grade g is stored at index g-1.
	/// </summary>
	public UnitGradeScript[] _gradeScript = new UnitGradeScript[6];
	
	public void Reset()
	{
		_unitIndex = 0;
		_unitIndexName = string.Empty;
		_unitName = string.Empty;
		_combination = false;
		_soulStone = false;
		// Defaults used when the StartGrade, MaxGrade and PotentialGrade attributes are absent.
		_startGrade = 1;
		_maxGrade = 4;
		_potentialGrade = 4;
		_unitType = UnitType.None;
		_startLevel = 1;
		_left = UnitWeapon.None;
		_right = UnitWeapon.None;
		_gender = Gender.None;
		_category1 = UnitCategory1.None;
		_aiType = AiType.None;
		for (int i = 0; i < _haveImage.Length; i++)
		{
			if (i == 0)
			{
				_haveImage[i] = true;
			}
			else
			{
				_haveImage[i] = false;
			}
		}
		for (int i = 0; i < _gradeScript.Length; i++)
		{
			UnitGradeScript gradeScript = new UnitGradeScript();
			gradeScript.Reset();
			_gradeScript[i] = gradeScript;
		}
	}

	/// <summary>
	/// For non-enemy units, any slot after LeaderSkill returns 0 whatever the data holds. A grade
	/// outside 1 to 6 throws IndexOutOfRangeException. The enum value of index is the array
	/// position read.
	/// </summary>
	public int GetSkillIndex(SkillSlotIndex index, int grade, bool enemy)
	{
		if (!enemy && index > SkillSlotIndex.LeaderSkill)
		{
			return 0;
		}
		
		UnitGradeScript script = _gradeScript[grade-1];
		if (script == null)
		{
			return 0;
		}
		
		return script._skillIndex[(int)index];
	}

	/// <summary>
	/// Returns the grade's own array, not a copy, so writes by the caller change the loaded data.
	/// </summary>
	public int[] GetSkillIndexList(int grade)
	{
		UnitGradeScript script = _gradeScript[grade-1];
		if (script == null)
		{
			return null;
		}
		return script._skillIndex;
	}

	/// <summary>
	/// Copies into the existing grade objects through UnitGradeScript.CopyData, so this object's
	/// _gradeScript must already be filled, as Reset does.
	/// </summary>
	public void CopyData(UnitScript data)
	{
		_unitIndex = data._unitIndex;
		_unitIndexName = data._unitIndexName;
		_unitName = data._unitName;
		_combination = data._combination;
		_soulStone = data._soulStone;
		_startGrade = data._startGrade;
		_maxGrade = data._maxGrade;
		_potentialGrade = data._potentialGrade;
		_unitType = data._unitType;
		_startLevel = data._startLevel;
		_left = data._left;
		_right = data._right;
		_gender = data._gender;
		_category1 = data._category1;
		_aiType = data._aiType;
		
		for (int i = 0; i < _haveImage.Length; i++)
		{
			_haveImage[i] = data._haveImage[i];
		}
		for (int i = 0; i < _gradeScript.Length; i++)
		{
			_gradeScript[i].CopyData(data._gradeScript[i]);
		}
	}

	/// <summary>
	/// Dictionary.Add and SortedDictionary.Add throw ArgumentException on a repeated unit index or
	/// index name. Category lists are created the first time a category appears.
	/// </summary>
	public static void LoadUnitScript(string fileName, Dictionary<int, UnitScript> list, 
	                                  SortedDictionary<string, UnitScript> listByIndexName,
	                                  Dictionary<UnitCategory1, List<UnitScript>> listByCategory)
	{
		TextAsset xmlScript = Resources.Load(fileName) as TextAsset;
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(xmlScript.text);
		
		System.Xml.XmlNode root = doc.SelectSingleNode("ROOT");
		for  (int i = 0; i < root.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode node = root.ChildNodes[i];
			
			UnitScript script = LoadXmlData(node);
			list.Add(script._unitIndex, script);
			listByIndexName.Add(script._unitIndexName, script);

			if (!listByCategory.ContainsKey(script._category1))
			{
				List<UnitScript> tempList = new List<UnitScript>();
				listByCategory.Add(script._category1, tempList);
			}
			listByCategory[script._category1].Add(script);
		}
	}

	static UnitScript LoadXmlData(System.Xml.XmlNode node)
	{
		UnitScript ret = new UnitScript();
		ret.Reset();
		
		
		for (int i = 0; i < node.Attributes.Count; i++)
		{
			System.Xml.XmlAttribute attr = node.Attributes[i];
			switch (attr.Name)
			{
			case "Index" :
				ret._unitIndex = int.Parse(attr.Value);
				break;
				
			case "IndexName" :
				ret._unitIndexName = attr.Value;
				break;
				
			case "StartGrade" :
				ret._startGrade = int.Parse(attr.Value);
				break;
				
			case "MaxGrade" :
				ret._maxGrade = int.Parse(attr.Value);
				break;
				
			case "PotentialGrade" :
				ret._potentialGrade = int.Parse(attr.Value);
				break;
				
			case "Type" :
				ret._unitType = (UnitType)System.Enum.Parse(typeof(UnitType), attr.Value);
				break;

			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
				break;
			}
		}
		
		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];
			if (childNode.Name == "DetailInfo")
			{
				LoadDetailData(childNode, ref ret);
				continue;
			}
			
			// IndexOf finds the prefix anywhere in the name, and only the one character after its
			// 10 letters is parsed. Example: "GradeData_3" gives grade 3. A missing or non-digit
			// character throws.
			int findIndex = childNode.Name.IndexOf("GradeData_");
			if (findIndex != -1)
			{
				int grade = int.Parse(childNode.Name.Substring(findIndex+10,1));
				LoadGradeData(childNode, ref ret, grade);
				continue;
			}
			
			Debug.Log(string.Format("Invalid NodeName={0}", childNode.Name));
		}		
		
		// The name lookup runs last because its key comes from the IndexName attribute.
		ret._unitName = ScriptManager.Instance.GetText(ret._unitIndexName, false);
		return ret;
	}
	
	public static void LoadDetailData(System.Xml.XmlNode node, ref UnitScript data)
	{
		for (int i = 0; i < node.Attributes.Count; i++)
		{
			System.Xml.XmlAttribute attr = node.Attributes[i];
			switch (attr.Name)
			{
			case "Combination" :
				data._combination = bool.Parse(attr.Value);
				break;

			case "SoulStone" :
				data._soulStone = bool.Parse(attr.Value);
				break;

			case "StartLevel" :
				data._startLevel = int.Parse(attr.Value);
				break;

			case "Left" :
				data._left = (UnitWeapon)System.Enum.Parse(typeof(UnitWeapon), attr.Value);
				break;
				
			case "Right" :
				data._right = (UnitWeapon)System.Enum.Parse(typeof(UnitWeapon), attr.Value);
				break;

			case "Gender" :
				data._gender = (Gender)System.Enum.Parse(typeof(Gender), attr.Value);
				break;

			case "Category1" :
				data._category1 = (UnitCategory1)System.Enum.Parse(typeof(UnitCategory1), attr.Value);
				break;

			case "AIType" :
				data._aiType = (AiType)System.Enum.Parse(typeof(AiType), attr.Value);
				break;

			case "Image1":
				data._haveImage[0] = bool.Parse(attr.Value);
				break;
				
			case "Image2":
				data._haveImage[1] = bool.Parse(attr.Value);
				break;
				
			case "Image3":
				data._haveImage[2] = bool.Parse(attr.Value);
				break;
				
			case "Image4":
				data._haveImage[3] = bool.Parse(attr.Value);
				break;
				
			case "Image5":
				data._haveImage[4] = bool.Parse(attr.Value);
				break;
				
			case "Image6":
				data._haveImage[5] = bool.Parse(attr.Value);
				break;
				
			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
				break;
			}
		}
	}
	
	/// <summary>
	/// Enhance and SkillSlot set the grade's counters. Any other attribute name must be a
	/// SkillSlotIndex name, and its enum value is the _skillIndex position written. An unknown name
	/// makes Enum.Parse throw instead of being logged, as other parsers here do.
	/// </summary>
	public static void LoadGradeData(System.Xml.XmlNode node, ref UnitScript data, int grade)
	{
		for (int i = 0; i < node.Attributes.Count; i++)
		{
			System.Xml.XmlAttribute attr = node.Attributes[i];
			switch (attr.Name)
			{
			case "Enhance" :
				data._gradeScript[grade-1]._enhanceNum = int.Parse(attr.Value);
				break;
				
			case "SkillSlot" :
				data._gradeScript[grade-1]._numSkillSlot = int.Parse(attr.Value);
				break;
				
			default:
				SkillSlotIndex index = (SkillSlotIndex)System.Enum.Parse(typeof(SkillSlotIndex), attr.Name);
				data._gradeScript[grade-1]._skillIndex[(int)index] = int.Parse(attr.Value);
				break;
			}
		}
	}
}
