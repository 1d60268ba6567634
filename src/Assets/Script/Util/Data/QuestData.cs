/*
 * Tracks quest progress in three stored collections: ready quest indices, removed quest indices,
 * and executing quests keyed by index with complete and confirm flags. FirstSettingAfterPlay must
 * run first, because it fills the cached fields that the Is*, Get* and XML methods read. Most
 * mutators reload a collection through its Load method, change it and write it back through the
 * matching Save method, so the cache follows storage after each change. GoogleSaveData writes the
 * collections as children of a Quest element, and GoogleLoadData rebuilds them from that element
 * by calling the same mutators.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class QuestData
{
	/// <summary>
	/// Quest indices that appear more than once in the removed list. FirstSettingAfterPlay fills it
	/// and nothing here clears it, so each call appends again.
	/// </summary>
	public List<int> m_duplicateQuestReward = new List<int> ();

	private List<int> m_removeQuestList;
	
	Dictionary<int, ExcuteQuestSaveData> m_excuteQuestList;

	private List<int> m_readyQuestList;

	public QuestData ()
	{
	}
	
	public void FirstSettingAfterPlay ()
	{
		m_removeQuestList = LoadRemoveQuestList ();
		
		List<int> tempList = new List<int> ();
		// Every occurrence after the first is recorded. A removed list of [5, 7, 5, 5] leaves
		// tempList as [5, 7] and adds 5 twice to m_duplicateQuestReward.
		for (int i = 0; i < m_removeQuestList.Count; i++) {
			if (tempList.Contains (m_removeQuestList [i])) {
				m_duplicateQuestReward.Add (m_removeQuestList [i]);
			} else {
				tempList.Add (m_removeQuestList [i]);
			}
		}
		
		tempList.Clear ();
		tempList = null;
		
		m_excuteQuestList = LoadExcuteQuestList ();
		m_readyQuestList = LoadReadyQuestList ();
	}

	public void GoogleSaveData (ref XmlDocument doc, ref XmlNode rootNode)
	{
		XmlElement QuestNode = doc.CreateElement ("Quest");
		// The flag comes from storage rather than a cached field, and a missing value reads as
		// true.
		QuestNode.SetAttribute ("EnableReset", LoadEnableResetDailyQuest ().ToString ());
		
		for (int i = 0; i < m_readyQuestList.Count; i++) {
			XmlElement newNode = doc.CreateElement ("Ready");
			newNode.SetAttribute ("Index", m_readyQuestList [i].ToString ());
			QuestNode.AppendChild (newNode);
		}
		for (int i = 0; i < m_removeQuestList.Count; i++) {
			XmlElement newNode = doc.CreateElement ("Remove");
			newNode.SetAttribute ("Index", m_removeQuestList [i].ToString ());
			QuestNode.AppendChild (newNode);
		}
		
		// Children are written in the order Ready, Remove, Excute. GoogleLoadData walks them in
		// document order, so removals run before executing quests are added back.
		Dictionary<int, ExcuteQuestSaveData>.Enumerator e = m_excuteQuestList.GetEnumerator ();
		while (e.MoveNext ()) {
			XmlElement newNode = doc.CreateElement ("Excute");
			
			newNode.SetAttribute ("Index", e.Current.Value._questIndex.ToString ());
			newNode.SetAttribute ("Complete", e.Current.Value._complete.ToString ());
			newNode.SetAttribute ("Confirm", e.Current.Value._confirm.ToString ());
			QuestNode.AppendChild (newNode);
		}
		
		rootNode.AppendChild (QuestNode);
	}

	public void GoogleLoadData (XmlNode rootNode)
	{
		// With these keys gone, the Load calls below take their null branch and store fresh empty
		// collections, so the XML replaces local data instead of merging into it.
		Util.DeleteBinaryFormat ("ReadyQuestList");
		Util.DeleteBinaryFormat ("RemoveQuestList");
		Util.DeleteBinaryFormat ("ExcuteQuestList");
		
		m_readyQuestList = LoadReadyQuestList ();
		m_removeQuestList = LoadReadyQuestList ();
		m_excuteQuestList = LoadExcuteQuestList ();
				
		XmlNode QuestNode = rootNode.SelectSingleNode ("Quest");
		
		// Without a Quest element, the collections stay as they were just loaded.
		if (QuestNode == null) {
			return;
		}
		
		foreach (XmlAttribute xa in QuestNode.Attributes) {
			switch (xa.Name) {
			case "EnableReset":
				SaveEnableResetDailyQuest (bool.Parse (xa.Value));
				break;
			default:
				Debug.LogError ("No Name!!!");
				break;
			}
		}
		
		for (int i = 0; i < QuestNode.ChildNodes.Count; i++) {
			XmlNode xn = QuestNode.ChildNodes [i];
			switch (xn.Name) {
			case "Ready":
				foreach (XmlAttribute xa in xn.Attributes) {
					switch (xa.Name) {
					case "Index":
						AddReadyQuest (int.Parse (xa.Value));
						break;
					default:
						Debug.LogError ("No Name!!!");
						break;
					}
				}
				break;
			case "Remove":
				foreach (XmlAttribute xa in xn.Attributes) {
					switch (xa.Name) {
					case "Index":
						// RemoveQuest appends to the removed list and drops any executing entry
						// with the same index, saving to storage each time.
						RemoveQuest (int.Parse (xa.Value));
						break;
					default:
						Debug.LogError ("No Name!!!");
						break;
					}
				}
				break;
			case "Excute":
				// Attributes missing from the node keep these defaults, so an Excute node without
				// Index is added under key 0.
				int newIndex = 0;
				bool complete = false;
				bool confirm = false;
				foreach (XmlAttribute xa in xn.Attributes) {
					switch (xa.Name) {
					case "Index":
						newIndex = int.Parse (xa.Value);
						break;
					case "Complete":
						complete = bool.Parse (xa.Value);
						break;
					case "Confirm":
						confirm = bool.Parse (xa.Value);
						break;
					default:
						Debug.LogError ("No Name!!!");
						break;
					}
				}
				AddExcuteQuest (newIndex, complete, confirm);
				break;
			default:
				break;
			}
		}
	}
	
	public void SaveEnableResetDailyQuest (bool enable)
	{
		Util.SaveBinaryFormat ("EnableResetDailyQuest", enable);
	}
	
	public bool LoadEnableResetDailyQuest ()
	{
		object obj = Util.LoadBinaryFormat ("EnableResetDailyQuest");
		// A missing flag is stored as true so that later loads find it.
		if (obj == null) {
			SaveEnableResetDailyQuest (true);
			return true;
		} else {
			return (bool)obj;
		}
	}
	
	public void SaveRemoveQuestList (List<int> list)
	{
		Util.SaveBinaryFormat ("RemoveQuestList", list);
		// Only this Save method also updates its cache field. The ready and executing Save methods
		// leave their fields to the caller.
		m_removeQuestList = list;
	}
	
	public List<int> LoadRemoveQuestList ()
	{
		object obj = Util.LoadBinaryFormat ("RemoveQuestList");
		if (obj == null) {
			List<int > list = new List<int> ();
			SaveRemoveQuestList (list);
			return list;
		} else {
			return (List<int>)obj;
		}
	}
	
	public void SaveExcuteQuestList (Dictionary<int, ExcuteQuestSaveData> list)
	{
		Util.SaveBinaryFormat ("ExcuteQuestList", list);
	}
	
	public Dictionary<int, ExcuteQuestSaveData> LoadExcuteQuestList ()
	{
		object obj = Util.LoadBinaryFormat ("ExcuteQuestList");
		if (obj == null) {
			Dictionary<int, ExcuteQuestSaveData>list = new Dictionary<int, ExcuteQuestSaveData> ();
			SaveExcuteQuestList (list);
			return list; 
		} else {
			return (Dictionary<int, ExcuteQuestSaveData>)obj;
		}
	}
	
	public void SaveReadyQuestList (List<int> list)
	{
		Util.SaveBinaryFormat ("ReadyQuestList", list);
	}
	
	public List<int> LoadReadyQuestList ()
	{
		object obj = Util.LoadBinaryFormat ("ReadyQuestList");
		if (obj == null) {
			List<int > list = new List<int> ();
			SaveReadyQuestList (list);
			return list;
		} else {
			return (List<int>)obj;
		}
	}

	public void ConfirmQuest (int index)
	{
		// The key is checked against the cached dictionary, then the dictionary is reloaded before
		// the flag is set and saved.
		if (!m_excuteQuestList.ContainsKey (index)) {
			Debug.Log (string.Format ("ConfirmQuest Index is Invalid Key! {0}", index));
			return;
		}
		
		m_excuteQuestList = LoadExcuteQuestList ();
		m_excuteQuestList [index]._confirm = true;
		SaveExcuteQuestList (m_excuteQuestList);
	}

	public void CompleteQuest (int index)
	{
		if (!m_excuteQuestList.ContainsKey (index)) {
			Debug.Log (string.Format ("CompleteQuest Index is Invalid Key! {0}", index));
			return;
		}
		
		m_excuteQuestList = LoadExcuteQuestList ();
		m_excuteQuestList [index]._complete = true;
		SaveExcuteQuestList (m_excuteQuestList);
		
		// The player's completed-quest counter goes up only when the index is an executing quest.
		UserInfo.Instance.playerData.numCompleteQuest++;
	}
	
	public void RemoveQuest (string indexName)
	{
		int index = Util.ChangeFromQuestNameToQuestIndex (indexName);
		RemoveQuest (index);
	}
	
	public void RemoveQuest (int index)
	{
		// The index is appended even if it is already present, which is how the duplicates counted
		// in FirstSettingAfterPlay arise.
		m_removeQuestList = LoadRemoveQuestList ();
		m_removeQuestList.Add (index);
		SaveRemoveQuestList (m_removeQuestList);
		
		m_excuteQuestList = LoadExcuteQuestList ();
		if (m_excuteQuestList.ContainsKey (index)) {
			m_excuteQuestList.Remove (index);
			SaveExcuteQuestList (m_excuteQuestList);
		}
	}

	/// <summary>
	/// Returns the live cached list, so changes made by the caller act on this object's state.
	/// </summary>
	public List<int> GetRemoveQuestList ()
	{
		return m_removeQuestList;
	}
	
	/// <summary>
	/// List.Remove drops only the first occurrence, so [5, 7, 5] becomes [7, 5] and is saved.
	/// </summary>
	public void RemoveDailyQuest (int index)
	{
		m_removeQuestList = LoadRemoveQuestList ();
		if (!m_removeQuestList.Contains (index)) {
			return;
		}
		m_removeQuestList.Remove (index);
		SaveRemoveQuestList (m_removeQuestList);
	}
	
	public void RemoveReadyQuest (int questIndex)
	{
		m_readyQuestList = LoadReadyQuestList ();
		if (!m_readyQuestList.Contains (questIndex)) {
			Debug.Log (string.Format ("RemoveReadyQuest Index is Invalid Key! {0}", questIndex));
			return;
		}
		
		m_readyQuestList.Remove (questIndex);
		SaveReadyQuestList (m_readyQuestList);
	}

	public void AddExcuteQuest (int index)
	{
		m_excuteQuestList = LoadExcuteQuestList ();
		if (m_excuteQuestList.ContainsKey (index)) {
			Debug.Log (string.Format ("AddExcuteQuest Index is Duplicate! {0}", index));
			return;
		}
		
		ExcuteQuestSaveData newData = new ExcuteQuestSaveData ();
		newData._questIndex = index;
		newData._complete = false;
		newData._confirm = false;
		
		m_excuteQuestList.Add (index, newData);
		SaveExcuteQuestList (m_excuteQuestList);
	}

	/// <summary>
	/// Unlike the one-argument overload, this one adds to the cached dictionary without reloading
	/// it or checking the key first.
	/// </summary>
	public void AddExcuteQuest (int index, bool complete, bool confirm)
	{
		ExcuteQuestSaveData newData = new ExcuteQuestSaveData ();
		newData._questIndex = index;
		newData._complete = complete;
		newData._confirm = confirm;
		
		m_excuteQuestList.Add (index, newData);
		SaveExcuteQuestList (m_excuteQuestList);
	}

	public void AddReadyQuest (int index)
	{
		m_readyQuestList = LoadReadyQuestList ();
		if (m_readyQuestList.Contains (index)) {
			Debug.Log (string.Format ("AddReadyQuest Index is Duplicate! {0}", index));
			return;
		}
		
		m_readyQuestList.Add (index);
		SaveReadyQuestList (m_readyQuestList);
	}
	
	public bool IsRemoveQuest (int index)
	{
		if (m_removeQuestList.Contains (index)) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// An executing entry decides the result. Otherwise a removed quest counts as complete, and any
	/// other index counts as not complete.
	/// </summary>
	public bool IsCompleteQuest (int index)
	{
		if (m_excuteQuestList.ContainsKey (index)) {
			return m_excuteQuestList [index].complete;
		}
		
		if (m_removeQuestList.Contains (index)) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Uses the same precedence as IsCompleteQuest, but reads the confirm flag.
	/// </summary>
	public bool IsConfirmQuest (int index)
	{
		if (m_excuteQuestList.ContainsKey (index)) {
			return m_excuteQuestList [index].confirm;
		}

		if (m_removeQuestList.Contains (index)) {
			return true;
		}
		
		return false;
	}

	public bool IsExcuteQuest (int index)
	{
		if (m_excuteQuestList.ContainsKey (index)) {
			return true;
		}
		return false;
	}

	public bool IsReadyQuest (int index)
	{
		if (m_readyQuestList.Contains (index)) {
			return true;
		}
		return false;
	}
	
	public Dictionary<int, ExcuteQuestSaveData> GetExcuteQuestList ()
	{
		return m_excuteQuestList;
	}

	public List<int> GetReadyQuestList ()
	{
		return m_readyQuestList;
	}

	/// <summary>
	/// Reads and writes storage on every access instead of using a cached field.
	/// </summary>
	public bool enableResetDailyQuest {
		get { return LoadEnableResetDailyQuest (); }
		set { SaveEnableResetDailyQuest (value); }
	}

}
