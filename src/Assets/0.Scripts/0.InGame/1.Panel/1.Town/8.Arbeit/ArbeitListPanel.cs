/*
 * Lets the player pick an idle unit for one work slot, preview what it will earn, and store the
 * choice. OpenPanel clears the preview labels, defaults the income type to gold and fills a grid
 * with each teammate not already working. Clicking a unit, a toggle or a time entry leads to
 * SetPersonalHystory, which recomputes the unit's record, career bonus and per-minute rate and
 * keeps that rate in m_assetPerMinute. Summit then writes the slot through arbeitData.SetArbeit
 * and rebuilds the slot list on ArbeitPanel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArbeitListPanel : GuiPanel
{
    /// <summary>
    /// Both the floor and the scale of the rate: the rate is this value plus this value times
    /// bonus, level rate and time rate.
    /// </summary>
    const int BASE_ASSET_PER_MINUTE = 15;

    public UnitIcon m_selectUnitIcon;
    public CustomLabel m_nameLabel;
    public CustomLabel m_jobLabel;
    public CustomLabel m_levelLabel;
    public CustomLabel m_addAssetStatLabel;
    public CustomLabel m_totalNumLabel;
    public CustomLabel m_completeNumLabel;
    public CustomLabel m_giveupNumLabel;
    public CustomLabel m_carrerBonusLabel;
    public UIToggle m_goldToggle;
    public UIToggle m_soulToggle;
    public UIPopupList m_recrutTimeList;
    public CustomLabel m_assetPerMinuteLabel;
    public CustomLabel m_totalIncomeLabel;
    /// <summary>
    /// Slot being edited; ClosePanel sets it to -1, so it is only meaningful while the panel is
    /// open.
    /// </summary>
    int m_arrayIndex = 0;
    /// <summary>
    /// OpenPanel does not reset this, so the recruiting time picked last time carries over to the
    /// next opening.
    /// </summary>
    TimeData m_recrutingData = new TimeData();
    bool m_gold;
    int m_assetPerMinute = 0;

    public UIGrid m_arbeitEnableUnitListGrid;


    /// <summary>
    /// Assigned ClickEnableUnit on first open and handed to every icon in the list, so a click on
    /// any icon selects that unit.
    /// </summary>
    DelegateClickUnitIcon m_clickUnitIcon = null;

    public void OpenPanel(int arrayIndex)
    {
        this.ShowPanel();

        if (m_clickUnitIcon == null)
            m_clickUnitIcon = ClickEnableUnit;

        m_arrayIndex = arrayIndex;

        m_goldToggle.value = true;
        m_gold = true;

        m_selectUnitIcon.Reset();
        m_nameLabel.SetTextScriptArgument(string.Empty);
        m_jobLabel.SetTextScriptArgument(string.Empty);
        m_levelLabel.SetTextScriptArgument(string.Empty);
        m_addAssetStatLabel.SetTextScriptArgument(0);
        m_totalNumLabel.SetTextScriptArgument(0);
        m_completeNumLabel.SetTextScriptArgument(0);
        m_giveupNumLabel.SetTextScriptArgument(0);
        m_carrerBonusLabel.SetTextScriptArgument(0);
        m_assetPerMinuteLabel.SetTextScriptArgument(0);
        m_totalIncomeLabel.SetTextScriptArgument(0);

        SetEnableUnitList();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        m_arrayIndex = -1;

        Util.RemoveGridChild(m_arbeitEnableUnitListGrid);
    }


    public void Summit()
    {
        // SetArbeit must run before ClosePanel, because ClosePanel sets m_arrayIndex to -1; the
        // slot list is refreshed in between so it shows the new entry.
        UserInfo.Instance.arbeitData.SetArbeit(m_arrayIndex, string.Empty, m_selectUnitIcon.unitIndex, m_gold, m_assetPerMinute, m_recrutingData);
        TownScene.Instance.m_arbeitPanel.Refresh();
        ClosePanel();
    }

    public void ClickEnableUnit(UnitIcon unitIcon)
    {
        m_selectUnitIcon.SetTeammateInfo(null, unitIcon.unitIndex);

        SetPersonalHystory();
    }
    
    public void ClickGold()
    {
        m_soulToggle.value = false;
        m_gold = true;
        SetPersonalHystory();
    }
    public void ClickSoul()
    {
        m_goldToggle.value = false;
        m_gold = false;
        SetPersonalHystory();
    }

    public void ChangeRecrutingTime()
    {
        // The popup value is read as a number of hours, so "4" gives 4*60*60 = 14400 seconds;
        // int.Parse throws on text that is not an integer.
        m_recrutingData.totalSeconds = int.Parse(m_recrutTimeList.value) * 60 * 60;
        SetPersonalHystory();
    }

    public void SetPersonalHystory()
    {
        // Nothing to preview until a unit is picked; an icon whose unitIndex is 0 counts as no
        // unit.
        if (m_selectUnitIcon == null || m_selectUnitIcon.unitIndex == 0)
            return;

        var saveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIcon.unitIndex);
        var unitScript = ScriptManager.Instance.GetUnitScript(saveData.unitIndex);
        m_nameLabel.SetTextScriptArgument(unitScript._unitName);
        m_jobLabel.SetTextScriptArgument(ScriptManager.Instance.GetText(unitScript._unitType.ToString()));
        m_levelLabel.SetTextScriptArgument(saveData.level);

        var unitStatus = Util.CalcStatus(null, TeamIndex.PLAYER, m_selectUnitIcon.unitIndex, saveData.level, saveData.grade);
        var val = unitStatus.GetStatusValue(StatusIndex.GainAssets);
        m_addAssetStatLabel.SetTextScriptArgument(val.ToString());


        var totalNum = saveData._numCompleteArbeit + saveData._numGiveupArbeit;
        m_totalNumLabel.SetTextScriptArgument(totalNum);
        m_completeNumLabel.SetTextScriptArgument(saveData._numCompleteArbeit);
        m_giveupNumLabel.SetTextScriptArgument(saveData._numGiveupArbeit);

        // Each finished job adds 1% and each given-up job takes away 3%, clamped to 0.5..1.3; 10
        // finished and 2 given up gives 1 + (10 - 6) * 0.01 = 1.04, shown as about 4.
        var bonus = 1.0f + (saveData._numCompleteArbeit - saveData.numGiveupArbeit * 3) * 0.01f;
        if (bonus > 1.3f)
            bonus = 1.3f;
        else if (bonus < 0.5f)
            bonus = 0.5f;
        m_carrerBonusLabel.SetTextScriptArgument((bonus - 1.0f) * 100);

        var levelRate = saveData.level / 10.0f;
        // Integer division counts whole hours only, so 14400 seconds gives 4 and a rate of 1.04,
        // while 5400 seconds gives 1.
        var timeRate = 1.0f + (m_recrutingData.totalSeconds / 3600) * 0.01f;
        // Level 20, bonus 1.04 and 4 hours give 15 + (int)(15 * 1.04 * 2.0 * 1.04) = 15 + 32 = 47
        // per minute.
        m_assetPerMinute = BASE_ASSET_PER_MINUTE + (int)(BASE_ASSET_PER_MINUTE * bonus * levelRate * timeRate);

        // Soul pays a quarter of the gold rate, with integer division: 47 becomes 11.
        if (m_gold == false)
            m_assetPerMinute /= 4;

        m_assetPerMinuteLabel.SetTextScriptArgument(m_assetPerMinute.ToString());

        // The total counts whole minutes and adds the GainAssets stat as a percent: 47 * 240 * (1
        // + 10 * 0.01) = 12408 for a stat of 10.
        m_totalIncomeLabel.SetTextScriptArgument(m_assetPerMinute * (m_recrutingData.totalSeconds / 60) * (1.0f + val * 0.01f));
    }

    public void ArbeitExitPanel()
    {
        ClosePanel();
    }

    public void SetEnableUnitList()
    {
        Util.RemoveGridChild(m_arbeitEnableUnitListGrid);

        // Keyed by unit name so the grid is built in name order; Add throws if two units share a
        // name.
        SortedDictionary<string, UnitSaveData> unitSaveData = new SortedDictionary<string, UnitSaveData>();
        var unitList = UserInfo.Instance.teamData.LoadUnitList();
        for (int i = 0; i < unitList.Count; i++)
        {
            var saveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitList[i]);
            var unitScript = ScriptManager.Instance.GetUnitScript(unitList[i]);
            if (saveData == null)
                continue;

            unitSaveData.Add(unitScript._unitName, saveData);
        }

        foreach (var unit in unitSaveData)
        {
            var saveData = unit.Value;
            // Units already placed in a slot are left out, so one unit cannot hold two slots from
            // this list.
            if (UserInfo.Instance.arbeitData.IsArbeit(saveData.unitIndex))
                continue;

            var obj = ResourceManager.Instance.ClonePrefab("UnitIcon");
            var unitIcon = obj.GetComponent<UnitIcon>();
            unitIcon.SetTeammateInfo(m_clickUnitIcon, saveData.unitIndex);

            Util.AddGridChild(obj, m_arbeitEnableUnitListGrid);
        }

        // Asks the grid to lay out the newly added icons.
        m_arbeitEnableUnitListGrid.repositionNow = true;
    }
}
