/*
 * One row of the event dungeon list: it keeps the dungeon's saved start and duration, shows the
 * time left, enables difficulty buttons by the clear rewards already received, and starts the
 * stage at the chosen difficulty. EventDungeonPanel creates the rows, ticks them each second and
 * uses IsEndDungeon to know when to rebuild.
 */
using UnityEngine;

public class EventDungeonInfoList : MonoBehaviour
{
    EventDungeonSaveData m_saveDungeonData;
    StageScript m_dungeonInfo;

    public CustomLabel m_remainTimeLabel;
    public CustomLabel m_nameLabel;
    public CustomButton[] m_difficultButtonList = new CustomButton[5];

    /// <summary>
    /// A plain public method on a MonoBehaviour, called each second by EventDungeonPanel rather
    /// than by a base class.
    /// </summary>
    public void UpdateOneSecond()
    {
        SetRemainTime();
    }

    public void SetDungenInfo(EventDungeonSaveData saveData)
    {
        m_saveDungeonData = saveData;
        m_dungeonInfo = ScriptManager.Instance.GetStageScript(saveData._stageIndex);
        name = m_dungeonInfo._stageIndexName;	// the entry is found by its stage
        m_nameLabel.SetText(m_dungeonInfo._stageName);

        SetRemainTime();

        // Starts at 1, so button 0 is not set here; button i is enabled only once the clear reward
        // for difficulty i - 1 has been received.
        for (int i = 1; i < m_difficultButtonList.Length; i++)
        {
            if (UserInfo.Instance.stageData.IsRecieveClearReward(m_dungeonInfo._stageIndex, (StageDifficult)(i - 1)))
                m_difficultButtonList[i].SetEnable(true);
            else
                m_difficultButtonList[i].SetEnable(false);
        }
    }

    public void SetRemainTime()
    {
        // Time left is the duration minus the time since start: start 1000, duration 600 and now
        // 1300 leave 300 seconds, shown as 5 minutes 0 seconds.
        TimeData remainTime = m_saveDungeonData._durationTime - (TimerManager.Instance.totalSecond - m_saveDungeonData._startTime);

        m_remainTimeLabel.SetTextScriptArgument(remainTime.minutes, remainTime.seconds);
    }

    public void DifficultNormal()
    {
        // The difficulty is set on ChanceManager before the stage info panel opens, and each
        // difficulty handler follows this same order.
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Normal);
        StartEventDungeon();
    }

    public void DifficultHard()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hard);
        StartEventDungeon();
    }

    public void DifficultHell()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hell);
        StartEventDungeon();
    }

    public void DifficultImpossible()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Impossible);
        StartEventDungeon();
    }

    public void DifficultOhMyGod()
    {
        ChanceManager.Instance.SetDungeonDifficult(StageDifficult.OhMyGod);
        StartEventDungeon();
    }

    void StartEventDungeon()
    {
        // Records which event dungeon is being entered before its stage info panel opens.
        UserInfo.Instance.stageData.eventDungeonIndex = m_dungeonInfo._stageIndex;
        TownScene.Instance.m_stageInfoPanel.OpenPanel(m_dungeonInfo);
    }

    public bool IsEndDungeon()
    {
        // Holds elapsed time, not time left: the dungeon has ended once elapsed reaches the
        // duration, e.g. start 1000, duration 600, now 1600.
        TimeData remainTime = TimerManager.Instance.totalSecond - m_saveDungeonData._startTime;

        if (remainTime.totalSeconds < m_saveDungeonData._durationTime.totalSeconds)
            return false;
        else
            return true;
    }
}
