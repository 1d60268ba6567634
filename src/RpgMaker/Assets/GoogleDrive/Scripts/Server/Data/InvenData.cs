/*
 * Holds the player's item stacks, one per item index, each stored as "InvenItemData_{index}" and
 * listed in "InvenList". They are cached in memory by item index and also grouped by the item type
 * taken from the item script. Currencies such as gold are ordinary items reached through
 * properties, and those properties need the item indices that FirstSettingAfterPlay resolves.
 * Capacity is kept separately: a base count and a count of expansions, with the rune store's count
 * added to the item stacks when checking for room. GoogleSaveData and GoogleLoadData move the
 * whole inventory to and from XML.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class InvenData
{
	/// <summary>
	/// Item indices gained since the last ResetNewItem. This list is kept in memory only and is
	/// never persisted.
	/// </summary>
	List<int> m_newItem = new List<int>();
	/// <summary>
	/// Stacks keyed by item index. It mirrors the stored files and must be updated along with them.
	/// </summary>
	Dictionary<int, InvenSaveData> m_invenList = new Dictionary<int, InvenSaveData>();
	/// <summary>
	/// Item indices grouped by type. Items without a script are never grouped, and a type whose
	/// last item is removed is dropped from the map.
	/// </summary>
	Dictionary<ItemType, List<int>> m_invenListByITemType = new Dictionary<ItemType, List<int>>();

	/// <summary>
	/// Item indices for the currency items, looked up by name in FirstSettingAfterPlay. Until then
	/// they hold 0, and the properties below read and write item 0.
	/// </summary>
	public int m_goldIndex;
	public int m_soulIndex;
	public int m_actionPointIndex;

	int m_crystalIndex;
	int m_cashIndex;
	
	int m_trainingTokenIndex;
	int m_cleanupTokenIndex;
	int m_cleanupTicket;
	int m_actionPointPotionIndex;

	public int m_skillStoneIndex;

	public InvenData()
	{
	}

	/// <summary>
	/// Raises the stored capacity to at least 50. It then rebuilds both caches from storage,
	/// dropping list entries whose file is missing, and resolves the currency item indices.
	/// </summary>
	public void FirstSettingAfterPlay()
	{
		if(LoadInvenNum() < 50)
		{
			SaveInvenNum(50);
		}

		m_invenList.Clear();

		List<int> invenDataList = LoadInvenList();

		for (int i = invenDataList.Count - 1; i >= 0; --i)
		{
			InvenSaveData data = LoadInvenData(invenDataList[i]);

			if(data == null)
			{
				invenDataList.RemoveAt(i);
				continue;
			}

			m_invenList.Add(data.itemIndex, data);
			AddInvenByItemType(data.itemIndex);
		}

		SaveInvenList(invenDataList);

		m_goldIndex = Util.ChangeFromItemNameToItemIndex ("Gold");
		m_soulIndex = Util.ChangeFromItemNameToItemIndex ("Soul");
		m_actionPointIndex = Util.ChangeFromItemNameToItemIndex ("ActionPoint");
		m_crystalIndex = Util.ChangeFromItemNameToItemIndex ("Crystal");
		m_cashIndex = Util.ChangeFromItemNameToItemIndex ("Cash");
		m_trainingTokenIndex = Util.ChangeFromItemNameToItemIndex ("TrainingToken");
		m_cleanupTokenIndex = Util.ChangeFromItemNameToItemIndex ("CleanupToken");
		m_cleanupTicket = Util.ChangeFromItemNameToItemIndex ("CleanupTicket");
		m_actionPointPotionIndex = Util.ChangeFromItemNameToItemIndex ("ActionPointPotion");
		m_skillStoneIndex = Util.ChangeFromItemNameToItemIndex ("SkillStone");
	}

	/// <summary>
	/// Writes the capacity values and one Item element per stored stack. The ExpansonNum spelling
	/// must match the one GoogleLoadData expects.
	/// </summary>
	public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
	{
		XmlElement saveData = doc.CreateElement("Inven");

		saveData.SetAttribute("Num", LoadInvenNum().ToString());
		saveData.SetAttribute("ExpansonNum", LoadExpansionInvenNum().ToString());
		List<int> dataList = LoadInvenList();

		for (int i = 0; i < dataList.Count; ++i)
		{
			InvenSaveData invenData = LoadInvenData(dataList[i]);

			XmlElement item = doc.CreateElement("Item");
			item.SetAttribute("Index", dataList[i].ToString());
			item.SetAttribute("Num", invenData.num.ToString());

			saveData.AppendChild(item);
		}

		rootNode.AppendChild(saveData);
	}

	/// <summary>
	/// Deletes every stored stack and the list, then rebuilds them from the Inven node. Without
	/// that node, the inventory is left empty but the stored capacity is kept.
	/// </summary>
	public void GoogleLoadData(XmlNode rootNode)
	{
		m_invenList.Clear();
		m_invenListByITemType.Clear();

		List<int> dataList = LoadInvenList();

		for (int i = 0; i < dataList.Count; ++i)
		{
			Util.DeleteBinaryFormat(string.Format ("InvenItemData_{0}", dataList[i]));
		}

		Util.DeleteBinaryFormat ("InvenList");

		dataList = LoadInvenList();

		XmlNode saveData = rootNode.SelectSingleNode ("Inven");
		if (saveData == null)
			return;

		foreach (XmlAttribute attribute in saveData.Attributes)
		{
			switch(attribute.Name)
			{
			case "Num":
				SaveInvenNum (int.Parse (attribute.Value));
				break;
			case "ExpansonNum":
				SaveExpansionNum (int.Parse (attribute.Value));
				break;
			default:
				Debug.LogError("No Name!!!");
				break;
			}
		}

		for (int i = 0; i < saveData.ChildNodes.Count; ++i)
		{
			XmlNode item = saveData.ChildNodes[i];
			InvenSaveData data = new InvenSaveData ();

			foreach (XmlAttribute attribute in item.Attributes)
			{
				switch(attribute.Name)
				{
				case "Index":
					data.itemIndex = int.Parse (attribute.Value);
					break;
				case "Num":
					data.num = int.Parse (attribute.Value);
					break;
				default:
					Debug.LogError("No Name!!!");
					break;
				}
			}

			SaveInvenData (data);
			dataList.Add (data.itemIndex);
			m_invenList.Add (data.itemIndex, data);
			AddInvenByItemType (data.itemIndex);
		}

		// Unlike the per-item saves above, the list is saved once, after all items are in.
		SaveInvenList (dataList);
	}
		
	public void SaveInvenList(List<int> invenList)
	{
		Util.SaveBinaryFormat ("InvenList", invenList);
	}

	public List<int> LoadInvenList()
	{
		object loadObject = Util.LoadBinaryFormat("InvenList");

		if(loadObject == null)
		{
			List<int> list = new List<int>();

			SaveInvenList(list);
			return list;
		}

		return (List<int>)loadObject;
	}

	public void SaveInvenData(InvenSaveData saveData)
	{
		Util.SaveBinaryFormat (string.Format("InvenItemData_{0}", saveData.itemIndex), saveData);
	}

	public InvenSaveData LoadInvenData(int itemIndex)
	{
		object loadObject = Util.LoadBinaryFormat(string.Format("InvenItemData_{0}", itemIndex));

		if(loadObject == null)
			return null;

		return (InvenSaveData)loadObject;
	}

	public void DeleteInvenData(int itemIndex)
	{
		Util.DeleteBinaryFormat (string.Format("InvenItemData_{0}", itemIndex));
	}

	public void SaveInvenNum(int invenNum)
	{
		Util.SaveBinaryFormat ("InvenNum", invenNum);
	}

	public int LoadInvenNum()
	{
		object loadObject = Util.LoadBinaryFormat ("InvenNum");

		if(loadObject == null)
			return 0;

		return (int)loadObject;
	}

	public void SaveExpansionNum(int invenNum)
	{
		Util.SaveBinaryFormat ("ExpansionInvenNum", invenNum);
	}

	public int LoadExpansionInvenNum()
	{
		object loadObject = Util.LoadBinaryFormat ("ExpansionInvenNum");

		if(loadObject == null)
			return 0;

		return (int)loadObject;
	}

	/// <summary>
	/// Each expansion adds 12 to the capacity and raises the expansion count by 1. For example,
	/// starting from 50, two expansions give 74.
	/// </summary>
	public void AddInvenNum()
	{
		int count = LoadExpansionInvenNum ();
		++count;
		SaveExpansionNum (count);

		int invenNum = LoadInvenNum ();
		invenNum += 12;
		SaveInvenNum (invenNum);
	}

	public Dictionary<int, InvenSaveData> GetInvenList()
	{
		return m_invenList;
	}

	public List<int> GetInvenListInfoByItemType(ItemType itemType)
	{
		if(!m_invenListByITemType.ContainsKey(itemType))
			return null;

		return m_invenListByITemType[itemType];
	}

	public InvenSaveData GetInvenInfoByItemIndex(int itemIndex)
	{
		if(!m_invenList.ContainsKey(itemIndex))
			return null;

		return m_invenList[itemIndex];
	}

	public int GetNumItem(int itemIndex)
	{
		if(!m_invenList.ContainsKey(itemIndex)) {
			return 0;
		} else {
			return m_invenList[itemIndex].num;
		}
	}

	/// <summary>
	/// Adds num to a stack, creating it if needed. Does nothing while a quest is being replayed.
	/// </summary>
	public void AddItem(int itemIndex, int num)
	{
		if (QuestManager.Instance && QuestManager.Instance.replayQuest)
			return;

		List<int> invenList = LoadInvenList ();

		if (invenList.Contains (itemIndex)) {
			InvenSaveData saveData = LoadInvenData (itemIndex);

			// A stack already at 2,100,000,000 or more is left as is, and nothing is reported.
			if (saveData.num >= 2100000000)
				return;

			saveData.num += num;
			// For an existing stack, num becomes the new total. For example, with 10 held, adding
			// 5 reports GainItem(index, 15). A new stack reports just num.
			num = saveData.num;
			SaveInvenData (saveData);
			m_invenList [itemIndex] = saveData;
		} else {
			AddNewItem (itemIndex, num);
		}

		if (!m_newItem.Contains(itemIndex))
		{
			m_newItem.Add(itemIndex);
		}

		UserInfo.Instance.playerData.GainItem(itemIndex, num);
		FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.GainItem);
	}

	/// <summary>
	/// Overwrites the count without calling GainItem or sending an event. Values above
	/// 2,100,000,000 are ignored. The currency setters all go through here, so "gold += x" reads
	/// the count and then sets the new total.
	/// </summary>
	public void SetItem(int itemIndex, int num)
	{
		if (QuestManager.Instance && QuestManager.Instance.replayQuest)
			return;

		if(num > 2100000000)
			return;

		List<int> invenList = LoadInvenList ();

		if (invenList.Contains (itemIndex)) {
			InvenSaveData saveData = LoadInvenData (itemIndex);
			saveData.num = num;
			SaveInvenData (saveData);
			m_invenList [itemIndex] = saveData;
		} else {
			AddNewItem (itemIndex, num);
		}

		if (!m_newItem.Contains(itemIndex))
		{
			m_newItem.Add(itemIndex);
		}
	}

	/// <summary>
	/// Writes the stack file, appends the index to the stored list, then updates both caches.
	/// </summary>
	void AddNewItem(int itemIndex, int num)
	{
		InvenSaveData saveData = new InvenSaveData ();
		saveData.itemIndex = itemIndex;
		saveData.num = num;
		SaveInvenData (saveData);
		List<int> invenList = LoadInvenList ();
		invenList.Add (itemIndex);
		SaveInvenList (invenList);
		m_invenList.Add (itemIndex, saveData);

		AddInvenByItemType (itemIndex);
	}

	void AddInvenByItemType(int itemIndex)
	{
		ItemScript script = ScriptManager.Instance.GetItemScript (itemIndex);

		if(script == null)
			return;

		if(!m_invenListByITemType.ContainsKey(script._itemType))
		{
			List<int> list = new List<int>();

			m_invenListByITemType.Add(script._itemType, list);
		}

		if(!m_invenListByITemType[script._itemType].Contains(itemIndex))
		{
			m_invenListByITemType[script._itemType].Add(itemIndex);
		}
	}

	public void AddItem(RewardAssets assets)
	{
		if (QuestManager.Instance && QuestManager.Instance.replayQuest)
			return;

		foreach (KeyValuePair<int, ItemAssets> item in assets._itemList)
		{
			AddItem(item.Value._itemIndex, item.Value._num);
		}
	}

	public void UseItem(int itemIndex, int num)
	{
		if (QuestManager.Instance && QuestManager.Instance.replayQuest)
			return;

		// Loads the stack from storage, not from the cache. It does nothing when the count to use
		// is zero or the stack does not exist.
		if(num == 0)
			return;

		InvenSaveData saveData = LoadInvenData (itemIndex);

		if(saveData == null)
			return;

		saveData.num -= num;
		UserInfo.Instance.playerData.UseItem (itemIndex, num);

		// A stack is removed only when its count reaches exactly 0, and only when no
		// AutoTestManager exists. Under AutoTestManager, an empty stack is kept and saved.
		if (AutoTestManager.Instance == null && saveData.num == 0) {
			RemoveInvenByItemType (itemIndex);
			m_invenList.Remove (itemIndex);
			DeleteInvenData (itemIndex);
			List<int> invenList = LoadInvenList ();
			invenList.Remove (itemIndex);
			SaveInvenList (invenList);
		} else {
			SaveInvenData (saveData);
			m_invenList [itemIndex] = saveData;
		}

		FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.UseItem, itemIndex);
	}

	/// <summary>
	/// Dropping an empty type group makes IsHaveItem(ItemType) return false for that type.
	/// </summary>
	void RemoveInvenByItemType(int itemIndex)
	{
		ItemScript script = ScriptManager.Instance.GetItemScript (itemIndex);

		if(script == null)
			return;

		m_invenListByITemType[script._itemType].Remove(itemIndex);

		if(m_invenListByITemType[script._itemType].Count == 0)
		{
			m_invenListByITemType.Remove(script._itemType);
		}
	}

	public bool IsHaveItem(int itemIndex, int num)
	{
		if(!m_invenList.ContainsKey(itemIndex))
			return false;

		if(m_invenList[itemIndex].num < num)
			return false;

		return true;
	}

	/// <summary>
	/// Sums the counts of every item of the type. For example, stacks of 3 and 4 satisfy a request
	/// for 6.
	/// </summary>
	public bool IsHaveItem(ItemType type, int num)
	{
		if(!m_invenListByITemType.ContainsKey(type))
			return false;

		int allNum = 0;
		for (int i = 0; i < m_invenListByITemType[type].Count; ++i)
		{
			InvenSaveData itemData = m_invenList[m_invenListByITemType[type][i]];
			allNum += itemData.num;
		}

		if(allNum < num)
			return false;

		return true;
	}

	/// <summary>
	/// True only if every entry in the reward is held in full. An empty reward returns true.
	/// </summary>
	public bool IsHaveItem(RewardAssets assets)
	{
		foreach (KeyValuePair<int, ItemAssets> item in assets._itemList)
		{
			if(!IsHaveItem(item.Value._itemIndex, item.Value._num))
				return false;
		}

		return true;
	}

	/// <summary>
	/// When action points are not already at maximum, any points left over are sold first, for
	/// example 3 points at a price of 50 give 150 gold. Action points are then filled to the
	/// maximum and one potion is used.
	/// </summary>
	public void RecoveryActionPoint()
	{
		if(UserInfo.Instance.playerData.IsMaxActionPoint())
		{
			PopupInfo.Instance.SetTextIndex("FullActionPoint");
			return;
		}

		SoundManager.Instance.PlayActionSound("LevelUp");

		int actionPointCount = UserInfo.Instance.invenData.actionPoint;

		// ActionPoint Sell.
		if(actionPointCount > 0)
		{
			ItemScript script = ScriptManager.Instance.GetItemScript (UserInfo.Instance.invenData.m_actionPointIndex);
			int gold = script._price * actionPointCount;
			PopupInfo.Instance.SetTextIndexArgument("AutoSellRemainActionPoint", actionPointCount, gold);
			UserInfo.Instance.invenData.gold += gold;
		}

		UserInfo.Instance.invenData.actionPoint = UserInfo.Instance.playerData.maxActionPoint;
		UserInfo.Instance.invenData.UseItem (m_actionPointPotionIndex, 1);
	}

	/// <summary>
	/// An item with _dontRemove, or one already held, always fits because it needs no new slot. Any
	/// other item needs the stack count plus the rune count to be below capacity. For example, 40
	/// stacks and 10 runes against a capacity of 50 means no room.
	/// </summary>
	public bool IsEnableGainItem(int itemIndex)
	{
		ItemScript itemScript = ScriptManager.Instance.GetItemScript (itemIndex);

		if (itemScript != null) {
			if (itemScript._dontRemove)
				return true;

			if (IsHaveItem (itemIndex, 1))
				return true;
		}

		int invenMaxCount = UserInfo.Instance.invenData.LoadInvenNum();
		int runeNum = UserInfo.Instance.enhanceRuneData.GetTotalNum();

		int invenNum = m_invenList.Count;
		if(invenNum + runeNum >= invenMaxCount)
			return false;

		return true;
	}

	public int GetTotalNum()
	{
		return m_invenList.Count;
	}

	/// <summary>
	/// Gets go through GetNumItem and so return 0 when the item is absent. Sets go through SetItem,
	/// which applies the same limits.
	/// </summary>
	public int gold
	{
		get
		{
			return GetNumItem(m_goldIndex);
		}
		set
		{
			SetItem (m_goldIndex, value);
		}
	}

	public int soul
	{
		get
		{
			return GetNumItem(m_soulIndex);
		}
		set
		{
			SetItem (m_soulIndex, value);
		}
	}

	public int actionPoint
	{
		get
		{
			return GetNumItem(m_actionPointIndex);
		}
		set
		{
			SetItem (m_actionPointIndex, value);
		}
	}

	public int crystal
	{
		get
		{
			return GetNumItem(m_crystalIndex);
		}
		set
		{
			SetItem(m_crystalIndex, value);
		}
	}

	public int cash
	{
		get
		{
			return GetNumItem(m_cashIndex);
		}
		set
		{
			SetItem(m_cashIndex, value);
		}
	}

	public int trainingToken
	{
		get
		{
			return GetNumItem(m_trainingTokenIndex);
		}
		set
		{
			SetItem(m_trainingTokenIndex, value);
		}
	}

	public int cleanUpToken
	{
		get
		{
			return GetNumItem(m_cleanupTokenIndex);
		}
		set
		{
			SetItem(m_cleanupTokenIndex, value);
		}
	}

	public int cleanUpTicket
	{
		get
		{
			return GetNumItem(m_cleanupTicket);
		}
		set
		{
			SetItem(m_cleanupTicket, value);
		}
	}

	public int actionPointPotion
	{
		get
		{
			return GetNumItem(m_actionPointPotionIndex);
		}
		set
		{
			SetItem(m_actionPointPotionIndex, value);
		}
	}

	public int skillStone
	{
		get
		{
			return GetNumItem(m_skillStoneIndex);
		}
		set
		{
			SetItem(m_skillStoneIndex, value);
		}
	}

	public bool IsNewItem(int itemIndex)
	{
		if(m_newItem.Contains(itemIndex))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Clears the new-item marks. They are also lost on restart, because they are not saved.
	/// </summary>
	public void ResetNewItem()
	{
		m_newItem.Clear();
	}
}
