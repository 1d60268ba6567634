/*
 * Persists two kinds of dungeon state through binary-stored keys. One is a single
 * MystDungeonSaveData record with an array of stage slots, training counters and a
 * last-suppression time; the other is a list of event dungeon stage indices, each with its own
 * timed record. m_saveData caches the Myst record: FirstSettingAfterPlay fills it, each Myst
 * mutator reloads the stored record, changes it, saves it and refreshes the cache, and the
 * accessors read only the cache. Event dungeons open with a start time and duration and expire
 * through RefreshEventDungeonData. GoogleSaveData and GoogleLoadData move both kinds through an
 * XML "Dungeon" element.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DungeonData
{
    //변수
    MystDungeonSaveData m_saveData;

	//초기화
	public void FirstSettingAfterPlay()
	{
		m_saveData = LoadMystDungeonData();
    }

    /// <summary>
    /// Reads the Myst record from storage rather than the cache, so it writes what is stored even
    /// if FirstSettingAfterPlay has not run.
    /// </summary>
    public void GoogleSaveData(ref System.Xml.XmlDocument doc, ref System.Xml.XmlNode rootNode)
    {
        System.Xml.XmlElement node = doc.CreateElement("Dungeon");

        MystDungeonSaveData saveData = LoadMystDungeonData();

        System.Xml.XmlElement mystNode = doc.CreateElement("Myst");
        // Each slot becomes an attribute Myst0, Myst1 and so on; GoogleLoadData reads back only
        // Myst0 to Myst2, matching the default array length of 3.
        for (int n = 0; n < saveData._mystStageList.Length; ++n)
        {
            mystNode.SetAttribute(string.Format( "Myst{0}", n), saveData._mystStageList[n].ToString());
        }
        mystNode.SetAttribute("CurrNum", saveData._currNumMyst.ToString());
        mystNode.SetAttribute("MaxNum", saveData._maxNumMyst.ToString());
        mystNode.SetAttribute("Time", saveData._lastMystSuppressionTime.totalSeconds.ToString());
        mystNode.SetAttribute("Endless", saveData._endlessTrainingIndex.ToString());
        mystNode.SetAttribute("EnableReset", saveData._enableEndlessTrainingReset.ToString());

        node.AppendChild(mystNode);

        List<int> eventDungeonList = LoadEventDungeonList();
        // Writes one Event child per listed stage index, carrying that stage's start and duration
        // in seconds.
        for (int n = 0; n < eventDungeonList.Count; ++n)
        {
            EventDungeonSaveData eventSaveData = LoadEventDungeonData(eventDungeonList[n]);
            System.Xml.XmlElement eventNode = doc.CreateElement("Event");
            eventNode.SetAttribute("Index", eventSaveData._stageIndex.ToString());
            eventNode.SetAttribute("Start", eventSaveData._startTime.totalSeconds.ToString());
            eventNode.SetAttribute("Duration", eventSaveData._durationTime.totalSeconds.ToString());

            node.AppendChild( eventNode );
        }
        
        rootNode.AppendChild(node);
    }

    public void GoogleLoadData(System.Xml.XmlNode rootNode)
    {
        //먼저 지우기
        Util.DeleteBinaryFormat("DungeonSaveData");
        // Event records are deleted by the indices in the stored list, so the list has to be read
        // before its own key is removed.
        List<int> eventDungeonList = LoadEventDungeonList();
        for (int n = 0; n < eventDungeonList.Count; ++n)
        {
            Util.DeleteBinaryFormat(string.Format("EventDungeonSaveData_{0}", eventDungeonList[n]));
        }
        Util.DeleteBinaryFormat("EventDungeonList");
        
        System.Xml.XmlNode node = rootNode.SelectSingleNode("Dungeon");
        // With no Dungeon element everything stays deleted, and the next LoadMystDungeonData and
        // LoadEventDungeonList calls recreate and store defaults.
        if (node == null)
            return;

        // The list key was just deleted, so this yields a new empty list. It collects each Event
        // child's index below.
        eventDungeonList = LoadEventDungeonList();

        for (int i = 0; i < node.ChildNodes.Count; ++i)
        {
            System.Xml.XmlNode childNode = node.ChildNodes[i];
            switch (childNode.Name)
            {
                case "Myst":
                    {
                        // The stored record was deleted above, so this returns the default record
                        // with 3 zeroed slots and reset enabled; attributes present in the XML
                        // then overwrite its fields.
                        MystDungeonSaveData saveData = LoadMystDungeonData();

                        foreach (System.Xml.XmlAttribute attribute in childNode.Attributes)
                        {
                            switch (attribute.Name)
                            {
                                case "Myst0":
                                    saveData._mystStageList[0] = int.Parse(attribute.Value);
                                    break;
                                case "Myst1":
                                    saveData._mystStageList[1] = int.Parse(attribute.Value);
                                    break;
                                case "Myst2":
                                    saveData._mystStageList[2] = int.Parse(attribute.Value);
                                    break;
                                case "CurrNum":
                                    saveData._currNumMyst = int.Parse(attribute.Value);
                                    break;
                                case "MaxNum":
                                    saveData._maxNumMyst = int.Parse(attribute.Value);
                                    break;
                                case "Time":
                                    saveData._lastMystSuppressionTime.totalSeconds = int.Parse(attribute.Value);
                                    break;
                                case "Endless":
                                    saveData._endlessTrainingIndex = int.Parse(attribute.Value);
                                    break;
                                case "EnableReset":
                                    saveData._enableEndlessTrainingReset = bool.Parse(attribute.Value);
                                    break;
                                default:
                                    Debug.LogError("No Name!!!");
                                    break;
                            }
                        }

                        //값 복원
                        m_saveData = saveData;
                        SaveMystDungeonData(saveData);
                    }
                    break;
                case "Event":
                    {
                        // An Event child without an Index attribute is stored and listed under
                        // whatever stage index the new record starts with.
                        EventDungeonSaveData eventSaveData = new EventDungeonSaveData();
                        foreach (System.Xml.XmlAttribute attribute in childNode.Attributes)
                        {
                            switch (attribute.Name)
                            {
                                case "Index":
                                    eventSaveData._stageIndex = int.Parse(attribute.Value);
                                    break;
                                case "Start":
                                    eventSaveData._startTime.totalSeconds = int.Parse(attribute.Value);
                                    break;
                                case "Duration":
                                    eventSaveData._durationTime.totalSeconds = int.Parse(attribute.Value);
                                    break;
                                default:
                                    Debug.LogError("No Name!!!");
                                    break;
                            }
                        }
                        SaveEventDungeonData(eventSaveData);
                        eventDungeonList.Add(eventSaveData._stageIndex);
                    }
                    break;
            }
        }

        // Saving once after the loop leaves the list holding exactly the indices of the Event
        // children just restored.
        SaveEventDungeonList(eventDungeonList);
    }

    public void SaveMystDungeonData(MystDungeonSaveData saveData)
    {
        Util.SaveBinaryFormat("DungeonSaveData", saveData);
    }

    public MystDungeonSaveData LoadMystDungeonData()
    {
        object data = Util.LoadBinaryFormat("DungeonSaveData");
        if (data == null)
        {
            // Creates and stores a default record on first use: 3 slots, all 0 meaning empty, with
            // endless training reset allowed.
            MystDungeonSaveData saveData = new MystDungeonSaveData();
            saveData._enableEndlessTrainingReset = true;
            saveData._maxNumMyst = 3;
            saveData._mystStageList = new int[saveData._maxNumMyst];
            SaveMystDungeonData(saveData);
            return saveData;
        }

        return (MystDungeonSaveData)data;
    }

    public void SaveEventDungeonList(List<int> list)
    {
        Util.SaveBinaryFormat("EventDungeonList", list);
    }

    public List<int> LoadEventDungeonList()
    {
        // A missing list is created empty and stored at once, so later calls find an existing key.
        object data = Util.LoadBinaryFormat("EventDungeonList");
        if (data == null)
        {
            List<int> list = new List<int>();
            SaveEventDungeonList(list);
            return list;
        }

        return (List<int>)data;
    }

    public void SaveEventDungeonData(EventDungeonSaveData saveData)
    {
        Util.SaveBinaryFormat(string.Format("EventDungeonSaveData_{0}", saveData._stageIndex), saveData);
    }

    public EventDungeonSaveData LoadEventDungeonData(int stageIndex)
    {
        object data = Util.LoadBinaryFormat(string.Format("EventDungeonSaveData_{0}", stageIndex));
        // Null means the stage has no record; AddEventDungeon and RemoveEventDungeon use this to
        // tell whether a stage is open.
        if (data == null)
            return null;

        return (EventDungeonSaveData)data;
    }

    public void DeleteEventDungeonData(int stageIndex)
    {
        Util.DeleteBinaryFormat(string.Format("EventDungeonSaveData_{0}", stageIndex));
    }

    //마왕 던전에 관한 기능
    //엔들리스 트레이닝 인덱스 리셋
    public void ResetEndlessTrainingIndex()
    {
        m_saveData = LoadMystDungeonData();
        m_saveData._endlessTrainingIndex = 0;
        SaveMystDungeonData(m_saveData);
    }

    //엔들리스 트레이닝 인덱스 추가
    public void AddEndlessTrainingIndex()
    {
        m_saveData = LoadMystDungeonData();
        m_saveData._endlessTrainingIndex++;
        SaveMystDungeonData(m_saveData);    
    }

    //리셋허용 설정을 변경
    public void SetEnableTrainingReset(bool enableReset)
    {
        m_saveData = LoadMystDungeonData();
        m_saveData._enableEndlessTrainingReset = enableReset;
        SaveMystDungeonData(m_saveData);
    }

    //마왕 던전 시작
    public void StartMystDungeon(int mystIndex)
    {
        // Stored under its own key, outside the Myst record and the cloud XML; -1 from
        // EndMystDungeon or a missing key means no Myst dungeon is in progress.
        Util.SaveBinaryFormat("StartMystDungeon", mystIndex);
    }

    //마왕 던전 종료
    public void EndMystDungeon()
    {
        Util.SaveBinaryFormat("StartMystDungeon", -1);
    }

    //마왕 던전 시작했는지?
    public int IsStartMystDungeon()
    {
        object data = Util.LoadBinaryFormat("StartMystDungeon");
        if (data == null)
            return -1;
        return (int)data;
    }

    //엔들리스 던전 시작
    public void StartEndlessDungeon()
    {
        Util.SaveBinaryFormat("StartEndlessDungeon", true);
    }

    //엔들리스 던전 종료
    public void EndEndlessDungeon()
    {
        Util.SaveBinaryFormat("StartEndlessDungeon", false);
    }

    //엔들리스 던전 시작했는지?
    public bool IsStartEndlessDungeon()
    {
        // A missing key reads as not started; like the Myst flag, this value is not written to the
        // cloud XML.
        object data = Util.LoadBinaryFormat("StartEndlessDungeon");
        if (data == null)
            return false;
        return (bool)data;
    }

    //마지막 토벌 시간 설정
    public void SetLastSuppressionTime(TimeData data)
    {
        m_saveData = LoadMystDungeonData();
        m_saveData._lastMystSuppressionTime = data;
        SaveMystDungeonData(m_saveData);
    }

    public void AddLastSuppressionTime(TimeData data)
    {
        m_saveData = LoadMystDungeonData();
        // Shifts the stored time forward by data using TimeData addition, whereas
        // SetLastSuppressionTime replaces it.
        m_saveData._lastMystSuppressionTime += data;
        SaveMystDungeonData(m_saveData);
    }

    //스테이지 추가
    public void AddStage()
    {
        //리스트 받아오기
        List<StageScript> stageList = ScriptManager.Instance.GetStageListByType(StageType.CleanupMyst);
        
        //스테이지 랜덤으로 펑펑
        StageScript stageScript = stageList[UnityEngine.Random.Range(0, stageList.Count)];

        //세이브 빈값에두 밀어넣기
        m_saveData = LoadMystDungeonData();
        // The stage is drawn by Random.Range over indices 0 to Count-1, then placed in the first
        // slot holding 0; for slots [12, 0, 7] it lands in slot 1. The current count rises by one
        // on each call.
        for(int n = 0; n < m_saveData._mystStageList.Length; ++n)
        {
            if (m_saveData._mystStageList[n] == 0)
            {
                m_saveData._mystStageList[n] = stageScript._stageIndex;
                break;
            }
        }
        m_saveData._currNumMyst += 1;

        SaveMystDungeonData(m_saveData);
    }

    //스테이지 제거
    public void CompleteStage(int arrayIndex)
    {
        m_saveData = LoadMystDungeonData();
        // Zeroing the slot frees it for the next AddStage; arrayIndex is a slot position, not a
        // stage index.
        m_saveData._currNumMyst -= 1;
        m_saveData._mystStageList[arrayIndex] = 0;

        SaveMystDungeonData(m_saveData);
    }

	//접근자
    public int endlessTriningIndex
    {
        get { return m_saveData._endlessTrainingIndex; }
    }
    public bool enableEndlessTrainingReset
    {
        get { return m_saveData._enableEndlessTrainingReset; }
    }
    
    public int[] mystStageList
    {
        get { return m_saveData._mystStageList; }
    }

    public TimeData lastMystSuppressionTime
    {
        get { return m_saveData._lastMystSuppressionTime; }
    }

    public int currNumMyst
    {
        get { return m_saveData._currNumMyst; }
    }
    public int maxNumMyst
    {
        get { return m_saveData._maxNumMyst; }
    }

    public bool IsMaxMystStage()
    {
        // Compares the cached count with the cached maximum, so the result reflects the last load
        // or mutation.
        if (m_saveData._currNumMyst >= m_saveData._maxNumMyst)
            return true;
        return false;
    }

    //접근자(왕궁던전)
    //이벤트던전 가져오기
    public List<int> GetEventDungeonList()
    {
        // Reads the stored list on each call rather than keeping a cached copy.
        return LoadEventDungeonList();
    }

    //이벤트 던전 추가
    public void AddEventDungeon(int stageIndex)
    {
        EventDungeonSaveData saveData = LoadEventDungeonData(stageIndex);
        // Only a stage with no record is added to the list, so opening an already open stage
        // resets its timer without adding a duplicate entry.
        if (saveData == null)
        {
            saveData = new EventDungeonSaveData();
            List<int> list = LoadEventDungeonList();
            list.Add(stageIndex);
            SaveEventDungeonList(list);
        }

        StageScript stageScript = ScriptManager.Instance.GetStageScript(stageIndex);

        //시간 설정
        saveData._stageIndex = stageIndex;
        // Duration comes from the stage script's open time and the start is the current timer
        // value, so the window is measured from now.
        saveData._durationTime.totalSeconds = stageScript._openTime;
        saveData._startTime = TimerManager.Instance.totalSecond;

        //세이브
        SaveEventDungeonData(saveData);
    }

    public void RemoveEventDungeon(int stageIndex)
    {
        //삭제됨
        EventDungeonSaveData saveData = LoadEventDungeonData(stageIndex);
        // A stage with no record is only logged; the list is left untouched.
        if (saveData == null)
        {
            Debug.Log(string.Format("RemoveEventDungeon!! dungeon is null!! stageIndex={0}", stageIndex));
            return;
        }

        DeleteEventDungeonData(stageIndex);
        List<int> list = LoadEventDungeonList();
        list.Remove(stageIndex);
        SaveEventDungeonList(list);
    }

    public void RemoveMasuDungeon()
    {
        int stageIndex = 0;
        List<int> list = GetEventDungeonList();
        // Scans from the end with no break, so with several Masu entries the one nearest the front
        // of the list wins. If none is found, 0 is passed on, and RemoveEventDungeon logs if no
        // record exists for it.
        for (int n = list.Count - 1; n >= 0; --n)
        {
            EventDungeonSaveData saveData = UserInfo.Instance.dungeonData.LoadEventDungeonData(list[n]);
            StageScript stageScript = ScriptManager.Instance.GetStageScript(saveData._stageIndex);
            if (stageScript._type != StageType.Masu)
                continue;
            stageIndex = stageScript._stageIndex;
        }
        RemoveEventDungeon( stageIndex );
    }

    //데이터 갱신
    public void RefreshEventDungeonData()
    {
        List<int> list = GetEventDungeonList();
        for (int n = list.Count - 1; n >= 0; --n)
        {
            EventDungeonSaveData saveData = UserInfo.Instance.dungeonData.LoadEventDungeonData(list[n]);
            // Keeps a dungeon while the time elapsed since its start is below its duration. For a
            // start of 1000, a duration of 3600 and a current time of 4700, elapsed is 3700, so it
            // is removed.
            if ((TimerManager.Instance.totalSecond - saveData._startTime).totalSeconds < saveData._durationTime.totalSeconds)
            {
                continue;
            }

            UserInfo.Instance.dungeonData.RemoveEventDungeon(saveData._stageIndex);
        }
    }

    //마스던전 열리기
    public void OpenMasuDungeon(bool checkCondition)
    {
        // With checkCondition false all gates are skipped and a Masu dungeon opens regardless of
        // difficulty, level, chance or an existing one.
        if (checkCondition)
        {
            //난이도 체크
            if (ChanceManager.Instance.m_difficult < StageDifficult.Hell)
                return;
            //레벨 체크
            if (UserInfo.Instance.playerData.maxPlayerLevel < 41)
                return;
            //확률 체크
            int randomValue = Util.GetRandomIntValue(0, 100);
            // Continues only when the drawn value is 25 or less; the next check then requires that
            // no Masu dungeon is open already.
            if (randomValue > 25)
                return;
            //이미 존재하는지
            if (IsOpenMasuDungeon())
                return;
        }

        //리스트 받아오기
        List<StageScript> stageList = ScriptManager.Instance.GetStageListByType(StageType.Masu);

        //랜덤으로 가져오기
        int stageRandom = Util.GetRandomIntValue(0, stageList.Count - 1);

        //마스 세이브
        AddEventDungeon(stageList[stageRandom]._stageIndex);

        // The panel opens only after the event record has been saved, on both the checked and
        // unchecked paths.
        TownScene.Instance.m_masuPanel.OpenPanel();
    }

    //마스 던전 열려잇습니까??
    public bool IsOpenMasuDungeon()
    {
        // Expired event dungeons are removed first, so a Masu dungeon past its duration does not
        // count as open.
        UserInfo.Instance.dungeonData.RefreshEventDungeonData();
        List<int> list = GetEventDungeonList();
        for (int n = list.Count - 1; n >= 0; --n)
        {
            EventDungeonSaveData saveData = UserInfo.Instance.dungeonData.LoadEventDungeonData(list[n]);
            StageScript stageScript = ScriptManager.Instance.GetStageScript(saveData._stageIndex);
            if (stageScript._type == StageType.Masu)
            {
                return true;
            }
        }
        return false;
    }
}
