/*
 * Keeps the player's enhancement runes, each stored under its own binary entry
 * "EnhanceRuneData_{slot}" and listed by slot number in the "EnhanceRuneList" entry, with an
 * in-memory cache keyed by slot. Slot numbers come from a pool of 0 to 999: a slot is taken when a
 * rune is added and handed back when it is used up. FirstSettingAfterPlay must run before the add,
 * lookup and count methods, because it fills the pool and the cache from storage. GoogleSaveData
 * and GoogleLoadData turn the stored runes into XML and back, and loading replaces every stored
 * rune. Two repair passes keep main-status levels within a combined total of 10, both in the rune
 * store and in runes equipped on units.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class EnhanceRuneData
{
	/// <summary>
	/// Free slot numbers. They start in ascending order, and handed-back slots go on the end, so
	/// new runes reuse the lowest never-used numbers first.
	/// </summary>
	List<int> m_arrayIndexPool = new List<int>();
	/// <summary>
	/// Cached runes keyed by slot. The values are the same objects that the getters hand out, so an
	/// edit through them changes the cache but reaches storage only through SaveEnhanceRuneData.
	/// </summary>
	Dictionary<int, EnhanceRuneSaveData> m_enhanceRuneList = new Dictionary<int, EnhanceRuneSaveData>();

	public EnhanceRuneData()
	{
	}

	/// <summary>
	/// Rebuilds the pool and the cache from storage and prunes the stored slot list, which is why
	/// it must run before any rune is added or looked up.
	/// </summary>
	public void FirstSettingAfterPlay()
	{
		m_arrayIndexPool.Clear();

		for (int i = 0; i < 1000;++i)
		{
			m_arrayIndexPool.Add(i);
		}

		// The list is read before the repair passes run. Those passes rewrite only the rune files,
		// not the list, so this copy stays valid.
		List<int> enhanceRuneList = LoadEnhanceRuneList();
		m_enhanceRuneList.Clear();

		// The repairs run before the files are loaded into the cache, so the cached runes already
		// carry the clamped levels.
		CheckBugRune();
		CheckEquipBugRune();

		// The loop runs backwards so that RemoveAt does not shift entries that have not been
		// visited yet.
		for (int i = enhanceRuneList.Count - 1; i >= 0; --i)
		{
			EnhanceRuneSaveData data = LoadEnhanceRuneData(enhanceRuneList[i]);

			if(data == null)
			{
				enhanceRuneList.RemoveAt(i);
				continue;
			}

			// For a duplicate slot, the copy nearest the end of the list wins. For example,
			// [3,5,3] becomes [5,3].
			if(m_enhanceRuneList.ContainsKey(enhanceRuneList[i]))
			{
				enhanceRuneList.RemoveAt(i);
				continue;
			}

			// Each slot in use is taken out of the pool so that PopArrayIndex cannot hand it out
			// again.
			m_arrayIndexPool.Remove(enhanceRuneList[i]);
			m_enhanceRuneList.Add(enhanceRuneList[i], data);
		}

		// Writes the pruned list back, so missing and duplicate entries are gone from storage too.
		SaveEnhanceRuneList(enhanceRuneList);
	}

	/// <summary>
	/// Reads every rune from storage, not from the cache. It writes one child Rune element for
	/// each, holding its item index and grade, plus Main and Support children for the status slots
	/// that are filled, each tagged with its slot position.
	/// </summary>
	public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
	{
		XmlElement saveData = doc.CreateElement("Rune");
		List<int> dataList = LoadEnhanceRuneList();

		for (int i = 0; i < dataList.Count; ++i)
		{
			EnhanceRuneSaveData enhanceRuneData = LoadEnhanceRuneData(dataList[i]);

			XmlElement runeData = doc.CreateElement("Rune");
			runeData.SetAttribute("Array", i.ToString());
			runeData.SetAttribute("ItemIndex", enhanceRuneData._itemIndex.ToString());
			runeData.SetAttribute("ItemGrade", enhanceRuneData._itemGrade.ToString());

			for (int j = 0; j < enhanceRuneData._mainStatus.Length; ++j)
			{
				EnhanceRuneStatusData mainData = enhanceRuneData._mainStatus[j];
				if(mainData == null)
					continue;

				XmlElement mainStatus = doc.CreateElement("Main");
				mainStatus.SetAttribute("Array", j.ToString());
				mainStatus.SetAttribute("Status", mainData._status.ToString());
				mainStatus.SetAttribute("Level", mainData._level.ToString());

				runeData.AppendChild(mainStatus);
			}

			for (int j = 0; j < enhanceRuneData._supportStatus.Length; ++j)
			{
				EnhanceRuneStatusData supportData = enhanceRuneData._supportStatus[j];
				if(supportData == null)
					continue;

				XmlElement supportStatus = doc.CreateElement("Support");
				supportStatus.SetAttribute("Array", j.ToString());
				supportStatus.SetAttribute("Status", supportData._status.ToString());
				supportStatus.SetAttribute("Level", supportData._level.ToString());

				runeData.AppendChild(supportStatus);
			}

			saveData.AppendChild(runeData);
		}

		rootNode.AppendChild(saveData);
	}

	/// <summary>
	/// Replaces the stored runes with the ones in the XML. It first deletes every rune file named
	/// in the current list and then the list itself, so nothing from before survives. If there is
	/// no Rune node, the store is left empty.
	/// </summary>
	public void GoogleLoadData(XmlNode rootNode)
	{
		m_arrayIndexPool.Clear();

		for (int i = 0; i < 1000;++i)
		{
			m_arrayIndexPool.Add(i);
		}

		m_enhanceRuneList.Clear();

		// After the deletes below, this list is stale. The loop further down reads the list again
		// from storage, and that read creates a fresh empty list.
		List<int> dataList = LoadEnhanceRuneList();

		for (int i = 0; i < dataList.Count; ++i)
		{
			Util.DeleteBinaryFormat(string.Format ("EnhanceRuneData_{0}", dataList[i]));
		}

		Util.DeleteBinaryFormat ("EnhanceRuneList");

		XmlNode saveData = rootNode.SelectSingleNode ("Rune");
		if (saveData == null)
			return;

		for (int i = 0; i < saveData.ChildNodes.Count; ++i)
		{
			XmlNode runeData = saveData.ChildNodes[i];
			EnhanceRuneSaveData enhanceRuneData = new EnhanceRuneSaveData();
			int arrayIndex = 0;

			foreach (XmlAttribute attribute in runeData.Attributes)
			{
				switch(attribute.Name)
				{
				case "Array":
					arrayIndex = int.Parse(attribute.Value);
					break;
				case "ItemIndex":
					enhanceRuneData._itemIndex = int.Parse(attribute.Value);
					break;
				case "ItemGrade":
					enhanceRuneData._itemGrade = (ItemGrade)System.Enum.Parse(typeof(ItemGrade), attribute.Value);
					break;
				default:
					Debug.LogError("No Name!!!");
					break;
				}
			}

			// The Array attribute places each status in its slot. If the attribute is absent, the
			// status goes into slot 0. Child names other than Main and Support are ignored.
			for (int j = 0; j < runeData.ChildNodes.Count; ++j)
			{
				XmlNode statusData = runeData.ChildNodes[j];
				switch(statusData.Name)
				{
				case "Main":
					{
						int statusArray = 0;
						EnhanceRuneStatusData mainStatusData = new EnhanceRuneStatusData();

						foreach (XmlAttribute attribute in statusData.Attributes)
						{
							switch(attribute.Name)
							{
							case "Array":
								statusArray = int.Parse(attribute.Value);
								break;
							case "Status":
								mainStatusData._status = (EnhanceStatusIndex)System.Enum.Parse(typeof(EnhanceStatusIndex), attribute.Value);
								break;
							case "Level":
								mainStatusData._level = int.Parse(attribute.Value);
								break;
							default:
								Debug.LogError("No Name!!!");
								break;
							}
						}

						enhanceRuneData._mainStatus[statusArray] = mainStatusData;
					}
					break;
				case "Support":
					{
						int statusArray = 0;
						EnhanceRuneStatusData supportStatusData = new EnhanceRuneStatusData();

						foreach (XmlAttribute attribute in statusData.Attributes)
						{
							switch(attribute.Name)
							{
							case "Array":
								statusArray = int.Parse(attribute.Value);
								break;
							case "Status":
								supportStatusData._status = (EnhanceStatusIndex)System.Enum.Parse(typeof(EnhanceStatusIndex), attribute.Value);
								break;
							case "Level":
								supportStatusData._level = int.Parse(attribute.Value);
								break;
							default:
								Debug.LogError("No Name!!!");
								break;
							}
						}

						enhanceRuneData._supportStatus[statusArray] = supportStatusData;
					}
					break;
				}
			}

			// Each rune is persisted as soon as it is parsed. The list is read again and saved for
			// every rune, so storage stays consistent if a later rune fails to parse.
			m_arrayIndexPool.Remove(arrayIndex);
			SaveEnhanceRuneData(arrayIndex, enhanceRuneData);
			dataList = LoadEnhanceRuneList();
			dataList.Add(arrayIndex);
			SaveEnhanceRuneList(dataList);

			m_enhanceRuneList.Add(arrayIndex, enhanceRuneData);
		}
	}

	public void SaveEnhanceRuneList(List<int> enhanceRuneList)
	{
		Util.SaveBinaryFormat ("EnhanceRuneList", enhanceRuneList);
	}

	/// <summary>
	/// If no list is stored yet, an empty one is created and saved, so callers never get null.
	/// </summary>
	public List<int> LoadEnhanceRuneList()
	{
		object loadObject = Util.LoadBinaryFormat("EnhanceRuneList");

		if(loadObject == null)
		{
			List<int> list = new List<int>();

			SaveEnhanceRuneList(list);
			return list;
		}

		return (List<int>)loadObject;
	}

	public void SaveEnhanceRuneData(int arrayIndex, EnhanceRuneSaveData saveData)
	{
		Util.SaveBinaryFormat (string.Format("EnhanceRuneData_{0}", arrayIndex), saveData);
	}

	public EnhanceRuneSaveData LoadEnhanceRuneData(int arrayIndex)
	{
		object loadObject = Util.LoadBinaryFormat(string.Format("EnhanceRuneData_{0}", arrayIndex));

		if(loadObject == null)
			return null;

		return (EnhanceRuneSaveData)loadObject;
	}

	public void DeleteEnhanceRuneData(int itemIndex)
	{
		Util.DeleteBinaryFormat (string.Format("EnhanceRuneData_{0}", itemIndex));
	}

	/// <summary>
	/// Does nothing and returns -1 while a quest is being replayed. Otherwise it stores a new copy
	/// of the rune and returns its slot.
	/// </summary>
	public int AddEnhanceRune(EnhanceRuneSaveData runeData)
	{
		if(QuestManager.Instance && QuestManager.Instance.replayQuest)
			return -1;

		int arrayIndex = PopArrayIndex();

		// The saved record is built from new status objects, so it does not share any with the
		// caller's runeData. Slots that are null or hold None are left empty.
		EnhanceRuneSaveData saveData = new EnhanceRuneSaveData();
		saveData._itemIndex = runeData._itemIndex;
		saveData._itemGrade = runeData._itemGrade;

		for (int i = 0; i < runeData._mainStatus.Length; ++i)
		{
			if(runeData._mainStatus[i] == null)
				continue;

			if(runeData._mainStatus[i]._status == EnhanceStatusIndex.None)
				continue;

			EnhanceRuneStatusData data = new EnhanceRuneStatusData();
			data._status = runeData._mainStatus[i]._status;
			data._level = runeData._mainStatus[i]._level;

			saveData._mainStatus[i] = data;
		}

		for (int i = 0; i < runeData._supportStatus.Length; ++i)
		{
			if(runeData._supportStatus[i] == null)
				continue;

			if(runeData._supportStatus[i]._status == EnhanceStatusIndex.None)
				continue;

			EnhanceRuneStatusData data = new EnhanceRuneStatusData();
			data._status = runeData._supportStatus[i]._status;
			data._level = runeData._supportStatus[i]._level;

			saveData._supportStatus[i] = data;
		}

		// The rune file is written first, then the slot list, then the cache. After that, the
		// player data and listeners are told that one of the item was gained.
		SaveEnhanceRuneData(arrayIndex, saveData);
		List<int> runeDataList = LoadEnhanceRuneList();
		runeDataList.Add(arrayIndex);
		SaveEnhanceRuneList(runeDataList);		
		m_enhanceRuneList.Add(arrayIndex, saveData);

		UserInfo.Instance.playerData.GainItem(runeData._itemIndex, 1);
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.GainItem);

		return arrayIndex;
	}

	/// <summary>
	/// Builds a rune with one main status at the given level. A support status is added only when
	/// one is given, always at level 2, in support slot 0.
	/// </summary>
	public int AddEnhanceRune(int itemIndex, EnhanceStatusIndex mainStatus, EnhanceStatusIndex supportIndex, ItemGrade grade, int level = 0)
	{
		if(QuestManager.Instance && QuestManager.Instance.replayQuest)
			return -1;

		int arrayIndex = PopArrayIndex();

		EnhanceRuneSaveData saveData = new EnhanceRuneSaveData();
		saveData._itemIndex = itemIndex;
		saveData._itemGrade = grade;
		EnhanceRuneStatusData statusData = new EnhanceRuneStatusData();
		statusData._status = mainStatus;
		statusData._level = level;
		saveData._mainStatus[0] = statusData;

		if(supportIndex != EnhanceStatusIndex.None)
		{
			EnhanceRuneStatusData supportData = new EnhanceRuneStatusData();
			supportData._status = supportIndex;
			supportData._level = 2;
			saveData._supportStatus[0] = supportData;
		}

		SaveEnhanceRuneData(arrayIndex, saveData);
		List<int> runeDataList = LoadEnhanceRuneList();
		runeDataList.Add(arrayIndex);
		SaveEnhanceRuneList(runeDataList);		
		m_enhanceRuneList.Add(arrayIndex, saveData);

		UserInfo.Instance.playerData.GainItem(itemIndex, 1);
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.GainItem);

		return arrayIndex;
	}

	/// <summary>
	/// Returns null for a slot that is not cached. It never falls back to storage.
	/// </summary>
	public EnhanceRuneSaveData GetEnhanceRuneSaveData(int arrayIndex)
	{
		if(!m_enhanceRuneList.ContainsKey(arrayIndex))
			return null;

		return m_enhanceRuneList[arrayIndex];
	}

	/// <summary>
	/// Unlike EnhanceRuneLevelUp, this falls back to the stored file when the slot is not cached.
	/// In that case only the file is updated, not the cache.
	/// </summary>
	public void EnhanceRuneStrengthen(int arrayIndex)
	{
		EnhanceRuneSaveData saveData = GetEnhanceRuneSaveData(arrayIndex) ?? LoadEnhanceRuneData(arrayIndex);
		if(saveData == null)
			return;

		saveData._mainStatus[0]._level++;
		SaveEnhanceRuneData(arrayIndex, saveData);
	}

	/// <summary>
	/// Removes a rune entirely: it drops the slot from the stored list, deletes its file, returns
	/// the slot to the pool and evicts it from the cache. It checks the stored list, not the cache,
	/// and returns false for a slot that is not listed.
	/// </summary>
	public bool UseItem(int arrayIndex)
	{
		List<int> enhanceRuneIndexList = LoadEnhanceRuneList();

		if(!enhanceRuneIndexList.Contains(arrayIndex))
			return false;

		enhanceRuneIndexList.Remove(arrayIndex);
		SaveEnhanceRuneList(enhanceRuneIndexList);
		DeleteEnhanceRuneData(arrayIndex);
		ReturnArrayIndex(arrayIndex);
		m_enhanceRuneList.Remove(arrayIndex);
		return true;
	}

	public void EnhanceRuneLevelUp(int arrayIndex)
	{
		EnhanceRuneSaveData saveData = GetEnhanceRuneSaveData(arrayIndex);

		if(saveData == null)
			return;

		saveData._mainStatus[0]._level++;
		SaveEnhanceRuneData(arrayIndex, saveData);
	}

	public int GetTotalNum()
	{
		return m_enhanceRuneList.Count;
	}

	/// <summary>
	/// Returns the live dictionary, so changes made through it alter the cache directly.
	/// </summary>
	public Dictionary<int, EnhanceRuneSaveData> GetEnhanceRuneList()
	{
		return m_enhanceRuneList;
	}

	/// <summary>
	/// Takes the lowest slot at the front of the pool. If all 1000 slots are in use, the pool is
	/// empty and indexing it throws ArgumentOutOfRangeException.
	/// </summary>
	public int PopArrayIndex()
	{
		int outIndex = m_arrayIndexPool[0];
		m_arrayIndexPool.RemoveAt(0);
		return outIndex;
	}

	/// <summary>
	/// A slot already in the pool is logged and not added twice. The others go on the end. For
	/// example, with a pool of [5,6,...], handing back 2 leaves 5 as the next slot popped.
	/// </summary>
	public void ReturnArrayIndex(int returnIndex)
	{
		if(m_arrayIndexPool.Contains(returnIndex))
		{
			Debug.LogError(string.Format("이미 있는 룬 배열 인덱스{0}", returnIndex));
			return;
		}

		m_arrayIndexPool.Add(returnIndex);
	}

	/// <summary>
	/// Repairs stored runes in place and rewrites only the files it changed. Runes whose file is
	/// missing, or whose first main slot is empty, are skipped.
	/// </summary>
	public void CheckBugRune()
	{
		List<int> enhanceRuneList = LoadEnhanceRuneList();

		for (int i = enhanceRuneList.Count - 1; i >= 0; --i)
		{
			EnhanceRuneSaveData enhanceRuneData = LoadEnhanceRuneData(enhanceRuneList[i]);

			if(enhanceRuneData == null)
				continue;

			if(enhanceRuneData._mainStatus[0] == null)
				continue;

			bool isChanged = false;
			// If the first main level is above 10, it is cut to 10 and the second main slot is
			// cleared. Otherwise, if the two levels together exceed 10, the second is lowered. For
			// example, levels 7 and 5 become 7 and 3.
			if(enhanceRuneData._mainStatus[0]._level > 10)
			{
				enhanceRuneData._mainStatus[0]._level = 10;
				enhanceRuneData._mainStatus[1] = null;
				isChanged = true;
			}
			else if(enhanceRuneData._mainStatus[1] != null && enhanceRuneData._mainStatus[0]._level + enhanceRuneData._mainStatus[1]._level > 10)
			{
				enhanceRuneData._mainStatus[1]._level = 10 - enhanceRuneData._mainStatus[0]._level;
				isChanged = true;
			}

			if(isChanged)
			{
				SaveEnhanceRuneData(enhanceRuneList[i], enhanceRuneData);
			}
		}
	}

	/// <summary>
	/// Applies the same level repair to the rune copies held in each unit's equipment. A unit's
	/// equipment is saved back only if one of its runes changed.
	/// </summary>
	public void CheckEquipBugRune()
	{
		List<int> unitList = UserInfo.Instance.teamData.LoadUnitList();

		for (int i = 0; i < unitList.Count; ++i)
		{
			EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(unitList[i]);
			bool isSaveEquip = false;
			for (int j = equipData._equipData.Length - 1; j >= 0; --j)
			{
				EnhanceRuneSaveData enhanceRuneData = equipData._equipData[j];

				if(enhanceRuneData == null)
					continue;

				if(enhanceRuneData._mainStatus[0] == null)
					continue;

				if(enhanceRuneData._mainStatus[0]._level > 10)
				{
					enhanceRuneData._mainStatus[0]._level = 10;
					enhanceRuneData._mainStatus[1] = null;
					isSaveEquip = true;
				}
				else if(enhanceRuneData._mainStatus[1] != null && enhanceRuneData._mainStatus[0]._level + enhanceRuneData._mainStatus[1]._level > 10)
				{
					enhanceRuneData._mainStatus[1]._level = 10 - enhanceRuneData._mainStatus[0]._level;
					isSaveEquip = true;
				}

				equipData._equipData[j] = enhanceRuneData;
			}

			if(isSaveEquip)
				UserInfo.Instance.teamData.SaveEquipData(unitList[i], equipData);
		}
	}
}
