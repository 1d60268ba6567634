/*
 * Builds quest definitions from an XML resource. LoadScript parses each child of ROOT with
 * LoadXmlData, which reads the index, name key, type and flags from attributes and reads rewards
 * from ClearReward elements through LoadClearRewardXmlData. It then sets the quest name from text
 * keyed by the quest index name, and registers the quest by index, by type and by index name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class QuestScript
{
	public int _questIndex;							// 퀘스트 인덱스
	public string _questIndexName;					// 퀘스트 인덱스 이름
	public string _questName;						// 퀘스트 이름
	public QuestType _type;                         // 퀘스트 타입
	public bool _directProcess;						// 퀘스트 수락 후 즉시 처리
	public bool _startQuest;						// 시작퀘스트 여부
	/// <summary>
	/// Defaults to true in Reset, so a quest with no EnableReplay attribute is replayable.
	/// </summary>
	public bool _enableReplay;						// 한번더 하기 가능 여부
	public RewardAssets _clearReward;				// 퀘스트 클리어 보상
	public string _explain;							// 설명

	#region 퀘스트 정보

	/// <summary>
	/// _startQuest is not set here, so a new object keeps false; each quest gets its own empty
	/// RewardAssets.
	/// </summary>
	public void Reset()
	{
		_questIndex = 0;
		_questIndexName = string.Empty;
		_questName = string.Empty;
		_type = QuestType.None;
		_directProcess = false;
		_enableReplay = true;

		_clearReward = new RewardAssets();

		_explain = string.Empty;
	}

	public void CopyData(QuestScript data)
	{
		_questIndex = data._questIndex;
		_questIndexName = data._questIndexName;
		_questName = data._questName;

		_type = data._type;
		_directProcess = data._directProcess;
		_enableReplay = data._enableReplay;

		// Keeps this object's own RewardAssets rather than taking a reference to the other
		// quest's.
		if (_clearReward == null)
		{
			_clearReward = new RewardAssets();
		}

		RewardAssets.Copy(_clearReward, data._clearReward);

		_explain = data._explain;
	}

	#endregion

	/// <summary>
	/// 퀘스트 스크립트 로딩
	/// </summary>
	public static void LoadScript(string fileName, Dictionary<int, QuestScript> list, 
		Dictionary<QuestType, List<QuestScript>> listByType, SortedDictionary<string, QuestScript> listByIndexName)
	{
		TextAsset textAsset = Resources.Load(fileName) as TextAsset;
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
		xmlDoc.LoadXml(textAsset.text);
		System.Xml.XmlNode rootNode = xmlDoc.SelectSingleNode("ROOT");

		for (int i = 0; i < rootNode.ChildNodes.Count;++i )
		{
			System.Xml.XmlNode node = rootNode.ChildNodes[i];

			QuestScript data = LoadXmlData(node);
			// The name is not in the XML; it is the text keyed by the quest index name.
			data._questName = ScriptManager.Instance.GetText(data._questIndexName);

			// A duplicate quest index throws here; a duplicate index name throws below, after the
			// quest is already in the type list.
			list.Add(data._questIndex, data);

			if(listByType.ContainsKey(data._type) == false) 
			{
				List<QuestScript> script = new List<QuestScript>();
				listByType[data._type] = script;
			}

			listByType[data._type].Add(data);
			listByIndexName.Add(data._questIndexName, data);
		}
	}

	/// <summary>
	///  XmlData를 읽고 리턴
	/// </summary>
	static QuestScript LoadXmlData(System.Xml.XmlNode node)
	{
		QuestScript data = new QuestScript();
		data.Reset();

		// Unknown attribute names are logged and ignored; bad values make the Parse calls throw.
		for (int i = 0; i < node.Attributes.Count; ++i)
		{
			System.Xml.XmlAttribute attribute = node.Attributes[i];

			switch (attribute.Name)
			{
				case "QuestIndex":
					data._questIndex = int.Parse(attribute.Value);
					break;
				case "QuestIndexName":
					data._questIndexName = attribute.Value;
					break;
				case "Type":
					data._type = (QuestType)Enum.Parse(typeof(QuestType), attribute.Value);
					break;
				case "StartQuest":
					data._startQuest = bool.Parse(attribute.Value);
					break;
				case "EnableReplay":
					data._enableReplay = bool.Parse(attribute.Value);
					break;
				case "DirectProcess":
					data._directProcess = bool.Parse(attribute.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attribute.Name));
					break;
			}
		}

		// Any child other than ClearReward is logged and skipped, including XML comment nodes,
		// which appear as "#comment".
		for (int i = 0; i < node.ChildNodes.Count; ++i)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];

			switch (childNode.Name)
			{
				case "ClearReward":
					LoadClearRewardXmlData(childNode, data);
					break;
				default:
					Debug.Log(string.Format("Invalid XmlNode name={0}", childNode.Name));
					break;
			}
		}

		return data;
	}

	/// <summary>
	/// "ClearReward" 데이터 읽기
	/// </summary>
	static void LoadClearRewardXmlData(System.Xml.XmlNode node, QuestScript script)
	{
		// Each ItemList child adds one reward item; any other child name is logged and skipped.
		for (int i = 0; i < node.ChildNodes.Count; ++i)
		{
			System.Xml.XmlNode itemListNode = node.ChildNodes[i];

			if (itemListNode.Name != "ItemList")
			{
				Debug.Log(string.Format("LoadClearRewardXmlData!! name={0}", itemListNode.Name));
				continue;
			}
			
			int itemIndex = 0;
			int itemNum = 0;

			for (int j = 0; j < itemListNode.Attributes.Count; ++j)
			{
				System.Xml.XmlAttribute attribute = itemListNode.Attributes[j];
				
				switch (attribute.Name)
				{
					case "ItemIndex":
						itemIndex = int.Parse(attribute.Value);
						break;
					case "ItemNum":
						itemNum = int.Parse(attribute.Value);
						break;
					default:
						Debug.Log(string.Format("Invalid Attribute name={0}", attribute.Name));
						break;
				}
			}
			
			// For example, ItemIndex="5" with no ItemNum leaves itemNum at 0, so the entry is
			// logged and skipped.
			if (itemIndex == 0 || itemNum == 0)
			{
				Debug.Log(string.Format("LoadClearRewardXmlData!! itemIndex={0}, itemNum={1}", itemIndex, itemNum));
				continue;
			}
			
			// Reset already creates the reward container, so this only matters for a script built
			// without Reset.
			if (script._clearReward == null)
			{
				script._clearReward = new RewardAssets();
			}
			
			script._clearReward.AddItem(itemIndex, itemNum);
		}
	}
}
