/*
 * Draws one work slot and tracks its progress every second. SetArbeit chooses between the empty
 * layout (only the change button) and the working layout (the end button), then runs
 * CalcArbeitTime at once. CalcArbeitTime measures time since the job started, caps it at the
 * recruiting time and, once that is reached, swaps in the receive button and stops updating. The
 * change, end and receive handlers all check TimerManager.IsCheckTime first; RecieveAsset pays the
 * unit's earnings, updates counters, empties the slot and rebuilds the list.
 */
using UnityEngine;

public class ArbeitingList : FFMonoBehaviour
{
    public CustomButton m_arbeitChangeButton;
    public CustomButton m_arbeitEndButton;
    public CustomButton m_recieveAssetEndButton;
    public UnitIcon m_unitIcon;
    public CustomLabel m_incomeTypeLabel;
    public CustomLabel m_recruitingTimeLabel;
    public CustomLabel m_assetPerMinuteLabel;
    public CustomLabel m_currAssetLabel;
    public CustomLabel m_workTimeLabel;

    /// <summary>
    /// Set when the recruiting time has run out; after that CalcArbeitTime returns at once, so the
    /// buttons and labels are not set again each second.
    /// </summary>
    bool m_endArbeit = false;
    int m_arrayIndex;
    ArbeitSaveData m_saveData = null;


    public override void UpdateOneSecond()
    {
        CalcArbeitTime();
    }

    public void CalcArbeitTime()
    {
        if (m_saveData == null)
            return;
        if (m_saveData.unitIndex == 0)
            return;
        if (m_endArbeit == true)
            return;

        // Elapsed time is the global second counter minus the stored start time.
        TimeData workTime = TimerManager.Instance.totalSecond - m_saveData.startTime;
        if (workTime >= m_saveData.recruitingTime)
        {
            // Capped so work time and earnings never go past the recruiting time.
            workTime = m_saveData.recruitingTime;

            m_recruitingTimeLabel.SetText(ScriptManager.Instance.GetText("ArbeitRecruitingTimeEnd"));
            m_arbeitChangeButton.SetActive(false);
            m_arbeitEndButton.SetActive(false);
            m_recieveAssetEndButton.SetActive(true);
            m_endArbeit = true;
        }
        else
            m_recruitingTimeLabel.SetTextScriptArgument(m_saveData.recruitingTime.hours, m_saveData.recruitingTime.minutes);

        m_workTimeLabel.SetTextScriptArgument(workTime.hours, workTime.minutes, workTime.seconds);

        // Earnings count whole minutes only: 125 seconds at 47 per minute shows 2 * 47 = 94.
        if (m_saveData.gold == true)
            m_currAssetLabel.SetTextScriptArgument(workTime.totalSeconds / 60 * m_saveData.assetPerMinute);
        else
            m_currAssetLabel.SetTextScriptArgument(workTime.totalSeconds / 60 * m_saveData.assetPerMinute);
    }

    public void SetArbeit(int arrayIndex, ArbeitSaveData saveData)
    {
        m_arrayIndex = arrayIndex;
        m_saveData = saveData;
        name = "ArbeitingList" + arrayIndex;	// the slot's entry is found by its place

        // A unitIndex of 0 marks an empty slot: the work labels are hidden and only the change
        // button is offered.
        if (saveData.unitIndex == 0)
        {
            m_incomeTypeLabel.SetTextScriptArgument(string.Empty);
            m_assetPerMinuteLabel.SetActive(false);
            m_workTimeLabel.SetActive(false);
            m_recruitingTimeLabel.SetActive(false);
            m_currAssetLabel.SetActive(false);
            m_arbeitChangeButton.SetActive(true);
            m_arbeitEndButton.SetActive(false);
            m_recieveAssetEndButton.SetActive(false);
        }
        else
        {
            m_assetPerMinuteLabel.SetActive(true);
            m_workTimeLabel.SetActive(true);
            m_recruitingTimeLabel.SetActive(true);
            m_currAssetLabel.SetActive(true);

            m_unitIcon.SetTeammateInfo(null, saveData.unitIndex);

            if (saveData._gold == true)
                m_incomeTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText("Gold"));
            else
                m_incomeTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText("Soul"));

            m_assetPerMinuteLabel.SetTextScriptArgument(saveData.assetPerMinute);
            m_arbeitChangeButton.SetActive(false);
            m_arbeitEndButton.SetActive(true);
            m_recieveAssetEndButton.SetActive(false);
        }

        CalcArbeitTime();
    }

    public void ArbeitChange()
    {
        // When IsCheckTime is false, the "ArbeitLimit" popup is shown and the list panel does not
        // open.
        if (TimerManager.Instance.IsCheckTime() == false)
        {
            PopupInfo.Instance.SetTextIndex("ArbeitLimit");
            return;
        }

        TownScene.Instance.m_arbeitPanel.m_arbeitListPanel.OpenPanel(m_arrayIndex);
    }
    public void ArbeitEnd()
    {
        if (TimerManager.Instance.IsCheckTime() == false)
        {
            PopupInfo.Instance.SetTextIndex("ArbeitLimit");
            return;
        }

        TownScene.Instance.m_arbeitPanel.m_arbeitEndPanel.OpenPanel(m_arrayIndex);
    }

    public void RecieveAsset()
    {
        if (TimerManager.Instance.IsCheckTime() == false)
        {
            PopupInfo.Instance.SetTextIndex("ArbeitLimit");
            return;
        }

        // Pays for the whole recruiting time, not the elapsed time: 14400 seconds at 47 per minute
        // gives 240 * 47 = 11280.
        var gain = m_saveData.recruitingTime.totalSeconds / 60 * m_saveData.assetPerMinute;

        var unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_saveData.unitIndex);
        var unitStatus = Util.CalcStatus(null, TeamIndex.PLAYER, unitSaveData.unitIndex, unitSaveData.level, unitSaveData.grade);
        var assetUp = unitStatus.GetStatusValue(StatusIndex.GainAssets);
        // Adds the unit's GainAssets stat as a percent, passed through Util.Lower; a stat of 10 on
        // 11280 adds about 1128.
        gain += Util.Lower(gain * assetUp * 0.01f);

        if (m_saveData.gold == true)
        {
            PopupInfo.Instance.SetTextIndexArgument("ArbeitRecieve", ScriptManager.Instance.GetText("Gold"), gain);
            UserInfo.Instance.invenData.gold += gain;
        }
        else
        {
            PopupInfo.Instance.SetTextIndexArgument("ArbeitRecieve", ScriptManager.Instance.GetText("Soul"), gain);
            UserInfo.Instance.invenData.soul += gain;
        }

        // Both the player's total and the unit's own count go up, which raises the career bonus on
        // the unit's next job.
        UserInfo.Instance.playerData.numCompleteArbeit++;
        UserInfo.Instance.teamData.AddCompleteArbeit(m_saveData.unitIndex);
        UserInfo.Instance.arbeitData.EndArbeit(m_arrayIndex);

        // Rebuilds the rows from the stored slots, so this row shows the emptied slot.
        TownScene.Instance.m_arbeitPanel.Refresh();

        // The event carries the unit index read from m_saveData.
        object[] paramList = { m_saveData.unitIndex };
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CompleteArbeit, paramList);
    }
}
