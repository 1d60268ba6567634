/*
 * Keeps the game clock as seconds and days counted from local midnight of the first install date,
 * and drives the timer components built on it. FirstSettingAfterPlay adds the shop, myst and
 * action point timers plus one StaminaTimer per team unit. SyncTimer then loads the stored install
 * date, day count and last saved second, runs any missed day change and lets each timer catch up.
 * UpdateOneSecond advances the count, saves it when it passes the stored value and fires
 * ProcessChangeDay on a new day, and GoogleSaveData and GoogleLoadData move these values through
 * an XML Timer element.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : FFMonoBehaviour
{
    static TimerManager instance;
    
    /// <summary>
    /// Holds the date part only; all second and day counts are measured from its midnight.
    /// </summary>
    public DateTime m_firstInstallTime;

    /// <summary>
    /// Seconds since m_firstInstallTime, set from the real clock in SyncTimer and raised by one in
    /// each UpdateOneSecond.
    /// </summary>
    private TimeData m_totalSecond;
    /// <summary>
    /// Mirrors the CurrSecond value in storage, which timers use to tell when the clock reads
    /// earlier than before.
    /// </summary>
    private TimeData m_lastSaveSecond;
    /// <summary>
    /// One StaminaTimer per unit index, each added as a component on this GameObject.
    /// </summary>
    private Dictionary<int, StaminaTimer> m_staminaTimerList = new Dictionary<int, StaminaTimer> ();

	public static TimerManager Instance {
		get	{ return instance; }
	}

    public override void Awake ()
    {
        base.Awake ();
        
        // Only the first instance becomes Instance; later ones are not reachable through it.
        if (instance != null) return;
        
        instance = this;
    }

    public void GoogleSaveData (ref XmlDocument doc, ref XmlNode rootNode) {
        XmlElement root = doc.CreateElement("Timer");

        
        root.SetAttribute("InstallYear", m_firstInstallTime.Year.ToString());
        root.SetAttribute("InstallMonth", m_firstInstallTime.Month.ToString());
        root.SetAttribute("InstallDay", m_firstInstallTime.Day.ToString());
        root.SetAttribute("DurationDay", _durationDay.ToString());
        // Uses the stored CurrSecond, or m_totalSecond when none is stored.
        root.SetAttribute("CurrSecond", LoadCurrSecond().totalSeconds.ToString());

        rootNode.AppendChild(root);
    }

    public void GoogleLoadData (XmlNode rootNode) {

        XmlNode root = rootNode.SelectSingleNode("Timer");

        // These defaults apply when an attribute is absent, and int.Parse throws on a non-numeric
        // value.
        int year = 2015;
        int month = 1;
        int day = 1;
        
        for(int i = 0; i < root.Attributes.Count; i++)
        {
            XmlAttribute attr = root.Attributes[i];

            switch(attr.Name)
            {
                case "InstallYear" :
                    year = int.Parse(attr.Value);
                    break;
                case "InstallMonth" :
                    month = int.Parse(attr.Value);
                    break;
                case "InstallDay":
                    day = int.Parse(attr.Value);
                    break;
                case "DurationDay":
                    _durationDay = int.Parse(attr.Value);
                    break;
                case "CurrSecond":
                    m_lastSaveSecond.totalSeconds = int.Parse(attr.Value);
                    break;
                default:
                    Debug.LogError("No Name!!!");
                    break;
            }
        }

        // Empties the dictionary so that FirstSettingAfterPlay can fill it again for the loaded
        // team.
        m_staminaTimerList.Clear();
        m_firstInstallTime = new DateTime(year, month, day);

        // Writes the loaded values to local storage, where SyncTimer reads them.
        Util.SaveBinaryFormat("FirstInstallTime", m_firstInstallTime);
        Util.SaveBinaryFormat("DurationDay", _durationDay);

        SaveCurrSecond(m_lastSaveSecond);
    }

    public void FirstSettingAfterPlay ()
    {
        // The timers must exist before SyncTimer, which calls each of them. AddComponent on an
        // active GameObject runs their Awake, which sets the interval that SyncTimer divides by.
        refreshShopTimer = gameObject.AddComponent<RefreshShopTimer>();
        cleanupTimer = gameObject.AddComponent<SuppressionMystTimer>();
        actionPointTimer = gameObject.AddComponent<ActionPointTimer>();

        List<int> unitList = UserInfo.Instance.teamData.LoadUnitList();

        for (int i = 0; i < unitList.Count; ++i) {
            // Units that already have a timer are skipped, so a second call does not hit a
            // duplicate key in Dictionary.Add.
            if (m_staminaTimerList.ContainsKey(unitList[i]))
                continue;

            StaminaTimer timer = gameObject.AddComponent<StaminaTimer>();
            timer.SetUnitIndex(unitList[i]);
            m_staminaTimerList.Add(unitList [i], timer);
        }

        SyncTimer();
    }

    public void Reset ()
    {
        m_staminaTimerList.Clear();
    }
    
    public override void UpdateOneSecond ()
    {
        // Nothing advances until the save data is synced.
        if(!UserInfo.Instance.IsSyncSaveData())
            return;

        DateTime currTime = DateTime.Now;

        // Whole days since install midnight: two days and nine hours gives 2.
        int durationDay = (int)currTime.Subtract(m_firstInstallTime).TotalDays;
        m_totalSecond ++;

        // Several skipped days are handled by one ProcessChangeDay with the latest count.
        if (durationDay > _durationDay) {
            ProcessChangeDay (durationDay);
        }

        // Saves only when the count passes the stored value, so after the clock moves back the
        // stored second stays put until the count catches up.
        if(m_totalSecond > m_lastSaveSecond)
        {
            SaveCurrSecond(m_totalSecond);
            m_lastSaveSecond = m_totalSecond;
        }
    }
    
    public void SyncTimer ()
    {
        DateTime currTime = DateTime.Now;

        object firstInstallTime = Util.LoadBinaryFormat ("FirstInstallTime");
        
        // On the first run the install date becomes today at midnight.
        if (firstInstallTime == null) {
            m_firstInstallTime = new DateTime (currTime.Year, currTime.Month, currTime.Day);
            Util.SaveBinaryFormat ("FirstInstallTime", m_firstInstallTime);
        }
        else {
            m_firstInstallTime = (DateTime)firstInstallTime;
        }
        
        object durationDay = Util.LoadBinaryFormat ("DurationDay");
	    
        // With no stored day count it starts at 0, and no day change runs on this call.
        if (durationDay == null) {
            _durationDay = 0;
            Util.SaveBinaryFormat ("DurationDay", _durationDay);
            
        }
        else {
            _durationDay = (int)durationDay;

			int val = (int)currTime.Subtract(m_firstInstallTime).TotalDays;

		    #region 잘못된 date체크 로직 
			if(_durationDay > 500000) // 첫실행일 기준 500,000일 이상 잘못된 값
			{
				_durationDay = 0;
				// A non-zero result for the VipTicket item stores the current day count as the
				// ticket's start day.
				int item = UserInfo.Instance.playerData.GetUseItem(Util.ChangeFromItemNameToItemIndex("VipTicket"));
				if(item != 0)
				{
					UserInfo.Instance.playerData.SaveVipTicketStartDay(val);
				}
			}
	        #endregion

            if (val > _durationDay) {
                ProcessChangeDay (val);
            }
        }

        // The seconds are recomputed from the real clock here, while m_lastSaveSecond receives the
        // stored value, so IsCheckTime and the timers can compare the two.
        m_totalSecond = new TimeData((int)currTime.Subtract (m_firstInstallTime).TotalSeconds);
        m_lastSaveSecond = LoadCurrSecond ();

        // These properties are null until FirstSettingAfterPlay has run.
        refreshShopTimer.SyncTimer (m_totalSecond);
        cleanupTimer.SyncTimer (m_totalSecond);
        actionPointTimer.SyncTimer (m_totalSecond);

        foreach (KeyValuePair<int, StaminaTimer> data in m_staminaTimerList)
                data.Value.SyncTimer (m_totalSecond);
    }

    public void ProcessChangeDay (int durationDay)
    {
        // Stores the new day count first, then resets daily state and sends ChangeDay to listeners
        // last.
        _durationDay = durationDay;
        Util.SaveBinaryFormat ("DurationDay", _durationDay);
        UserInfo.Instance.playerData.CheckVipTicket(_durationDay);

        UserInfo.Instance.dungeonData.SetEnableTrainingReset (true);
        UserInfo.Instance.shopData.ResetRefresh ();
        UserInfo.Instance.questData.enableResetDailyQuest = true;

        FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.ChangeDay);
    }

    public StaminaTimer GetStaminaTimer (int unitIndex)
    {
        // Returns null for a unit without a timer, so callers must check.
        if (!m_staminaTimerList.ContainsKey (unitIndex))
            return null;

        return m_staminaTimerList [unitIndex];

    }

    public void AddStaminaTimer (int unitIndex)
    {
        StaminaTimer timer = gameObject.AddComponent<StaminaTimer>();
        timer.SetUnitIndex(unitIndex);
        // Callers must not pass a unit that already has a timer, because Dictionary.Add throws on
        // a duplicate key.
        m_staminaTimerList.Add(unitIndex, timer);
    }
    
    public void ResetStaminaTimer ()
    {
        // Destroys the components as well as the entries, whereas Reset only empties the
        // dictionary.
        foreach (StaminaTimer timer in m_staminaTimerList.Values)
            Destroy (timer);

        m_staminaTimerList.Clear ();
    }

    public bool IsCheckTime ()
    {
        TimeData durationTime = LoadCurrSecond ();

        // Returns false when the current count is below the stored CurrSecond, meaning the clock
        // reads earlier than at the last save. With nothing stored, LoadCurrSecond returns
        // m_totalSecond, so the result is true.
        if (m_totalSecond < durationTime) {
            return false;
        }

        return true;
    }

    public void SaveCurrSecond (TimeData saveData)
    {
        Util.SaveBinaryFormat ("CurrSecond", saveData);
    }

    public TimeData LoadCurrSecond ()
    {
        object currSecond = Util.LoadBinaryFormat ("CurrSecond");

        if(currSecond == null)
            return m_totalSecond;
        
        return (TimeData)currSecond;
    }
        

    public RefreshShopTimer refreshShopTimer { get; set; }
    /// <summary>
    /// Holds the SuppressionMystTimer.
    /// </summary>
    public SuppressionMystTimer cleanupTimer { get; set; }
    public ActionPointTimer actionPointTimer { get; set; }
    
    
    public TimeData lastSaveSecond {
        get {return m_lastSaveSecond; }
    }

    public TimeData totalSecond {
        get { return m_totalSecond; }
    }

	/// <summary>
	/// The last day count handled by ProcessChangeDay, persisted as DurationDay.
	/// </summary>
	public int _durationDay { get; set; }
}
