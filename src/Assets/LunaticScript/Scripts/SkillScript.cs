using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class SkillScript
{
	public int _skillIndex;
	public string _skillIndexName;
	public string _skillName;
	public SkillType _skillType;
	public SkillActionType _skillActionType;
	public TargetType _skillTargetType;
	public bool _passiveSkill;
	public bool _enableLearn;
	public bool _noDuplicate;
	public bool _noRegist;
	public bool _noPurification;
	public SkillLevelData[] _skillLevelData;		// 레벨별 정보 (Length = 최대 레벨)

	public static void LoadSkillScript(string fileName, ref Dictionary<int, SkillScript> list, ref SortedDictionary<string, SkillScript> listByIndexName)
	{
		TextAsset xmlScript = Resources.Load(fileName) as TextAsset;
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(xmlScript.text);

		System.Xml.XmlNode root = doc.SelectSingleNode("ROOT");
		for (int i = 0; i < root.ChildNodes.Count; i++)
		{
			SkillScript script = LoadXmlData(root.ChildNodes[i]);
			list.Add(script._skillIndex, script);
			listByIndexName.Add(script._skillIndexName, script);
		}
	}

	static SkillScript LoadXmlData(System.Xml.XmlNode node)
	{
		SkillScript ret = new SkillScript();

		for (int i = 0; i < node.Attributes.Count; i++)
		{
			System.Xml.XmlAttribute attr = node.Attributes[i];
			switch (attr.Name)
			{
			case "Index":
				ret._skillIndex = int.Parse(attr.Value);
				break;
			case "IndexName":
				ret._skillIndexName = attr.Value;
				break;
			case "SkillType":
				ret._skillType = (SkillType)Enum.Parse(typeof(SkillType), attr.Value);
				break;
			case "SkillActionType":
				ret._skillActionType = (SkillActionType)Enum.Parse(typeof(SkillActionType), attr.Value);
				break;
			case "SkillTargetType":
				ret._skillTargetType = (TargetType)Enum.Parse(typeof(TargetType), attr.Value);
				break;
			case "PassiveSkill":
				ret._passiveSkill = bool.Parse(attr.Value);
				break;
			case "EnableLearn":
				ret._enableLearn = bool.Parse(attr.Value);
				break;
			case "NoDuplicate":
				ret._noDuplicate = bool.Parse(attr.Value);
				break;
			case "NoRegist":
				ret._noRegist = bool.Parse(attr.Value);
				break;
			case "NoPurification":
				ret._noPurification = bool.Parse(attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
				break;
			}
		}

		ret._skillName = ScriptManager.Instance.GetText(ret._skillIndexName, false);

		// 레벨 정보는 SkillLevelData 가 나온 순서대로 1레벨부터
		List<SkillLevelData> levelList = new List<SkillLevelData>();
		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];
			if (childNode.Name != "SkillLevelData")
			{
				Debug.Log(string.Format("Invalid NodeName={0}", childNode.Name));
				continue;
			}

			SkillLevelData levelData = LoadLevelData(childNode);
			levelData._explain = GetExplain(ret._skillIndexName, levelList.Count + 1);
			levelList.Add(levelData);
		}
		if (levelList.Count == 0)
		{
			levelList.Add(new SkillLevelData());
		}
		ret._skillLevelData = levelList.ToArray();

		return ret;
	}

	// 설명 텍스트: <IndexName>Explain<레벨>, 없으면 <IndexName>Explain
	static string GetExplain(string indexName, int level)
	{
		string explain = ScriptManager.Instance.GetText(string.Format("{0}Explain{1}", indexName, level));
		if (explain == null)
		{
			explain = ScriptManager.Instance.GetText(string.Format("{0}Explain", indexName));
		}
		return (explain == null) ? string.Empty : explain;
	}

	static SkillLevelData LoadLevelData(System.Xml.XmlNode node)
	{
		SkillLevelData ret = new SkillLevelData();

		for (int i = 0; i < node.Attributes.Count; i++)
		{
			System.Xml.XmlAttribute attr = node.Attributes[i];
			switch (attr.Name)
			{
			case "UseMana":
				ret._useMana = int.Parse(attr.Value);
				break;
			case "CoolTime":
				ret._coolTime = int.Parse(attr.Value);
				break;
			case "RangeSize":
				ret._rangeSize = ParseTileSize(attr.Value);
				break;
			case "RadiusSize":
				ret._radiusSize = ParseTileSize(attr.Value);
				break;
			case "UseEssence":
				ret._useEssence = bool.Parse(attr.Value);
				break;
			case "PAtkPercent":
				ret._pAtkPercent = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				break;
			case "MAtkPercent":
				ret._mAtkPercent = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				break;
			case "ApplyStatus":
				ret._applyStatus = (StatusIndex)Enum.Parse(typeof(StatusIndex), attr.Value);
				break;
			case "ApplyStatusValue":
				ret._applyStatusValue = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				break;
			case "AttackerStatus":
				ret._attackerStatus = bool.Parse(attr.Value);
				break;
			case "CameraShakingPower":
				ret._cameraShakingPower = int.Parse(attr.Value);
				break;
			case "CameraShakingTime":
				ret._cameraShakingTime = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				break;
			case "ConnectionTurn":
				ret._connectionTurn = int.Parse(attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
				break;
			}
		}

		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];
			if (childNode.Name != "BuffData")
			{
				Debug.Log(string.Format("Invalid NodeName={0}", childNode.Name));
				continue;
			}
			ret._buffList.Add(LoadBuffData(childNode));
		}

		return ret;
	}

	// BuffData 의 속성 이름은 필드 이름에서 '_' 를 빼고 첫 글자를 대문자로 (BuffType -> _buffType)
	static BuffData LoadBuffData(System.Xml.XmlNode node)
	{
		BuffData ret = new BuffData();

		for (int i = 0; i < node.Attributes.Count; i++)
		{
			System.Xml.XmlAttribute attr = node.Attributes[i];
			string fieldName = string.Format("_{0}{1}", char.ToLowerInvariant(attr.Name[0]), attr.Name.Substring(1));
			FieldInfo field = typeof(BuffData).GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (field == null)
			{
				Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
				continue;
			}

			object value;
			if (field.FieldType == typeof(TileSize))
				value = ParseTileSize(attr.Value);
			else if (field.FieldType.IsEnum)
				value = Enum.Parse(field.FieldType, attr.Value);
			else
				value = Convert.ChangeType(attr.Value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture);

			field.SetValue(ret, value);
		}

		return ret;
	}

	// "SizeIndex,X,Z" (예: Rhomboidal,2,2)
	static TileSize ParseTileSize(string value)
	{
		string[] values = value.Split(',');
		TileSize ret = new TileSize((TileSizeIndex)Enum.Parse(typeof(TileSizeIndex), values[0].Trim()));
		if (values.Length > 1)
			ret.x = int.Parse(values[1]);
		if (values.Length > 2)
			ret.z = int.Parse(values[2]);
		return ret;
	}
}

public class SkillLevelData
{
	public string _explain = string.Empty;
	public int _useMana;
	public int _coolTime;
	public TileSize _rangeSize = new TileSize(TileSizeIndex.Quadrangle);		// 사정거리 (기본: 자기 타일)
	public TileSize _radiusSize = new TileSize(TileSizeIndex.Quadrangle);		// 효과 범위 (기본: 대상 타일)
	public bool _useEssence;
	public float _pAtkPercent;
	public float _mAtkPercent;
	public StatusIndex _applyStatus = StatusIndex.None;
	public float _applyStatusValue;
	public bool _attackerStatus;
	public int _cameraShakingPower;
	public float _cameraShakingTime;
	public int _connectionTurn;
	public List<BuffData> _buffList = new List<BuffData>();
}

// 타일 범위. x 는 세로, z 는 가로 방향 크기.
public class TileSize
{
	public int x;
	public int z;
	public TileSizeIndex sizeIndex = TileSizeIndex.None;

	public TileSize()
	{
	}

	public TileSize(TileSizeIndex index)
	{
		sizeIndex = index;
	}

	public void Reset()
	{
		x = 0;
		z = 0;
		sizeIndex = TileSizeIndex.None;
	}

	public int GetLongestSize()
	{
		return Mathf.Max(Mathf.Abs(x), Mathf.Abs(z));
	}
}
