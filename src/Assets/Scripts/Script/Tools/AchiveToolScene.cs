/*
 * Drives an achievement editing tool: it holds an editable copy of every achievement, lets an info
 * panel show and edit the selected one, and writes the whole set back to the achievement XML file.
 * Awake publishes the instance and loads all prefabs, and Start builds the working list and resets
 * the info panel. The selected entry is tracked by _currAchiveIndex and looked up by its enum name
 * as the dictionary key. The save, remove and add buttons act on that entry, and panel edits are
 * committed through SetData before saving.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class AchiveToolScene : FFMonoBehaviour
{
    private static AchiveToolScene instance = null;
    public static AchiveToolScene Instance
    {
        get    { return instance;        }
    }
    public AchiveIndex _currAchiveIndex { get; set; }

    public AchiveToolIndexPanel m_achiveInfo = null;

    public AchiveToolItemLoadPanel m_achiveItemLoadPanel = null;
    public AchiveToolQuestLoadPanel m_achiveQuestLoadPanel = null;

    /// <summary>
    /// Working copies keyed by the achievement index's enum name, so iteration and the saved file
    /// follow the string order of those names, not their numeric order.
    /// </summary>
    private SortedDictionary<string, AchiveScript> m_achiveList = new SortedDictionary<string, AchiveScript>();


    public override void Awake()
    {
        base.Awake();
        instance = this;
        ResourceManager.Instance.LoadAllPrefab();
    }

    void Start()
    {
        // Each index from None up to Max - 1 gets an entry; indexes without script data start as a
        // new script with only the index set, and the others start from CopyData of the loaded
        // script.
        for (AchiveIndex i = AchiveIndex.None; i < AchiveIndex.Max; ++i)
        {
            AchiveScript originalScript = ScriptManager.Instance.GetAchiveScript(i);
            AchiveScript script = new AchiveScript();

            if (originalScript == null)
            {
                script._achiveIndex = i;
            }
            else
            {
                script.CopyData(originalScript);
            }

            script._name = ScriptManager.Instance.GetText(i.ToString(), false);
            m_achiveList.Add(script._achiveIndex.ToString(), script);
        }

        Reset();
    }

    public void SaveButton()
    {
        // The selected entry is committed from the panel first so that its pending edits reach the
        // file.
        AchiveScript currData = GetCurrData();
        if (currData != null)
        {
            SetData(currData);
        }

        TextAsset textAsset = Resources.Load("GameData/AchiveScriptList") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);

        XmlNode rootNode = doc.SelectSingleNode("ROOT");
        // RemoveAll clears ROOT's children and attributes, so the file is rebuilt entirely from
        // m_achiveList, and entries dropped by RemoveButton no longer appear.
        rootNode.RemoveAll();

        foreach (var achivePair in m_achiveList)
        {
            AchiveScript achive = achivePair.Value;
            XmlElement achiveElement = doc.CreateElement("Achive");
            
            achiveElement.SetAttribute("AchiveIndex", achive._achiveIndex.ToString());

            for (int clearIndex = 0; clearIndex < achive._listAchive.Count; ++clearIndex)
            {
                SaveClearRewardData(ref doc, ref achiveElement, achive._listAchive[clearIndex]);
            }

            rootNode.AppendChild(achiveElement);
        }

        // Writes under Application.dataPath, which in the editor is the project's Assets folder,
        // replacing the resource file read above.
        doc.Save(Application.dataPath + "/Resources/GameData/AchiveScriptList.xml");
    }

    private void SaveClearRewardData( ref XmlDocument doc, ref XmlElement parentElement , AchiveList achiveList )
    {
        XmlElement achiveListElement = doc.CreateElement("AchiveList");
        achiveListElement.SetAttribute("Num", achiveList._num.ToString());
        // A quest index of 0 is not written, so that attribute is absent for such entries.
        if (achiveList._questIndex != 0)
        {
            achiveListElement.SetAttribute("QuestIndex", achiveList._questIndex.ToString());
        }

        // ItemList
        foreach (var itemPair in achiveList._clearReward._itemList)
        {
            XmlElement itemListElement = doc.CreateElement("ItemList");
            itemListElement.SetAttribute("ItemIndex", itemPair.Key.ToString());
            itemListElement.SetAttribute("ItemNum", itemPair.Value._num.ToString());

            achiveListElement.AppendChild(itemListElement);
        }
        parentElement.AppendChild(achiveListElement);
    }

    public void RemoveButton()
    {
        // Does nothing with no selection or when the entry is already gone; after removal the
        // selection is cleared and the panel reset.
        if (_currAchiveIndex == AchiveIndex.None)
            return;

        if (!m_achiveList.ContainsKey(_currAchiveIndex.ToString()))
            return;

        m_achiveList.Remove(_currAchiveIndex.ToString());

        _currAchiveIndex = AchiveIndex.None;

        Reset();
        return;
    }
	public void AddButton()
    {
        // Adding a row through the info panel is only allowed while an achievement is selected.
        if (_currAchiveIndex == AchiveIndex.None)
            return;

        m_achiveInfo.AddData(-1);
    }
    public void SaveData()
    {
        AchiveScript data = Instance.GetCurrData();
        if (data == null)
            return;

        SetData(data);
    }
    public AchiveScript GetCurrData()
    {
        // Returns null when the selection has no entry, for example after RemoveButton removed it.
        if (!m_achiveList.ContainsKey(_currAchiveIndex.ToString()))
            return null;

        return m_achiveList[_currAchiveIndex.ToString()];
    }
    public AchiveScript GetToolData(string key)
    {
        if (!m_achiveList.ContainsKey(key))
            return null;

        return m_achiveList[key];
    }
    public void ShowData(AchiveScript data)
    {
        m_achiveInfo.ShowData(data);
    }
    public void SetData(AchiveScript data)
    {
        m_achiveInfo.SetData(data);
    }
    public void Reset()
    {
        m_achiveInfo.Reset();
    }
    public SortedDictionary<string, AchiveScript> GetDataList()
    {
        return m_achiveList;
    }
}
