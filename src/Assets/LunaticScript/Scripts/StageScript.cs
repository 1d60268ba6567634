/*
 * Loads stage definitions from an XML text resource and indexes each stage three ways: by stage
 * index, by stage type and by index name. LoadScript treats each child of the ROOT element as one
 * stage. LoadXmlData fills a freshly reset StageScript from that element's attributes. It then
 * sends the reward elements two levels down to four helpers, which write into the
 * StageRewardScript slot picked by the position of the middle element. Reset must run before
 * parsing because it creates the five reward slots the helpers write into.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageScript
{
	public int _stageIndex;
	public string _stageIndexName;
	public string _stageName;
	public int _nextStageIndex;
	public bool _enableShowMap;
	public bool _enableRandom;
	public StageType _type;
	public int _maxEntry;
	public int _useActionPoint;
	public int _useStamina;
	public int _monsterLevel;
	public int _openTime;
	/// <summary>
	/// Six unit indices filled from the ExceptMember0 to ExceptMember5 attributes; zero marks an
	/// unused slot, and IsExceptStory skips those.
	/// </summary>
	public int[] _exceptMember = new int[6];
	/// <summary>
	/// Five reward slots, picked by the position of a child element under the stage node (the
	/// difficult argument of the helpers); each entry stays null until Reset or CopyData fills it.
	/// </summary>
	public StageRewardScript[] _stageReward = new StageRewardScript[5];
	
	/// <summary>
	/// Puts back the defaults a stage has when an attribute is absent; _maxEntry defaults to 1, not
	/// 0. Each reward slot is replaced by a new reset object rather than cleared in place.
	/// </summary>
	public void Reset()
	{
		_stageIndex = 0;
		_stageIndexName = string.Empty;
		_stageName = string.Empty;
		_nextStageIndex = 0;
		_enableShowMap = false;
		_enableRandom = false;
		_type = StageType.None;
		_maxEntry = 1;
		_useActionPoint = 0;
		_useStamina = 0;
		_monsterLevel = 0;
		_openTime = 0;
		for (int i = 0; i < _exceptMember.Length; i++)
		{
			_exceptMember[i] = 0;
		}
		for (int i = 0; i < _stageReward.Length; i++)
		{
			StageRewardScript stageReward = new StageRewardScript();
			stageReward.Reset();
			_stageReward[i] = stageReward;
		}
	}

	/// <summary>
	/// Both arrays are indexed by this object's lengths, so data needs arrays at least as long and
	/// non-null reward slots (run Reset on it first). Each slot is a new object, so the copy and
	/// the source never share a StageRewardScript.
	/// </summary>
	public void CopyData(StageScript data)
	{
		_stageIndex = data._stageIndex;
		_stageIndexName = data._stageIndexName;
		_stageName = data._stageName;
		_nextStageIndex = data._nextStageIndex;
		_enableShowMap = data._enableShowMap;
		_enableRandom = data._enableRandom;
		_type = data._type;
		_maxEntry = data._maxEntry;
		_useActionPoint = data._useActionPoint;
		_useStamina = data._useStamina;
		_monsterLevel = data._monsterLevel;
		_openTime = data._openTime;
		for (int i = 0; i < _exceptMember.Length; i++)
		{
			_exceptMember[i] = data._exceptMember[i];
		}
		for (int i = 0; i < _stageReward.Length; i++)
		{
			StageRewardScript stageReward = new StageRewardScript();
			// StageRewardScript.CopyData appends surely-drop entries rather than replacing them,
			// so it starts from a fresh, reset slot.
			stageReward.Reset();
			stageReward.CopyData(data._stageReward[i]);
			_stageReward[i] = stageReward;
		}
	}

	/// <summary>
	/// Resources.Load gives null for a missing resource, so the 'as' cast leaves xmlScript null and
	/// reading .text throws. Dictionary.Add throws ArgumentException on a repeated stage index or
	/// index name. Stages of the same type are appended to their list in file order.
	/// </summary>
	public static void LoadScript(string fileName, Dictionary<int, StageScript> list, 
	                              Dictionary<StageType, List<StageScript>> listByType, 
	                              SortedDictionary<string, StageScript> listByIndexName)
	{
		TextAsset xmlScript = Resources.Load(fileName) as TextAsset;
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(xmlScript.text);
		
		// The document element must be named ROOT, or root is null.
		System.Xml.XmlNode root = doc.SelectSingleNode("ROOT");
		for  (int i = 0; i < root.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode node = root.ChildNodes[i];
			
			StageScript script = LoadXmlData(node);
			// The display name is resolved here, after parsing, because the lookup key is the
			// StageIndexName attribute.
			script._stageName = ScriptManager.Instance.GetText(script._stageIndexName, false);
			list.Add(script._stageIndex, script);

			// The list for a type is created the first time a stage of that type appears.
			if (!listByType.ContainsKey(script._type))
			{
				List<StageScript> tempList = new List<StageScript>();
				listByType[script._type] = tempList;
			}
			listByType[script._type].Add(script);
			listByIndexName.Add(script._stageIndexName, script);
		}
	}

	/// <summary>
	/// Attributes are matched by exact, case-sensitive name; an unknown name is logged and ignored.
	/// A malformed number, boolean or enum value makes int.Parse, bool.Parse or Enum.Parse throw,
	/// which aborts the whole load.
	/// </summary>
	static StageScript LoadXmlData(System.Xml.XmlNode node)
	{
		StageScript ret = new StageScript();
		ret.Reset();


		for (int i = 0; i < node.Attributes.Count; i++)
		{
			System.Xml.XmlAttribute attr = node.Attributes[i];
			switch (attr.Name)
			{
			case "StageIndex" :
				ret._stageIndex = int.Parse(attr.Value);
				break;
				
			case "StageIndexName" :
				ret._stageIndexName = attr.Value;
				break;
				
			case "Type" :
				ret._type = (StageType)System.Enum.Parse(typeof(StageType), attr.Value);
				break;

			case "EntryMax" :
				ret._maxEntry = int.Parse(attr.Value);
				break;

			case "EnableRandom" :
				ret._enableRandom = bool.Parse(attr.Value);
				break;

			case "EnableShowMap" :
				ret._enableShowMap = bool.Parse(attr.Value);
				break;
				
			case "NextStageIndex":
				ret._nextStageIndex = int.Parse(attr.Value);
				break;
				
			case "ActionPoint":
				ret._useActionPoint = int.Parse(attr.Value);
				break;
				
			case "Stamina":
				ret._useStamina = int.Parse(attr.Value);
				break;
				
			case "MonsterLevel":
				ret._monsterLevel = int.Parse(attr.Value);
				break;

			case "OpenTime":
				ret._openTime = int.Parse(attr.Value);
				break;

			case "ExceptMember0":
				ret._exceptMember[0] = int.Parse(attr.Value);
				break;

			case "ExceptMember1":
				ret._exceptMember[1] = int.Parse(attr.Value);
				break;

			case "ExceptMember2":
				ret._exceptMember[2] = int.Parse(attr.Value);
				break;

			case "ExceptMember3":
				ret._exceptMember[3] = int.Parse(attr.Value);
				break;

			case "ExceptMember4":
				ret._exceptMember[4] = int.Parse(attr.Value);
				break;

			case "ExceptMember5":
				ret._exceptMember[5] = int.Parse(attr.Value);
				break;

			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
				break;
			}
		}
		
		// The child's own name is never checked: the i-th child picks reward slot i. Its children
		// are routed by name. Example: the reward elements under the second child go to
		// _stageReward[1]. A sixth child with reward elements throws IndexOutOfRangeException.
		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];
			for (int j = 0; j < childNode.ChildNodes.Count; j++)
			{
				System.Xml.XmlNode grandChildNode = childNode.ChildNodes[j];
				switch (grandChildNode.Name)
				{
				case "ClearReward" :
					LoadClearRewardXmlData(grandChildNode, ret, i);
					break;
					
				case "FirstClearReward" :
					LoadFirstClearRewardXmlData(grandChildNode, ret, i);
					break;

				case "DropItem" :
					LoadDropItemXmlData(grandChildNode, ret, i);
					break;

				case "SurelyItem" :
					LoadSurelyItemXmlData(grandChildNode, ret, i);
					break;

				default:
					Debug.Log(string.Format("Invalid XmlNode name={0}", grandChildNode.Name));
					break;
				}
			}
		}		
		return ret;
	}

	/// <summary>
	/// Adds one clear reward for each ItemList child that has a non-zero ItemIndex and a non-zero
	/// ItemNum. Other child names are logged and skipped. Example: ItemIndex="5" with no ItemNum
	/// leaves itemNum at 0, so the entry is logged and skipped.
	/// </summary>
	static void LoadClearRewardXmlData(System.Xml.XmlNode node, StageScript script, int difficult)
	{
		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];
			
			if (childNode.Name != "ItemList")
			{
				Debug.Log(string.Format("LoadClearRewardXmlData!! name={0}", childNode.Name));
				continue;
			}
			
			int itemIndex = 0;
			int itemNum = 0;
			
			for (int j = 0; j < childNode.Attributes.Count; j++)
			{
				System.Xml.XmlAttribute attr = childNode.Attributes[j];
				switch (attr.Name)
				{
				case "ItemIndex" :
					itemIndex = int.Parse(attr.Value);
					break;

				case "ItemNum" :
					itemNum = int.Parse(attr.Value);
					break;

				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
					break;
				}
			}
			
			if (itemIndex == 0 || itemNum == 0)
			{
				Debug.Log(string.Format("LoadClearRewardXmlData!! itemIndex={0}, itemNum={1}", itemIndex, itemNum));
				continue;
			}
			
			script._stageReward[difficult]._clearReward.AddItem(itemIndex, itemNum);
		}
	}

	/// <summary>
	/// Same rules as LoadClearRewardXmlData, but fills _firstClearReward; its name-check message
	/// reuses the clear-reward label.
	/// </summary>
	static void LoadFirstClearRewardXmlData(System.Xml.XmlNode node, StageScript script, int difficult)
	{
		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];
			
			if (childNode.Name != "ItemList")
			{
				Debug.Log(string.Format("LoadClearRewardXmlData!! name={0}", childNode.Name));
				continue;
			}
			
			int itemIndex = 0;
			int itemNum = 0;
			
			for (int j = 0; j < childNode.Attributes.Count; j++)
			{
				System.Xml.XmlAttribute attr = childNode.Attributes[j];
				switch (attr.Name)
				{
				case "ItemIndex" :
					itemIndex = int.Parse(attr.Value);
					break;

				case "ItemNum" :
					itemNum = int.Parse(attr.Value);
					break;

				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
					break;
				}
			}
			
			if (itemIndex == 0 || itemNum == 0)
			{
				Debug.Log(string.Format("LoadFirstClearRewardXmlData!! itemIndex={0}, itemNum={1}", itemIndex, itemNum));
				continue;
			}
			
			script._stageReward[difficult]._firstClearReward.AddItem(itemIndex, itemNum);
		}
	}

	/// <summary>
	/// Gold, Soul and ItemChance are parsed with the invariant culture, so "0.5" reads the same on
	/// any device locale. After that, each DropItemList child adds one drop type and its chance to
	/// _dropTable.
	/// </summary>
	static void LoadDropItemXmlData(System.Xml.XmlNode node, StageScript script, int difficult)
	{
		for (int i = 0; i < node.Attributes.Count; i++)
		{
			System.Xml.XmlAttribute attr = node.Attributes[i];
			switch (attr.Name)
			{
			case "Gold" :
				script._stageReward[difficult]._dropAssets._gold = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				break;

			case "Soul" :
				script._stageReward[difficult]._dropAssets._soul = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				break;

			case "ItemChance":
				script._stageReward[difficult]._dropAssets._chance = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				break;

			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
				break;
			}
		}

		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];
			
			if (childNode.Name != "DropItemList")
			{
				Debug.Log(string.Format("LoadDropItemXmlData!! name={0}", childNode.Name));
				continue;
			}
			
			ItemDropType dropType = ItemDropType.None;
			float dropChance = 0.0f;
			
			for (int j = 0; j < childNode.Attributes.Count; j++)
			{
				System.Xml.XmlAttribute attr = childNode.Attributes[j];
				switch (attr.Name)
				{
				case "ItemDropIndex" :
					dropType = (ItemDropType)System.Enum.Parse(typeof(ItemDropType), attr.Value);
					break;

				case "ItemDropChance" :
					dropChance = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
					break;

				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
					break;
				}
			}
			
			// Entries whose type stays None or whose chance is exactly 0 (for example, a missing
			// ItemDropChance) are logged and never added.
			if (dropType == ItemDropType.None || dropChance == 0.0f)
			{
				Debug.Log(string.Format("LoadDropItemXmlData!! dropType={0}, dropChance={1}", dropType, dropChance));
				continue;
			}
			
			script._stageReward[difficult]._dropAssets._dropTable.Add(dropType, dropChance);
		}
	}

	/// <summary>
	/// Each SurelyItemList child with an ItemDropIndex other than None is appended in file order;
	/// because this is a List, repeated types are kept as separate entries.
	/// </summary>
	static void LoadSurelyItemXmlData(System.Xml.XmlNode node, StageScript script, int difficult)
	{
		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];
			
			if (childNode.Name != "SurelyItemList")
			{
				Debug.Log(string.Format("LoadDropItemXmlData!! name={0}", childNode.Name));
				continue;
			}
			
			ItemDropType dropType = ItemDropType.None;
			
			for (int j = 0; j < childNode.Attributes.Count; j++)
			{
				System.Xml.XmlAttribute attr = childNode.Attributes[j];
				switch (attr.Name)
				{
				case "ItemDropIndex" :
					dropType = (ItemDropType)System.Enum.Parse(typeof(ItemDropType), attr.Value);
					break;

				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
					break;
				}
			}
			
			if (dropType == ItemDropType.None)
			{
				Debug.Log(string.Format("LoadSurelyItemXmlData!! dropType={0}", dropType));
				continue;
			}
			
			script._stageReward[difficult]._surelyDropItemList.Add(dropType);
		}
	}

	/// <summary>
	/// Returns true when unitIndex equals any non-zero slot. Zero slots are skipped, so
	/// IsExceptStory(0) is always false. Example: with {0,12,0,0,0,0}, 12 gives true and 0 gives
	/// false.
	/// </summary>
	public bool IsExceptStory(int unitIndex)
	{
		for (int i = 0; i < _exceptMember.Length; i++)
		{
			if (_exceptMember[i] == 0)
			{
				continue;
			}
			if (_exceptMember[i] != unitIndex)
			{
				continue;
			}
			return true;
		}
		return false;
	}
}

/// <summary>
/// Reward data for one slot; the field initializers create every container, so a new instance can
/// be filled before Reset is called.
/// </summary>
public class StageRewardScript
{
	public RewardAssets _clearReward = new RewardAssets();
	public RewardAssets _firstClearReward = new RewardAssets();
	public DropAsset _dropAssets = new DropAsset();
	public List<ItemDropType> _surelyDropItemList = new List<ItemDropType>();
	
	public void Reset()
	{
		_clearReward.Reset();
		_firstClearReward.Reset();
		_dropAssets.Reset();
		_surelyDropItemList.Clear();
	}
	
	/// <summary>
	/// The static Copy calls take the destination first. The surely-drop list is appended, not
	/// replaced, so copying into a slot that already has entries adds to them.
	/// </summary>
	public void CopyData(StageRewardScript data)
	{
		RewardAssets.Copy(_clearReward, data._clearReward);
		RewardAssets.Copy(_firstClearReward, data._firstClearReward);
		DropAsset.Copy(_dropAssets, data._dropAssets);
		for (int i = 0; i < data._surelyDropItemList.Count; i++)
		{
			_surelyDropItemList.Add(data._surelyDropItemList[i]);
		}
	}
}
