using System;
using System.Collections.Generic;
using UnityEngine;

// 업적 한 종류 (AchiveScriptList). 단계(_listAchive)를 차례대로 달성한다.
public class AchiveScript
{
	public AchiveIndex _achiveIndex;
	public string _name;
	public List<AchiveList> _listAchive = new List<AchiveList>();

	public void CopyData(AchiveScript data)
	{
		_achiveIndex = data._achiveIndex;
		_name = data._name;
		_listAchive.Clear();
		for (int i = 0; i < data._listAchive.Count; i++)
		{
			AchiveList achive = new AchiveList();
			achive._num = data._listAchive[i]._num;
			achive._questIndex = data._listAchive[i]._questIndex;
			RewardAssets.Copy(achive._clearReward, data._listAchive[i]._clearReward);
			_listAchive.Add(achive);
		}
	}

	// AchiveToolScene.SaveButton 이 쓰는 형식
	public static void LoadScript(string fileName, Dictionary<AchiveIndex, AchiveScript> list)
	{
		TextAsset xmlScript = Resources.Load(fileName) as TextAsset;
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(xmlScript.text);

		System.Xml.XmlNode root = doc.SelectSingleNode("ROOT");
		for (int i = 0; i < root.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode node = root.ChildNodes[i];
			AchiveScript script = new AchiveScript();

			foreach (System.Xml.XmlAttribute attr in node.Attributes)
			{
				switch (attr.Name)
				{
				case "AchiveIndex":
					script._achiveIndex = (AchiveIndex)Enum.Parse(typeof(AchiveIndex), attr.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
					break;
				}
			}

			for (int j = 0; j < node.ChildNodes.Count; j++)
			{
				System.Xml.XmlNode childNode = node.ChildNodes[j];
				if (childNode.Name != "AchiveList")
				{
					Debug.Log(string.Format("Invalid NodeName={0}", childNode.Name));
					continue;
				}
				script._listAchive.Add(LoadAchiveList(childNode));
			}

			script._name = ScriptManager.Instance.GetText(script._achiveIndex.ToString(), false);
			list.Add(script._achiveIndex, script);
		}
	}

	static AchiveList LoadAchiveList(System.Xml.XmlNode node)
	{
		AchiveList ret = new AchiveList();

		foreach (System.Xml.XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
			case "Num":
				ret._num = int.Parse(attr.Value);
				break;
			case "QuestIndex":
				ret._questIndex = int.Parse(attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
				break;
			}
		}

		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode itemNode = node.ChildNodes[i];
			if (itemNode.Name != "ItemList")
			{
				Debug.Log(string.Format("Invalid NodeName={0}", itemNode.Name));
				continue;
			}

			int itemIndex = 0;
			int itemNum = 0;
			foreach (System.Xml.XmlAttribute attr in itemNode.Attributes)
			{
				switch (attr.Name)
				{
				case "ItemIndex":
					itemIndex = int.Parse(attr.Value);
					break;
				case "ItemNum":
					itemNum = int.Parse(attr.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
					break;
				}
			}
			ret._clearReward.AddItem(itemIndex, itemNum);
		}

		return ret;
	}
}

// 업적의 한 단계: 목표 수치, 연결 퀘스트, 보상
public class AchiveList
{
	public int _num;
	public int _questIndex;
	public RewardAssets _clearReward = new RewardAssets();

	public void Reset()
	{
		_num = 0;
		_questIndex = 0;
		_clearReward.Reset();
	}
}
