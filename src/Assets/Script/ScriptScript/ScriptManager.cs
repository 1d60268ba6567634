/*
 * Loads the game's data tables and localized text once, in Awake, and then answers lookups from
 * other game code through the static Instance. Each table is read from Resources by its own loader
 * and stored in dictionaries owned here. Units, skills, items, stages and quests are kept in
 * several parallel views: by numeric index, by a sorted index name, and by category or type where
 * one exists. The chosen language is saved in a binary save slot and is read back at startup.
 * Changing it reloads those multi-view tables, and GetText uses it to pick each string, falling
 * back to Korean.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

//유닛스크립트 로드는 UnitScript, 스킬 스크립트 로드는 SkillScript, 기타 스크립트들은 ScriptManager에서 담당한다.
//스킬,유닛,기타 스크립트 로드 및 세이브 관련을 관계해주는 클래스..
public class ScriptManager : FFMonoBehaviour
{
    /// <summary>
    /// Assigned only in Awake, so Instance is null until a ScriptManager has woken, and a later
    /// instance's Awake replaces the earlier one.
    /// </summary>
    private static ScriptManager instance;              // 싱글톤

    /// <summary>
    /// The three unit views are filled by one UnitScript.LoadUnitScript call and cleared together
    /// in SaveLanguageData, so they should only be changed as a set.
    /// </summary>
    Dictionary<int, UnitScript> m_unitScriptList = new Dictionary<int, UnitScript>();   //유닛 스크립트
    SortedDictionary<string, UnitScript> m_unitScriptListByIndexName = new SortedDictionary<string, UnitScript>();   //유닛 스크립트
    Dictionary<UnitCategory1, List<UnitScript>> m_unitScriptListByCategory = new Dictionary<UnitCategory1, List<UnitScript>>();   //유닛 스크립트

    /// <summary>
    /// Filled by reference in a single SkillScript.LoadSkillScript call, together with the sorted
    /// by-name view below.
    /// </summary>
    Dictionary<int, SkillScript> m_skillScriptList = new Dictionary<int, SkillScript>();   //스킬 스크립트
    SortedDictionary<string, SkillScript> m_skillScriptListByIndexName = new SortedDictionary<string, SkillScript>();   //스킬 스크립트

    /// <summary>
    /// Per unit index, an array of level data where grade N is stored at element N-1 (see
    /// GetLevelData).
    /// </summary>
    Dictionary<int, UnitLevelData[]> m_levelDataList = new Dictionary<int, UnitLevelData[]>(); //전체 CsvLevelData
    Dictionary<int, LevelExpTable> m_levelExpTable = new Dictionary<int, LevelExpTable>(); //전체 Exp Table

    // Item
    Dictionary<ItemDropType, List<ItemScript>> m_itemScriptListByGrade = new Dictionary<ItemDropType, List<ItemScript>>();
    /// <summary>
    /// The four item views are filled together by ItemScript.LoadScript and cleared together on a
    /// language change.
    /// </summary>
    Dictionary<ItemType, List<ItemScript>> m_itemScriptListByType = new Dictionary<ItemType, List<ItemScript>>();
    Dictionary<int, ItemScript> m_itemScriptList = new Dictionary<int, ItemScript>();
    SortedDictionary<string, ItemScript> m_itemScriptListByIndexName = new SortedDictionary<string, ItemScript>();

    // Stage
    Dictionary<StageType, List<StageScript>> m_stageScriptListByType = new Dictionary<StageType, List<StageScript>>();
    /// <summary>
    /// Stage views by index and by index name, filled with the by-type view in one
    /// StageScript.LoadScript call.
    /// </summary>
    Dictionary<int, StageScript> m_stageScriptList = new Dictionary<int, StageScript>();
    SortedDictionary<string, StageScript> m_stageScriptListByIndexName = new SortedDictionary<string, StageScript>();

    // Quest
    Dictionary<QuestType, List<QuestScript>> m_questScriptListByType = new Dictionary<QuestType, List<QuestScript>>();
    /// <summary>
    /// Quest views by index and by index name, filled with the by-type view in one
    /// QuestScript.LoadScript call.
    /// </summary>
    Dictionary<int, QuestScript> m_questScriptList = new Dictionary<int, QuestScript>();
    SortedDictionary<string, QuestScript> m_questScriptListByIndexName = new SortedDictionary<string, QuestScript>();  
    
    // Shop
    Dictionary<int, ShopScript> m_shopScriptList = new Dictionary<int, ShopScript>();
    /// <summary>
    /// Shop entries grouped by category, in the order they appear in the shop XML; a category that
    /// has no entries has no key here.
    /// </summary>
    Dictionary<ShopCategory, List<ShopScript>> m_shopScriptListByCategory = new Dictionary<ShopCategory, List<ShopScript>>();

    // Enhance skill script
    Dictionary<EnhanceStatusIndex, EnhanceSkillScript> m_enhanceSkillScriptList = new Dictionary<EnhanceStatusIndex, EnhanceSkillScript>();

    // Lang Text Data
    Dictionary<string, TextScript> m_textInfoList = new Dictionary<string, TextScript>();

    // Skill Event Data
    Dictionary<string, TextAsset> m_skillEventScriptList = new Dictionary<string, TextAsset>();

    // Weapon Skill Modify Data
    Dictionary<string, CombinationScript> m_combinationScriptList = new Dictionary<string, CombinationScript>();

    // Achive Data
    Dictionary<AchiveIndex, AchiveScript> m_achiveScript = new Dictionary<AchiveIndex, AchiveScript>();

    // Quest chat Data
    Dictionary<string, QuestChatScript> m_questChatList = new Dictionary<string, QuestChatScript>();


    /// <summary>
    /// Set first in Awake from the saved value and afterwards only by SaveLanguageData; GetText
    /// reads it on every call.
    /// </summary>
    public LanguageIndex languageIndex { get; set; }


	public ScriptManager ()
	{
	}
	
	public static ScriptManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// base.Awake runs first, then the singleton is published, then the language is read before any
	/// table loads.
	/// </summary>
	public override void Awake()
	{
        base.Awake();

		instance = this;

        // On the first run nothing is saved, so LoadLanguageData saves and returns None;
        // SaveLanguageData returns early for None, so the tables are not cleared or loaded twice
        // here.
        languageIndex = LoadLanguageData();

        // All nine language files go into the single m_textInfoList, which is the only source
        // GetText reads from.
        TextScript.LoadScript("GameData/Lang/UIText", m_textInfoList);
        TextScript.LoadScript("GameData/Lang/CharacterText", m_textInfoList);
        TextScript.LoadScript("GameData/Lang/SkillText", m_textInfoList);
        TextScript.LoadScript("GameData/Lang/ItemText", m_textInfoList);
        TextScript.LoadScript("GameData/Lang/StageText", m_textInfoList);
        TextScript.LoadScript("GameData/Lang/QuestText", m_textInfoList);
        TextScript.LoadScript("GameData/Lang/EnhanceExplainText", m_textInfoList);
        TextScript.LoadScript("GameData/Lang/AchiveText", m_textInfoList);
        TextScript.LoadScript("GameData/Lang/QuestSelectChat", m_textInfoList);

        // The dictionaries are passed by ref here, unlike the other loaders, which receive the
        // collections directly.
        SkillScript.LoadSkillScript("GameData/SkillScriptList", ref m_skillScriptList, ref m_skillScriptListByIndexName);
        UnitScript.LoadUnitScript("GameData/UnitScriptList", m_unitScriptList, m_unitScriptListByIndexName, m_unitScriptListByCategory);

        ItemScript.LoadScript("GameData/ItemScriptList", m_itemScriptListByGrade, m_itemScriptListByType, m_itemScriptList, m_itemScriptListByIndexName);
        StageScript.LoadScript("GameData/StageScriptList", m_stageScriptList, m_stageScriptListByType, m_stageScriptListByIndexName);
        QuestScript.LoadScript("GameData/QuestScriptList", m_questScriptList, m_questScriptListByType, m_questScriptListByIndexName);
        AchiveScript.LoadScript("GameData/AchiveScriptList", m_achiveScript);

        // Level stats and the exp table come from the CsvScript folder and are not reloaded on a
        // language change.
        UnitLevelData.LoadScript("GameData/CsvScript/BalanceStat", m_levelDataList);
        LevelExpTable.LoadScript("GameData/CsvScript/LevelExpTable", m_levelExpTable);

        ShopScript.LoadScript("GameData/ShopScriptList", m_shopScriptList, m_shopScriptListByCategory);
        EnhanceSkillScript.LoadScript("GameData/CsvScript/EnhanceSkillScript", m_enhanceSkillScriptList);

        SkillEventScript.LoadScript("GameData/SkillEvent", m_skillEventScriptList);
        CombinationScript.LoadScript("GameData/Combination", m_combinationScriptList);

        // All six quest chat files merge into one dictionary keyed by string, which
        // GetQuestChatScript reads.
        QuestChatScript.LoadScript("GameData/Lang/QuestMainChat", m_questChatList);
        QuestChatScript.LoadScript("GameData/Lang/QuestStoryChat", m_questChatList);
        QuestChatScript.LoadScript("GameData/Lang/QuestDailyChat", m_questChatList);
        QuestChatScript.LoadScript("GameData/Lang/QuestExplainChat", m_questChatList);
        QuestChatScript.LoadScript("GameData/Lang/QuestStageChat", m_questChatList);
        QuestChatScript.LoadScript("GameData/Lang/QuestUnitChat", m_questChatList);
    }

    /// <summary>
    /// Stores the language in memory and in the save slot before anything else. For None it stops
    /// there. For any other value it clears and reloads the skill, unit, item, stage and quest
    /// views. Text, level, exp, shop, enhance, skill event, combination, achievement and quest chat
    /// tables are left as they are.
    /// </summary>
    public void SaveLanguageData(LanguageIndex saveData)
    {
        languageIndex = saveData;

        Util.SaveBinaryFormat("LanguageSaveData", saveData);

        // This early return is what lets LoadLanguageData call this method during Awake without
        // triggering a reload.
        if (languageIndex == LanguageIndex.None)
            return;

        // 데이터 초기화
        m_skillScriptList.Clear();
        // Each view is cleared before its loader runs, so the reload starts from empty
        // collections.
        m_skillScriptListByIndexName.Clear();

        m_unitScriptList.Clear();
        m_unitScriptListByIndexName.Clear();
        m_unitScriptListByCategory.Clear();

        m_itemScriptListByGrade.Clear();
        m_itemScriptListByType.Clear();
        m_itemScriptList.Clear();
        m_itemScriptListByIndexName.Clear();

        m_stageScriptList.Clear();
        m_stageScriptListByType.Clear();
        m_stageScriptListByIndexName.Clear();

        m_questScriptList.Clear();
        m_questScriptListByType.Clear();
        m_questScriptListByIndexName.Clear();
        
        
        // Load Data
        SkillScript.LoadSkillScript("GameData/SkillScriptList", ref m_skillScriptList, ref m_skillScriptListByIndexName);
        UnitScript.LoadUnitScript("GameData/UnitScriptList", m_unitScriptList, m_unitScriptListByIndexName, m_unitScriptListByCategory);

        ItemScript.LoadScript("GameData/ItemScriptList", m_itemScriptListByGrade, m_itemScriptListByType, m_itemScriptList, m_itemScriptListByIndexName);
        StageScript.LoadScript("GameData/StageScriptList", m_stageScriptList, m_stageScriptListByType, m_stageScriptListByIndexName);
        QuestScript.LoadScript("GameData/QuestScriptList", m_questScriptList, m_questScriptListByType, m_questScriptListByIndexName);
    }

    public LanguageIndex LoadLanguageData()
    {
        // A null result is treated as "never saved", which covers the first launch.
        object loadData = Util.LoadBinaryFormat("LanguageSaveData");

        if (loadData == null)
        {
            // Writes None so the slot exists from then on; the None check in SaveLanguageData
            // skips the reload.
            SaveLanguageData(LanguageIndex.None);
            return LanguageIndex.None;
        }

        // Unboxes the saved object back to the enum; the save slot must hold a LanguageIndex.
        return (LanguageIndex)loadData;
    }

    /// <summary>
    /// On a miss it logs the key and returns null, so callers must null-check the result.
    /// </summary>
    public UnitScript GetUnitScript(int unitIndex)
    {
        if(!m_unitScriptList.ContainsKey(unitIndex))
        {
            Debug.Log(string.Format("ScriptManager Get unitScript is failed, [key={0}]",unitIndex));
            return null;
        }

        return m_unitScriptList[unitIndex];
    }

    public UnitScript GetUnitScriptByUnitIndexName(string unitIndexName)
    {
        if (!m_unitScriptListByIndexName.ContainsKey(unitIndexName))
        {
            Debug.Log(string.Format("ScriptManager Get unitScript is failed, [key={0}]", unitIndexName));
            return null;
        }

        return m_unitScriptListByIndexName[unitIndexName];
    }
    
    /// <summary>
    /// Returns the live dictionary rather than a copy, so changes made by a caller are visible to
    /// every later lookup.
    /// </summary>
    public Dictionary<int, UnitScript> GetUnitScriptList()
    {
        return m_unitScriptList;
    }

    /// <summary>
    /// Returns null without logging both for the None category and for a category that has no
    /// units.
    /// </summary>
    public List<UnitScript> GetUnitScriptListByCategory(UnitCategory1 category)
    {
        if (category == UnitCategory1.None)
            return null;
        if (!m_unitScriptListByCategory.ContainsKey(category))
            return null;

        return m_unitScriptListByCategory[category];
    }

    public SortedDictionary<string, UnitScript> GetUnitScriptListByUnitIndexName()
    {
        return m_unitScriptListByIndexName;
    }

    /// <summary>
    /// Key 0 means "no skill" and returns null silently. Any other missing key is logged before
    /// null is returned.
    /// </summary>
    public SkillScript GetSkillScript(int key)
    {
        if (key == 0)
            return null;
        if (!m_skillScriptList.ContainsKey(key))
        {
            Debug.Log(string.Format("ScriptManager GetSkillScript is failed, [key={0}]", key));
            return null;
        }

        return m_skillScriptList[key];
    }
    
    public SkillScript GetSkillScriptBySkillIndexName(string key)
    {
        if (!m_skillScriptListByIndexName.ContainsKey(key))
        {
            Debug.Log(string.Format("ScriptManager GetSkillScript is failed, [key={0}]", key));
            return null;
        }

        return m_skillScriptListByIndexName[key];
    }

    public Dictionary<int, SkillScript> GetSkillScriptList()
    {
        return m_skillScriptList;
    }

    public SortedDictionary<string, SkillScript> GetSkillScriptListBySkillIndexName()
    {
        return m_skillScriptListByIndexName;
    }

    /// <summary>
    /// Grade is 1-based, and the valid grades run from 1 to the array length. For a unit with 5
    /// entries, grade 5 returns element 4 and grade 6 returns null. An unknown unit index also
    /// returns null.
    /// </summary>
    public UnitLevelData GetLevelData(int unitIndex, int grade)
    {
        if (!m_levelDataList.ContainsKey(unitIndex))
            return null;
        if (m_levelDataList[unitIndex].Length < grade)
            return null;

        return m_levelDataList[unitIndex][grade - 1];
    }

    /// <summary>
    /// Returns null for a missing key without logging.
    /// </summary>
    public LevelExpTable GetLevelExpTable(int key)
    {
        if (!m_levelExpTable.ContainsKey(key))
            return null;

        return m_levelExpTable[key];
    }

    /// <summary>
    /// Returns null for a missing index without logging, unlike the unit and skill lookups.
    /// </summary>
    public ItemScript GetItemScript(int key)
    {
        if (!m_itemScriptList.ContainsKey(key))
            return null;

        return m_itemScriptList[key];
    }

    public ItemScript GetItemScriptByIndexName(string key)
    {
        if (!m_itemScriptListByIndexName.ContainsKey(key))
            return null;

        return m_itemScriptListByIndexName[key];
    }

    public Dictionary<int, ItemScript> GetItemScriptList()
    {
        return m_itemScriptList;
    }

    /// <summary>
    /// Indexes the dictionary directly, so a drop type with no items throws KeyNotFoundException
    /// instead of returning null.
    /// </summary>
    public List<ItemScript> GetItemListByGrade(ItemDropType dropType)
    {
        return m_itemScriptListByGrade[dropType];
    }
    /// <summary>
    /// Like GetItemListByGrade, this throws KeyNotFoundException for an item type that has no
    /// entries.
    /// </summary>
    public List<ItemScript> GetItemListByType(ItemType itemType)
    {
        return m_itemScriptListByType[itemType];
    }

    public StageScript GetStageScript(int key)
    {
        if (!m_stageScriptList.ContainsKey(key))
            return null;

        return m_stageScriptList[key];
    }
    public Dictionary<int, StageScript> GetStageScriptList()
    {
        return m_stageScriptList;
    }
    /// <summary>
    /// Throws KeyNotFoundException for a stage type that has no entries, since there is no
    /// ContainsKey check.
    /// </summary>
    public List<StageScript> GetStageListByType(StageType stageType)
    {
        return m_stageScriptListByType[stageType];
    }
    public StageScript GetStageScriptByIndexName(string key)
    {
        if (!m_stageScriptListByIndexName.ContainsKey(key))
            return null;

        return m_stageScriptListByIndexName[key];
    }

    public QuestScript GetQuestScript(int key)
    {
        if (!m_questScriptList.ContainsKey(key))
            return null;

        return m_questScriptList[key];
    }
    public Dictionary<int, QuestScript> GetQuestScriptList()
    {
        return m_questScriptList;
    }
    /// <summary>
    /// Throws KeyNotFoundException for a quest type that has no entries, since there is no
    /// ContainsKey check.
    /// </summary>
    public List<QuestScript> GetQuestScriptListByType(QuestType questType)
    {
        return m_questScriptListByType[questType];
    }
    public QuestScript GetQuestScriptByIndexName(string key)
    {
        if (!m_questScriptListByIndexName.ContainsKey(key))
            return null;

        return m_questScriptListByIndexName[key];
    }

    /// <summary>
    /// Looks up by numeric shop index, logging and returning null on a miss. The overload below
    /// takes a ShopCategory instead.
    /// </summary>
    public ShopScript GetShopScript(int key)
    {
        if (!m_shopScriptList.ContainsKey(key))
        {
            Debug.Log(string.Format("ScriptManager GetShopInfo is failed, [key={0}]", key));
            return null;
        }

        return m_shopScriptList[key];
    }

    public Dictionary<int, ShopScript> GetShopScriptList()
    {
        return m_shopScriptList;
    }

    /// <summary>
    /// Returns the category's list, which is shared with the manager, or null without logging when
    /// the category has no entries.
    /// </summary>
    public List<ShopScript> GetShopScript(ShopCategory key)
    {
        if (!m_shopScriptListByCategory.ContainsKey(key))
            return null;

        return m_shopScriptListByCategory[key];
    }

    public EnhanceSkillScript GetEnhanceSkillScript(EnhanceStatusIndex key)
    {
        if (!m_enhanceSkillScriptList.ContainsKey(key))
        {
            Debug.Log(string.Format("ScriptManager GetEnhanceSkillScript is failed, [key={0}]", key));
            return null;
        }

        return m_enhanceSkillScriptList[key];
    }

    /// <summary>
    /// The literal key "None" returns "None" before any lookup, and an unknown key returns null.
    /// Korean returns _korea. English, Japanese and both Chinese variants return their own field
    /// unless it equals string.Empty, in which case they fall back to _korea. For example, with
    /// English selected and _english set to "", the Korean text is returned.
    /// </summary>
    public string GetText(string key, bool explainText = false)
    {
        if (key == "None")
            return "None";

        if (!m_textInfoList.ContainsKey(key))
            return null;

        switch (languageIndex)
        {
            case LanguageIndex.Korean:
                return m_textInfoList[key]._korea;
            case LanguageIndex.English:
                {
                    if (m_textInfoList[key]._english != string.Empty)
                        return m_textInfoList[key]._english;
                    else
                        return m_textInfoList[key]._korea;
                }
            case LanguageIndex.Japanese:
                {
                    if (m_textInfoList[key]._japanese != string.Empty)
                        return m_textInfoList[key]._japanese;
                    else
                        return m_textInfoList[key]._korea;
                }
            case LanguageIndex.Chinese_ch:
                {
                    if (m_textInfoList[key]._chinese_ch != string.Empty)
                        return m_textInfoList[key]._chinese_ch;
                    else
                        return m_textInfoList[key]._korea;
                }
            case LanguageIndex.Chinese_th:
                {
                    if (m_textInfoList[key]._chinese_th != string.Empty)
                        return m_textInfoList[key]._chinese_th;
                    else
                        return m_textInfoList[key]._korea;
                }

        }

        // Reached for None or any language not listed in the switch, so every such language shows
        // Korean.
        return m_textInfoList[key]._korea;
    }

    /// <summary>
    /// Parses the stored XML on every call, so each call returns a new BasicSkillEvent rather than
    /// a shared one. The key is the TextAsset name under which SkillEventScript stored it.
    /// </summary>
    public BasicSkillEvent GetSkillEventScript(string key)
    {
        if (!m_skillEventScriptList.ContainsKey(key))
        {
            Debug.Log(string.Format("{0} Not Found SkillEvent!", key));
            return null;
        }

        XmlDocument xmlDoc = new XmlDocument();

        xmlDoc.LoadXml(m_skillEventScriptList[key].text);

        XmlNode node = xmlDoc.SelectSingleNode("ROOT");

        // Only the first child of ROOT is used. Its element name is the type name handed to
        // Util.CreateInstanceToString.
        XmlNode eventNode = node.ChildNodes[0];

        BasicSkillEvent ret = null;

        Util.CreateInstanceToString(ref ret, eventNode.Name);

        // Init runs only when an instance was created. Otherwise the element name is logged and
        // null is returned.
        if (ret != null)
            ret.Init(eventNode);
        else
            Debug.Log(string.Format("{0} Not Found SkillEvent!", eventNode.Name));

        return ret;
    }

    public CombinationScript GetCombinationScript(string key)
    {
        if (!m_combinationScriptList.ContainsKey(key))
        {
            Debug.Log(string.Format("{0} Not Found CombinationScript!", key));
            return null;
        }

        return m_combinationScriptList[key];
    }

    public AchiveScript GetAchiveScript(AchiveIndex index)
    {
        if (!m_achiveScript.ContainsKey(index))
            return null;

        return m_achiveScript[index];
    }

    public Dictionary<AchiveIndex, AchiveScript> GetAchiveScriptList()
    {
        return m_achiveScript;
    }

    /// <summary>
    /// Keys come from all six quest chat files loaded in Awake; a miss is logged and returns null.
    /// </summary>
    public QuestChatScript GetQuestChatScript(string key)
    {
        if (!m_questChatList.ContainsKey(key))
        {
            Debug.Log(string.Format("{0} Not Found GetQuestChatScript!", key));
            return null;
        }

        return m_questChatList[key];
    }
}

/// <summary>
/// One shop entry, built from the attributes of a single XML element under ROOT.
/// </summary>
public class ShopScript
{
    public string _shopIndexName;
    public int _shopIndex;
    public ShopCategory _shopCategory;
    public int _requireIndex;
    public float _requireNum;
    public int _buyIndex;
    public int _buyNum;
    public bool _openShop;

    /// <summary>
    /// Sets the defaults used for any attribute the XML omits; _openShop defaults to true, so an
    /// entry without OpenShop is open.
    /// </summary>
    public void Reset()
    {
        _shopIndexName = string.Empty;
        _shopIndex = 0;
        _shopCategory = ShopCategory.None;
        _requireIndex = 0;
        _requireNum = 0;
        _buyIndex = 0;
        _buyNum = 0;
        _openShop = true;
    }

    /// <summary>
    /// Copies every field one by one, so the copy can then be edited without touching the source
    /// entry.
    /// </summary>
    public void CopyData(ShopScript copyScript)
    {
        _shopIndexName = copyScript._shopIndexName;
        _shopIndex = copyScript._shopIndex;
        _shopCategory = copyScript._shopCategory;
        _requireIndex = copyScript._requireIndex;
        _requireNum = copyScript._requireNum;
        _buyIndex = copyScript._buyIndex;
        _buyNum = copyScript._buyNum;
        _openShop = copyScript._openShop;
    }

    /// <summary>
    /// Reads the TextAsset from Resources and parses each child of ROOT into a ShopScript. Each
    /// entry goes into the index map, where Dictionary.Add throws ArgumentException on a repeated
    /// Index. It is then appended to its category list, which is created on first use.
    /// </summary>
    public static void LoadScript(string fileName, Dictionary<int, ShopScript> list, Dictionary<ShopCategory, List<ShopScript>> listByCategory)
    {
        TextAsset xml = Resources.Load(fileName) as UnityEngine.TextAsset;

        XmlDocument xmlDoc = new XmlDocument();

        xmlDoc.LoadXml(xml.text);

        XmlNode node = xmlDoc.SelectSingleNode("ROOT");

        for (int i = 0; i < node.ChildNodes.Count; ++i)
        {
            XmlNode infoNode = node.ChildNodes[i];

            ShopScript info = LoadXmlData(infoNode);

            list.Add(info._shopIndex, info);

            // The category list is created the first time a category appears, so later entries of
            // that category append to the same list.
            if (!listByCategory.ContainsKey(info._shopCategory))
            {
                List<ShopScript> newList = new List<ShopScript>();
                listByCategory[info._shopCategory] = newList;
            }

            listByCategory[info._shopCategory].Add(info);
        }
    }

    /// <summary>
    /// Attributes are matched by exact name; each case converts the text to the field's type, and a
    /// malformed value throws from int.Parse, bool.Parse or Enum.Parse.
    /// </summary>
    private static ShopScript LoadXmlData(XmlNode node)
    {
        ShopScript loadScript = new ShopScript();

        // Reset runs first so that attributes missing from the element keep their defaults.
        loadScript.Reset();
        
        for (int i = 0; i < node.Attributes.Count; i++)
        {
            XmlAttribute attribute = node.Attributes[i];

            switch (attribute.Name)
            {
                case "Index":
                    loadScript._shopIndex = int.Parse(attribute.Value);
                    break;
                case "IndexName":
                    loadScript._shopIndexName = attribute.Value;
                    break;
                case "Category":
                    // Enum.Parse here is case-sensitive and throws ArgumentException for a name
                    // that is not a ShopCategory member.
                    loadScript._shopCategory = (ShopCategory)Enum.Parse(typeof(ShopCategory), attribute.Value);
                    break;
                case "RequireIndex":
                    loadScript._requireIndex = int.Parse(attribute.Value);
                    break;
                case "RequireNum":
                    // Parsed as an integer and then widened into the float field, so the attribute
                    // must hold a whole number.
                    loadScript._requireNum = int.Parse(attribute.Value);
                    break;
                case "BuyIndex":
                    loadScript._buyIndex = int.Parse(attribute.Value);
                    break;
                case "BuyNum":
                    loadScript._buyNum = int.Parse(attribute.Value);
                    break;
                case "OpenShop":
                    loadScript._openShop = bool.Parse(attribute.Value);
                    break;
                // Unknown attribute names are logged and skipped, and the rest of the element is
                // still read.
                default:
                    Debug.Log(string.Format("Invalid Attribute name={0}", attribute.Name));
                    break;
            }
        }
        
        return loadScript;
    }
}

/// <summary>
/// Collects skill event XML as raw TextAssets keyed by asset name; parsing into objects happens
/// later, per request, in ScriptManager.GetSkillEventScript.
/// </summary>
public class SkillEventScript
{
    public SkillEventScript()
    {
    }
    public static void LoadScript(string folderName, Dictionary<string, TextAsset> list)
    {
        UnityEngine.Object[] loadData = Resources.LoadAll("GameData/Skill/SkillEvent");
        TextAsset text;

        for (int i = 0; i < loadData.Length; ++i)
        {
            text = loadData[i] as TextAsset;

            // The asset name becomes the lookup key, and Dictionary.Add throws ArgumentException
            // if two loaded assets share a name.
            list.Add(text.name, text);
        }
    }
}
