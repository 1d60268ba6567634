/*
 * Manages a set of arbeit slots, each an ArbeitSaveData stored under its own indexed key, plus a
 * stored slot count. FirstSettingAfterPlay must run first: it rebuilds the in-memory list from
 * storage, and the accessors, SetArbeit, EndArbeit and IsArbeit all read or index that list. Only
 * the slot count goes into the cloud XML. After GoogleLoadData restores it, the next
 * FirstSettingAfterPlay recreates any missing slots as fresh ArbeitSaveData.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArbeitData
{
    //변수
    List<ArbeitSaveData> m_arbeitList = new List<ArbeitSaveData>();

    public void FirstSettingAfterPlay()
    {
        //재조작용
        int num = LoadArbeitNum();
        // A count of 0 means no count has been stored yet, so one empty slot is created and the
        // list starts with an entry at index 0.
        if (num == 0)
        {
            SaveArbeitNum(1);
            num = 1;
            ArbeitSaveData saveData = new ArbeitSaveData();
            SaveArbeitData(0, saveData);
            m_arbeitList.Add(saveData);
        }
        else
        {
            // Slots below the count are loaded, or recreated if their record is gone. Stored slots
            // from the count up to index 9 are deleted; for example, a count of 3 keeps slots 0 to
            // 2 and removes any of 3 to 9.
            for (int n = 0; n < 10; ++n)
            {
                if (n < num)
                {
                    ArbeitSaveData saveData = LoadArbeitData(n);
                    if (saveData == null)
                    {
                        saveData = new ArbeitSaveData();
                        SaveArbeitData(n, saveData);
                    }
                    m_arbeitList.Add(saveData);
                }
                else
                {
                    ArbeitSaveData saveData = LoadArbeitData(n);
                    if (saveData == null)
                    {
                        continue;
                    }

                    DeleteArbeitData(n);
                }
            }
        }
    }

    public void GoogleSaveData(ref System.Xml.XmlDocument doc, ref System.Xml.XmlNode rootNode)
    {
        System.Xml.XmlElement node = doc.CreateElement("Arbeit");
        node.SetAttribute("ArbeitNum", LoadArbeitNum().ToString());
        rootNode.AppendChild(node);
    }

    public void GoogleLoadData(System.Xml.XmlNode rootNode)
    {
        System.Xml.XmlNode node = rootNode.SelectSingleNode("Arbeit");
        if (node == null)
            return;

        // Only the count is restored here; m_arbeitList and the per-slot records are left as they
        // are until FirstSettingAfterPlay runs.
        for (int i = 0; i < node.Attributes.Count; ++i)
        {
            System.Xml.XmlAttribute attribute = node.Attributes[i];
            switch (attribute.Name)
            {
                case "ArbeitNum":
                    SaveArbeitNum(int.Parse(attribute.Value));
                    break;
                default:
                    Debug.LogError("No Name!!!");
                    break;
            }
        }
    }

    public void SaveArbeitNum(int arbeitNum)
    {
        Util.SaveBinaryFormat("ArbeitNum", arbeitNum);
    }

    public int LoadArbeitNum()
    {
        object data = Util.LoadBinaryFormat("ArbeitNum");
        if (data == null)
            return 0;
        return (int)data;
    }

    public void DeleteArbeitData( int arraIndex )
    {
        Util.DeleteBinaryFormat(string.Format("ArbeitSaveData_{0}", arraIndex));
    }

    public void SaveArbeitData(int arraIndex, ArbeitSaveData saveData)
    {
        Util.SaveBinaryFormat(string.Format("ArbeitSaveData_{0}", arraIndex), saveData);
    }

    public ArbeitSaveData LoadArbeitData(int arrayIndex)
    {
        object data = Util.LoadBinaryFormat(string.Format("ArbeitSaveData_{0}", arrayIndex));
        if (data == null)
        {
            return null;
        }

        return (ArbeitSaveData)data;
    }

    //추가
    public void AddArbeit()
	{
		// The old count becomes the new slot's index, so with 2 slots the new one is stored as
		// slot 2 and the count becomes 3, keeping keys contiguous from 0.
		int num = LoadArbeitNum();
        SaveArbeitNum(num + 1);
        ArbeitSaveData saveData = new ArbeitSaveData();
        SaveArbeitData(num, saveData);

        m_arbeitList.Add(saveData);
    }

    //접근자
    public List<ArbeitSaveData> GetArbeitList()
    {
        return m_arbeitList;
    }

    public ArbeitSaveData GetArbeitSaveData(int arrayIndex)
    {
        return m_arbeitList[arrayIndex];
    }

    public void SetArbeit(int arrayIndex, string arbeitIndexName, int unitIndex, bool gold, int assetPerMinute, TimeData recruitingTime)
    {
        // Starts from the stored record rather than the list entry, then writes the result to both
        // so storage and m_arbeitList stay in step; the start time is the current timer value.
        ArbeitSaveData saveData = LoadArbeitData(arrayIndex);
        saveData._unitIndex = unitIndex;
        saveData._indexName = arbeitIndexName;
        saveData._gold = gold;
        saveData._assetPerMinute = assetPerMinute;
        saveData._recruitingTime = recruitingTime;
        saveData._startTime = TimerManager.Instance.totalSecond;
        SaveArbeitData(arrayIndex, saveData);
        m_arbeitList[arrayIndex] = saveData;
    }

    public void EndArbeit(int arrayIndex)
    {
        ArbeitSaveData saveData = LoadArbeitData(arrayIndex);
        // Clears the unit, gold flag, rate and recruiting time but keeps the index name and start
        // time.
        saveData._unitIndex = 0;
        saveData._gold = false;
        saveData._assetPerMinute = 0;
        saveData._recruitingTime.totalSeconds = 0;
        SaveArbeitData(arrayIndex, saveData);
        m_arbeitList[arrayIndex] = saveData;
    }

    public bool IsArbeit(int unitIndex)
    {
        for (int n = 0; n < m_arbeitList.Count; ++n)
        {
            // Matches on unit index alone; since EndArbeit sets a slot's unit to 0, ended slots
            // match a query for 0.
            if (m_arbeitList[n]._unitIndex == unitIndex)
            {
                return true;
            }
        }

        return false;
    }

    public int GetArbeitNum()
    {
        return m_arbeitList.Count;
    }
}
