/*
 * Tracks player progress and lifetime statistics. One PlayerSaveData object is cached in
 * m_saveData and persisted under "PlayerSaveData", and many other values go to their own keys
 * through Util.SaveBinaryFormat: advertising flags and times, item use and gain totals, bought
 * crystals, the VIP start day, per-stage entry counts, unlocked unit types and the lineup sort
 * choice. FirstSettingAfterPlay must run before the properties are read, since it loads the cached
 * object. GoogleSaveData flattens most of this state into the attributes of one "Player" XML
 * element. GoogleLoadData reads them back through the same save helpers and then stores the
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class PlayerData
{
    static Dictionary<string, int>		ys;

    /// <summary>
    /// The counter setters edit this cache directly, while playerName, maxActionPoint,
    /// lastActionPointTime and maxPlayerLevel first reload it from storage. Every setter ends by
    /// saving the whole object.
    /// </summary>
    PlayerSaveData	m_saveData;

    public PlayerData()
    {

    }

    public void FirstSettingAfterPlay()
    {
        // LoadPlayerData never returns null here: a missing save is replaced by a fresh, stored
        // PlayerSaveData.
        m_saveData = LoadPlayerData();

        //광고 이미지 획득.
        bool[] advertisingData = LoadAdvertisingData();
        // A null result means no advertising array was ever stored. SaveAdvertisingData and
        // ResetAdvertisingData load this array without a null check, so it has to be created here
        // with 25 false slots.
        if (advertisingData == null)
        {
            advertisingData = new bool[25];
            Util.SaveBinaryFormat("AdvertisingSaveData", advertisingData);
        }
    }

    /// <summary>
    /// Builds one "Player" element and appends it to rootNode. The attribute names here must match
    /// the case labels in GoogleLoadData, or the value is logged as unknown on import.
    /// </summary>
    public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
    {
        XmlElement nodePlayer = doc.CreateElement("Player");
        // The enum is written by name, which System.Enum.Parse in GoogleLoadData accepts back.
        nodePlayer.SetAttribute("Language", ScriptManager.Instance.languageIndex.ToString());
        nodePlayer.SetAttribute("Name", m_saveData._name);

        nodePlayer.SetAttribute("MaxActionPoint", m_saveData._maxActionPoint.ToString());
        nodePlayer.SetAttribute("LastActionPointTime", m_saveData._lastActionPointTime.totalSeconds.ToString());
        nodePlayer.SetAttribute("MaxPlayerLevel", m_saveData._maxPlayerLevel.ToString());
        nodePlayer.SetAttribute("NumBattle", m_saveData._numBattle.ToString());
        nodePlayer.SetAttribute("NumVictory", m_saveData._numVictory.ToString());
        nodePlayer.SetAttribute("NumLose", m_saveData._numLose.ToString());
        nodePlayer.SetAttribute("NumEnhance", m_saveData._numEnhance.ToString());
        nodePlayer.SetAttribute("NumLevelUpUnit", m_saveData._numLevelUpUnit.ToString());
        nodePlayer.SetAttribute("NumCombination", m_saveData._numCombination.ToString());
        nodePlayer.SetAttribute("NumLearnSkill", m_saveData._numLearnSkill.ToString());
        nodePlayer.SetAttribute("NumRemoveSkill", m_saveData._numRemoveSkill.ToString());
        nodePlayer.SetAttribute("NumStrengthenSkill", m_saveData._numStrengthenSkill.ToString());
        nodePlayer.SetAttribute("NumCompleteQuest", m_saveData._numCompleteQuest.ToString());
        nodePlayer.SetAttribute("NumCleanupMyst", m_saveData._numCleanupMyst.ToString());
        nodePlayer.SetAttribute("NumEndlessTraining", m_saveData._numEndlessTraining.ToString());
        nodePlayer.SetAttribute("NumUseEventDungeon", m_saveData._numUseEventDungeon.ToString());
        nodePlayer.SetAttribute("NumCompleteArbeit", m_saveData._numCompleteArbeit.ToString());
        nodePlayer.SetAttribute("NumGiveupArbeit", m_saveData._numGiveupArbeit.ToString());
        nodePlayer.SetAttribute("NumEvolution", m_saveData._numEvolution.ToString());
        nodePlayer.SetAttribute("NumBuyShop", m_saveData._numBuyShop.ToString());

        // These loaders store a default when their key is missing, so exporting can create the
        // "VipTicketStartDay" key (as -1) and "AdvertisingResetTime" (as 0).
        nodePlayer.SetAttribute("BuyCrystal", GetBuyCrystal().ToString());
        nodePlayer.SetAttribute("VipStartDay", LoadVipTicketStartDay().ToString());

        //EnablePlayer Save
        nodePlayer.SetAttribute("EnableDefender", LoadEnablePlayerType(UnitType.Defender).ToString());
        // Each type is written as "True" or "False", the forms bool.Parse reads. A type never
        // unlocked comes out as False because a missing key loads as false.
        nodePlayer.SetAttribute("EnableAttacker", LoadEnablePlayerType(UnitType.Attacker).ToString());
        nodePlayer.SetAttribute("EnableRanger", LoadEnablePlayerType(UnitType.Ranger).ToString());
        nodePlayer.SetAttribute("EnableMagician", LoadEnablePlayerType(UnitType.Magician).ToString());
        nodePlayer.SetAttribute("EnableHealer", LoadEnablePlayerType(UnitType.Healer).ToString());

        nodePlayer.SetAttribute("ResetAdvertisingTime", LoadAdvertisingResetTime().ToString());

        rootNode.AppendChild(nodePlayer);
    }

    /// <summary>
    /// The stored object is reloaded first, so attributes overwrite stored values and fields
    /// without an attribute keep theirs. A malformed number or boolean makes Parse throw. Keys
    /// written directly for earlier attributes then stay written, but the object is not saved.
    /// </summary>
    public void GoogleLoadData(XmlNode rootNode)
    {
        m_saveData = LoadPlayerData();
        XmlNode xmlNodePlayer = rootNode.SelectSingleNode("Player");
        if (xmlNodePlayer == null)
            return;

        for (int i = 0; i < xmlNodePlayer.Attributes.Count; ++i)
        {
            XmlAttribute attribute = xmlNodePlayer.Attributes[i];

            switch (attribute.Name)
            {
                case ("Language"):
                    // The language is applied to ScriptManager at once and is not part of
                    // PlayerSaveData.
                    ScriptManager.Instance.languageIndex = (LanguageIndex)System.Enum.Parse(typeof(LanguageIndex), attribute.Value);
                    break;
                case ("Name"):
                    m_saveData._name = attribute.Value;
                    break;
                case ("MaxActionPoint"):
                    m_saveData._maxActionPoint = int.Parse(attribute.Value);
                    break;
                case ("LastActionPointTime"):
                    m_saveData._lastActionPointTime.totalSeconds = int.Parse(attribute.Value);
                    break;
                case ("MaxPlayerLevel"):
                    m_saveData._maxPlayerLevel = int.Parse(attribute.Value);
                    break;
                case ("NumBattle"):
                    m_saveData._numBattle = int.Parse(attribute.Value);
                    break;
                case ("NumVictory"):
                    m_saveData._numVictory = int.Parse(attribute.Value);
                    break;
                case ("NumLose"):
                    m_saveData._numLose = int.Parse(attribute.Value);
                    break;
                case ("NumEnhance"):
                    m_saveData._numEnhance = int.Parse(attribute.Value);
                    break;
                case ("NumLevelUpUnit"):
                    m_saveData._numLevelUpUnit = int.Parse(attribute.Value);
                    break;
                case ("NumCombination"):
                    m_saveData._numCombination = int.Parse(attribute.Value);
                    break;
                case ("NumLearnSkill"):
                    m_saveData._numLearnSkill = int.Parse(attribute.Value);
                    break;
                case ("NumRemoveSkill"):
                    m_saveData._numRemoveSkill = int.Parse(attribute.Value);
                    break;
                case ("NumStrengthenSkill"):
                    m_saveData._numStrengthenSkill = int.Parse(attribute.Value);
                    break;
                case ("NumCompleteQuest"):
                    m_saveData._numCompleteQuest = int.Parse(attribute.Value);
                    break;
                case ("NumCleanupMyst"):
                    m_saveData._numCleanupMyst = int.Parse(attribute.Value);
                    break;
                case ("NumEndlessTraining"):
                    m_saveData._numEndlessTraining = int.Parse(attribute.Value);
                    break;
                case ("NumUseEventDungeon"):
                    m_saveData._numUseEventDungeon = int.Parse(attribute.Value);
                    break;
                case ("NumCompleteArbeit"):
                    m_saveData._numCompleteArbeit = int.Parse(attribute.Value);
                    break;
                case ("NumGiveupArbeit"):
                    m_saveData._numGiveupArbeit = int.Parse(attribute.Value);
                    break;
                case ("NumEvolution"):
                    m_saveData._numEvolution = int.Parse(attribute.Value);
                    break;
                case ("NumBuyShop"):
                    m_saveData._numBuyShop = int.Parse(attribute.Value);
                    break;
                case ("BuyCrystal"):
                    // BuyCrystal adds to the stored total instead of replacing it. For example, a
                    // stored 100 plus an attribute of "50" leaves 150.
                    BuyCrystal(int.Parse(attribute.Value));
                    break;
                case ("VipStartDay"):
                    SaveVipTicketStartDay(int.Parse(attribute.Value));
                    break;
//EnablePlayer Load
                case ("EnableDefender"):
                    // Only true writes anything. False leaves an unlock that is already stored in
                    // place, since SaveEnablePlayerType can only store true.
                    if(bool.Parse(attribute.Value))
                        SaveEnablePlayerType(UnitType.Defender);
                    break;
                case ("EnableAttacker"):
                    if (bool.Parse(attribute.Value))
                        SaveEnablePlayerType(UnitType.Attacker);
                    break;
                case ("EnableRanger"):
                    if(bool.Parse(attribute.Value))
                        SaveEnablePlayerType(UnitType.Ranger);
                    break;
                case ("EnableMagician"):
                    if(bool.Parse(attribute.Value))
                        SaveEnablePlayerType(UnitType.Magician);
                    break;
                case ("EnableHealer"):
                    if(bool.Parse(attribute.Value))
                        SaveEnablePlayerType(UnitType.Healer);
                    break;

                case ("ResetAdvertisingTime"):
                    SaveAdvertisingResetTime(int.Parse(attribute.Value));
                    break;
                default:
                    // Unknown attribute names are logged and skipped, so the rest of the element
                    // still loads.
                    Debug.LogError("No Name!!!");
                    break;
            }
        }
        // All PlayerSaveData fields collected in the loop are written in this one save.
        SavePlayerData(m_saveData);
    }

    public void SavePlayerData(PlayerSaveData saveData)
    {
        Util.SaveBinaryFormat("PlayerSaveData", saveData);
    }
    public PlayerSaveData LoadPlayerData()
    {
        // A missing key gives a new PlayerSaveData, which is stored at once so later loads find
        // it.
        object obj = Util.LoadBinaryFormat("PlayerSaveData");
        if (obj == null) {
            PlayerSaveData saveData = new PlayerSaveData();
            SavePlayerData(saveData);
            return saveData;
        }

        return (PlayerSaveData)obj;
    }

    #region - playerName -

    public string playerName
    {
        get 
        {
            // Before FirstSettingAfterPlay has loaded the cache, the name reads as "Player".
            if (m_saveData == null)
                return "Player";

            return m_saveData._name;
        }
        set 
        {
            // The stored copy is reloaded before the one field is changed, then everything is
            // saved.
            m_saveData = LoadPlayerData();
            m_saveData._name = value;
            SavePlayerData(m_saveData); 
        }

    }

    #endregion
    #region - actionPoint -

    /// <summary>
    /// 최대 행동력 체크
    /// </summary>
    public bool IsMaxActionPoint()
    {
        // The check is at or above the maximum, so 30 of 30 gives true and 29 of 30 gives false.
        if (UserInfo.Instance.invenData.actionPoint < maxActionPoint)
            return false;

        return true;
    }
    public int maxActionPoint
    {
        // This reads the cache, so m_saveData must already be loaded.
        get { return m_saveData._maxActionPoint; }
        set
        {
            m_saveData = LoadPlayerData();
            m_saveData._maxActionPoint = value;
            SavePlayerData(m_saveData);
        }
    }

    /// <summary>
    /// (최근)행동력 충전 시간
    /// </summary>
    public TimeData lastActionPointTime
    {
        get { return m_saveData._lastActionPointTime; }
        set
        {
            m_saveData = LoadPlayerData();
            m_saveData._lastActionPointTime = value;
            SavePlayerData(m_saveData);
        }
    }

    #endregion

    /// <summary>
    /// 넥서스 최대레벨
    /// </summary>
    public int maxPlayerLevel
    {
        get { return m_saveData._maxPlayerLevel; }
        set {  
            m_saveData = LoadPlayerData();
            m_saveData._maxPlayerLevel = value; 
            SavePlayerData(m_saveData); 
        }
    }

    /// <summary>
    /// 게임 플레이 횟수(스킵 미포함)
    /// </summary>
    public int numBattle
    {
        get { return m_saveData._numBattle; }
        // An increment such as numBattle++ reads the cached value, adds one and saves the whole
        // object once.
        set { m_saveData._numBattle = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 승리횟수
    /// </summary>
    public int numVictory
    {
        get { return m_saveData._numVictory; }
        set { m_saveData._numVictory = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 패배횟수
    /// </summary>
    public int numLose
    {
        get { return m_saveData._numLose; }
        set { m_saveData._numLose = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 방어구 강화 횟수
    /// </summary>
    public int numEnhance
    {
        get { return m_saveData._numEnhance; }
        set { m_saveData._numEnhance = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 영웅 레벨업 횟수
    /// </summary>
    public int numLevelUpUnit
    {
        get { return m_saveData._numLevelUpUnit; }
        set { m_saveData._numLevelUpUnit = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 다른 영웅 희생시켜 레벨업(조합 횟수)
    /// </summary>
    public int numCombination
    {
        get { return m_saveData._numCombination; }
        set { m_saveData._numCombination = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 스킬 획득 횟수
    /// </summary>
    public int numLearnSkill
    {
        get { return m_saveData._numLearnSkill; }
        set { m_saveData._numLearnSkill = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 스킬 망각 횟수
    /// </summary>
    public int numRemoveSkill
    {
        get { return m_saveData._numRemoveSkill; }
        set { m_saveData._numRemoveSkill = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 스킬 강화 횟수
    /// </summary>
    public int numStrengthenSkill
    {
        get { return m_saveData._numStrengthenSkill; }
        set { m_saveData._numStrengthenSkill = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 스토리 퀘스트  클리어 횟수
    /// </summary>
    public int numCompleteQuest
    {
        get { return m_saveData._numCompleteQuest; }
        set { m_saveData._numCompleteQuest = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 미스트 정화 횟수
    /// </summary>
    public int numCleanupMyst
    {
        get { return m_saveData._numCleanupMyst; }
        set { m_saveData._numCleanupMyst = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 레이드 던전 X회 진행(에너들스 트레이닝)
    /// </summary>
    public int numEndlessTraining
    {
        get { return m_saveData._numEndlessTraining; }
        set { m_saveData._numEndlessTraining = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 이벤트 던전 X회 도
    /// </summary>
    public int numUseEventDungeon
    {
        get { return m_saveData._numUseEventDungeon; }
        set { m_saveData._numUseEventDungeon = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 아르바이트 완료 횟수
    /// </summary>
    public int numCompleteArbeit
    {
        get { return m_saveData._numCompleteArbeit; }
        set { m_saveData._numCompleteArbeit = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 아르바이트 포기 횟수
    /// </summary>
    public int numGiveupArbeit
    {
        get { return m_saveData._numGiveupArbeit; }
        set { m_saveData._numGiveupArbeit = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 순찰자 진화 횟수
    /// </summary>
    public int numEvolution
    {
        get { return m_saveData._numEvolution; }
        set { m_saveData._numEvolution = value; SavePlayerData(m_saveData); }
    }
    /// <summary>
    /// 상점 구매 횟수
    /// </summary>
    public int numBuyShop
    {
        get { return m_saveData._numBuyShop; }
        set { m_saveData._numBuyShop = value; SavePlayerData(m_saveData); }
    }

    //광고
    public void SaveAdvertisingCoolTime(TimeData time)
    {
        // This is its own key, apart from PlayerSaveData and apart from the advertising flags.
        Util.SaveBinaryFormat("AdvertisingCoolTime", time);
    }
    public TimeData LoadAdvertisingCoolTime()
    {
        // The first read stores and returns a default TimeData, so callers never get null.
        object obj = Util.LoadBinaryFormat("AdvertisingCoolTime");
        if (obj == null)
        {
            TimeData timeData = new TimeData();
            SaveAdvertisingCoolTime(timeData);
            return timeData;
        }

        return (TimeData)obj;
    }
    public void SaveAdvertisingResetTime(int time)
    {
        Util.SaveBinaryFormat("AdvertisingResetTime", time);
    }
    public int LoadAdvertisingResetTime()
    {
        // A missing reset time is stored as 0 and returned as 0.
        object obj = Util.LoadBinaryFormat("AdvertisingResetTime");
        if (obj == null)
        {
            SaveAdvertisingResetTime(0);
            return 0;
        }
        return (int)obj;

    }
    /// <summary>
    /// Marks one slot as obtained. arrayIndex must lie in 0..24 for the array built in
    /// FirstSettingAfterPlay, or an IndexOutOfRangeException is thrown.
    /// </summary>
    public void SaveAdvertisingData(int arrayIndex)
    {
        bool[] saveData = LoadAdvertisingData();
        saveData[arrayIndex] = true;
        Util.SaveBinaryFormat("AdvertisingSaveData", saveData);
    }
    public bool[] LoadAdvertisingData()
    {
        // Unlike the other loaders, this returns null instead of creating a default.
        // FirstSettingAfterPlay uses that null to detect the first run.
        object obj = Util.LoadBinaryFormat("AdvertisingSaveData");
        if (obj == null)
        {
            return null;
        }

        return (bool[])obj;
    }

    public void ResetAdvertisingData()
    {
        bool[] saveData = LoadAdvertisingData();
        // Every slot is cleared but the array keeps its length, so the slot indexes still match
        // afterwards.
        for (int i = 0; i < saveData.Length; ++i)
        {
            saveData[i] = false;        
        }
        Util.SaveBinaryFormat("AdvertisingSaveData", saveData);
    }

    #region - ItemUse -

    public List<int> GetUseItemList()
    {
        // This holds every item index ever passed to GainItem, without duplicates. It is null
        // until the first GainItem call.
        return (List<int>)Util.LoadBinaryFormat("UseItemList");
    }
    /// <summary>
    /// 아이템 사용
    /// </summary>
    /// <param name="itemIndex"></param>
    /// <param name="num"></param>
    public void UseItem(int itemIndex, int num)
    {
        // Keeps a running total per item under "UseItem" plus the index. For example, with 3
        // stored for item 7, UseItem(7, 2) stores 5 under "UseItem7". This total is kept apart
        // from the GainItem totals.
        int totalNum = GetUseItem(itemIndex);
        totalNum += num;
        Util.SaveBinaryFormat(string.Format("UseItem{0}", itemIndex), totalNum);
    }
    /// <summary>
    /// 소비 아이템 확인
    /// </summary>
    /// <param name="itemIndex"></param>
    /// <returns></returns>
    public int GetUseItem(int itemIndex)
    {
        object obj = Util.LoadBinaryFormat(string.Format("UseItem{0}", itemIndex));
        if (obj == null)
        {
            return 0;
        }

        return (int)obj;
    }
    #endregion

    #region - ItemObtain -
    /// <summary>
    /// 아이템 획득
    /// </summary>
    /// <param name="itemIndex"></param>
    /// <param name="num"></param>
    public void GainItem(int itemIndex, int num)
    {
        // The index is registered in "UseItemList" before the count is updated. The Contains check
        // keeps each index in the list once.
        List<int> indexList = (List<int>)Util.LoadBinaryFormat("UseItemList");
        if (indexList == null)
        {
            indexList = new List<int>();
            Util.SaveBinaryFormat("UseItemList", indexList);
        }

        if (indexList.Contains(itemIndex) == false)
        {
            indexList.Add(itemIndex);
            Util.SaveBinaryFormat("UseItemList", indexList);
        }

        int totalNum = GetGainItem(itemIndex);
        totalNum += num;
        // A new item starts from 0, because GetGainItem treats a missing key as zero.
        Util.SaveBinaryFormat(string.Format("GainItem{0}", itemIndex), totalNum);
    }
    /// <summary>
    /// 획득 아이템 확인
    /// </summary>
    /// <param name="itemIndex"></param>
    /// <returns></returns>
    public int GetGainItem(int itemIndex)
    {
        object obj = Util.LoadBinaryFormat(string.Format("GainItem{0}", itemIndex));
        if (obj == null)
        {
            return 0;
        }

        return (int)obj;
    }

    #endregion

    /// <summary>
    /// 누적 구매 크리스탈
    /// </summary>
    public void BuyCrystal(int num)
    {
        // This adds to the stored total. A negative num would lower it.
        int totalNum = GetBuyCrystal();
        totalNum += num;
        Util.SaveBinaryFormat("BuyCrystal", totalNum);
    }
    public int GetBuyCrystal()
    {
        object obj = Util.LoadBinaryFormat("BuyCrystal");
        if (obj == null)
        {
            return 0;
        }

        return (int)obj;
    }

    /// <summary>
    /// Vip Ticket
    /// </summary>
    public bool IsApplyVip()
    {
        int startDay = LoadVipTicketStartDay();
        // -1 is the marker for no active VIP, and LoadVipTicketStartDay writes it when the key is
        // missing.
        if(startDay == -1)
            return false;

        return true;
    }
    public int GetRemainVipDay()
    {
        int startDay = LoadVipTicketStartDay();
        int currDay = TimerManager.Instance._durationDay;

        // The ticket lasts 30 days from its start. For example, start day 10 on current day 25
        // leaves 15. The -1 marker is not checked here, so with no VIP the result is 29 minus the
        // current day. Pair this with IsApplyVip.
        return startDay + 30 - currDay;
    }
    public void CheckVipTicket(int currDay)
    {
        int startDay = LoadVipTicketStartDay();
        if (startDay == -1)
            return;

        // The ticket expires once currDay reaches startDay + 30. With start 10, day 39 keeps it
        // and day 40 resets the start day to -1.
        if (startDay + 30 > currDay)
            return;

        SaveVipTicketStartDay(-1);
    }
    public void SaveVipTicketStartDay(int currDay)
    {
        Util.SaveBinaryFormat("VipTicketStartDay", currDay);
    }
    public int LoadVipTicketStartDay()
    {
        object obj = Util.LoadBinaryFormat("VipTicketStartDay");
        if (obj == null)
        {
            SaveVipTicketStartDay(-1);
            return -1;
        }
        return (int)obj;

    }

    #region - Stage Enter -

    public void SaveEnterStageList(List<int> list)
    {
        Util.SaveBinaryFormat("StageEnterList", list);
    }
    public List<int> LoadEnterStageList()
    {
        List<int> list;
        object obj = Util.LoadBinaryFormat("StageEnterList");
        // A missing list is stored as empty, so callers always get a list.
        if (obj == null)
        {
            list = new List<int>();
            SaveEnterStageList(list);
        }
        else
        {
            list = (List<int>)obj;
        }
        return list;
    }
    public void SaveEnterStage(int stageIndex, int[] enterStage)
    {
        Util.SaveBinaryFormat(string.Format("StageEnter{0}", stageIndex), enterStage);
    }
    /// <summary>
    /// 해당 스테이지의 난이도 별 진입 횟수
    /// </summary>
    public int[] LoadEnterStage(int stageIndex)
    {
        // This returns null when the stage has no stored counts. EnterStage avoids that case by
        // checking the stage list first.
        object obj = Util.LoadBinaryFormat(string.Format("StageEnter{0}", stageIndex));
        if (obj == null)
        {
            return null;
        }

        return (int[])obj;
    }

    /// <summary>
    /// The stage list records which stages have a count array stored. So a stage in the list is
    /// expected to have its array under "StageEnter" plus the index.
    /// </summary>
    public void EnterStage(int stageIndex, StageDifficult difficult)
    {
        List<int> list = LoadEnterStageList();
        int[] enterStage;
        if (list.Contains(stageIndex) == false)
        {
            list.Add(stageIndex);
            SaveEnterStageList(list);
            // There are five slots, one per difficulty, indexed by the StageDifficult value. For
            // example, the first entry to stage 3 on difficulty 1 adds 3 to the list and saves
            // [0,1,0,0,0] under "StageEnter3".
            enterStage = new int[5];
        }
        else
        {
            enterStage = LoadEnterStage(stageIndex);
        }

        ++enterStage[(int)difficult];
        SaveEnterStage(stageIndex, enterStage);
    }
    #endregion
    #region - Enable Player -

    public void SaveEnablePlayerType(UnitType type)
    {
        // The key uses the enum name, such as "EnablePlayerRanger". Only true is ever written, so
        // an unlock cannot be undone through this class.
        Util.SaveBinaryFormat(string.Format("EnablePlayer{0}", type), true);
    }
    public bool LoadEnablePlayerType(UnitType type)
    {
        object obj = Util.LoadBinaryFormat(string.Format("EnablePlayer{0}", type));
        if (obj == null)
        {
            return false;
        }

        return (bool)obj;
    }
    #endregion

    #region - Stage Lineup -

    public void SaveStageLineupIndex(StageLineupIndex index)
    {
        Util.SaveBinaryFormat("StageLineupIndex", index);
    }

    public StageLineupIndex LoadStageLineupIndex()
    {
        object obj = Util.LoadBinaryFormat("StageLineupIndex");
        if (obj == null)
        {
            // With no stored choice, sorting falls back to StageLineupIndex.Name.
            return StageLineupIndex.Name;
        }

        // The stored value is unboxed as int and then cast to the enum.
        return (StageLineupIndex)(int)obj;
    }

    #endregion
}
