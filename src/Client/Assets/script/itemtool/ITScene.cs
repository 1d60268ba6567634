using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ITScene : FFMonoBehaviour
{
	private static ITScene instance;

	SortedDictionary<string, ItemScript> m_itemList = new SortedDictionary<string, ItemScript>();
	List<int> m_itemIndexPool = new List<int>();
	string m_currItemIndexName = string.Empty;

	public ITItemInfo m_itemInfo;
	public ITAddPanel m_addPanel;
	public ITLoadPanel m_loadPanel;

	public static ITScene Instance { get { return instance; } }

	public override void Awake()
	{
		base.Awake();

		instance = this;

		ResourceManager.Instance.LoadAllPrefab();

		//인덱스풀 생성
		for(int i=1; i<10000; ++i)
		{
			m_itemIndexPool.Add(i);
		}
	}

	void Start()
	{
		//아이템정보 불러오기
		foreach(ItemScript itemScript in ScriptManager.Instance.GetItemScriptList().Values)
		{
			ItemScript copyData = new ItemScript();
			copyData.CopyData(itemScript);
			m_itemList.Add(copyData._itemIndexName, copyData);

			m_itemIndexPool.Remove(copyData._itemIndex);
		}
	}

	void LoadButton()
	{
		if(m_itemList.Count == 0)
		{
			return;
		}

		m_currItemIndexName = string.Empty;
		m_itemInfo.Reset();
		m_loadPanel.OpenPanel();
	}

	void AddButton()
	{
		m_currItemIndexName = string.Empty;
		m_itemInfo.Reset();
		m_addPanel.OpenPanel();
	}

	public void RemoveButton()
	{
		if(!m_itemList.ContainsKey(m_currItemIndexName))
		{
			return;
		}

		m_itemList.Remove(m_currItemIndexName);

		m_currItemIndexName = string.Empty;
		m_itemInfo.Reset();
	}

	public void SaveButton()
	{
		//데이터를 먼저 한번 저장한 후에
		m_itemInfo.SaveData();

		//파일에 저장 (ItemScript.LoadScript 형식)
		XmlDocument doc = new XmlDocument();
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
		XmlNode root = doc.AppendChild(doc.CreateElement("ROOT"));

		foreach(ItemScript item in m_itemList.Values)
		{
			XmlElement element = doc.CreateElement("Item");
			element.SetAttribute("Index", string.Format("{0}", item._itemIndex));
			element.SetAttribute("IndexName", item._itemIndexName);
			element.SetAttribute("EnableSell", string.Format("{0}", item._enableSell));
			element.SetAttribute("Type", string.Format("{0}", item._itemType));
			element.SetAttribute("DropType", string.Format("{0}", item._dropType));
			element.SetAttribute("DontRemove", string.Format("{0}", item._dontRemove));
			element.SetAttribute("Price", string.Format("{0}", item._price));
			element.SetAttribute("SkillIndex", string.Format("{0}", item._skillIndex));
			element.SetAttribute("Icon", item._icon);
			element.SetAttribute("NextGradeItem", string.Format("{0}", item._nextGradeItem));
			element.SetAttribute("EnableUse", string.Format("{0}", item._enableUse));
			element.SetAttribute("ActionType", string.Format("{0}", item._actionType));

			root.AppendChild(element);
		}

		doc.Save(Application.dataPath + "/Resources/GameData/ItemScriptList.xml");
	}

	public void SelectData(string itemIndexName)
	{
		if(!m_itemList.ContainsKey(itemIndexName))
		{
			return;
		}

		ItemScript itemScript = m_itemList[itemIndexName];

		m_currItemIndexName = itemScript._itemIndexName;
		m_itemInfo.ShowData(ref itemScript);
	}

	public void AddData(int itemIndex, string itemIndexName)
	{
		if(m_itemList.ContainsKey(itemIndexName))
		{
			Debug.Log(string.Format("Item Duplicate!! IndexName={0}", itemIndexName));
			return;
		}

		m_currItemIndexName = itemIndexName;

		ItemScript itemScript = new ItemScript();
		itemScript.Reset();

		itemScript._itemIndex		= itemIndex;
		itemScript._itemIndexName	= itemIndexName;
		itemScript._itemName		= ScriptManager.Instance.GetText(itemIndexName, false);
		if(itemScript._itemName == null)
		{
			// 텍스트가 아직 없으면 목록에 인덱스 이름으로 보인다.
			itemScript._itemName = itemIndexName;
		}

		m_itemList.Add(itemIndexName, itemScript);

		m_itemInfo.ShowData(ref itemScript);
	}

	public int GenerateIndex()
	{
		int itemIndex = m_itemIndexPool[0];
		m_itemIndexPool.RemoveAt(0);

		return itemIndex;
	}

	public ItemScript GetCurrItemData()
	{
		return GetItemData(m_currItemIndexName);
	}

	public ItemScript GetItemData(string key)
	{
		if(!m_itemList.ContainsKey(key))
		{
			return null;
		}

		return m_itemList[key];
	}

	public SortedDictionary<string, ItemScript> GetItemdataList()
	{
		return m_itemList;
	}
}
