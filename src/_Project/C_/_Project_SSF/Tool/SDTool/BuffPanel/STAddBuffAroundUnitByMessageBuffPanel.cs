/*
 * Editor panel for a BuffData that combines an action-event message, a target stat with a target
 * value and count (each with an Up toggle), a tile check area with a team flag, and a buff to add
 * (stat, value, kept turns and good flag). Start fills four popups from enum ranges. SetData reads
 * every widget into the BuffData passed by ref, ShowData writes those fields back as text and
 * toggle states, and Reset restores defaults. The same widgets are used in both directions, so
 * each popup's text must stay an enum member name for SetData to parse it.
 */
using UnityEngine;

public class STAddBuffAroundUnitByMessageBuffPanel : STBuffBasePanel
{
    public UIPopupList m_eventMessageList;

    public UIPopupList m_targetStatList;
    public UIInput m_targetValueInput;
    public UIToggle m_targetValueUpToggle;
    public UIInput m_targetNumInput;
    public UIToggle m_targetNumUpToggle;

    public UIInput m_rangeXInput;
    public UIInput m_rangeZInput;
    public UIPopupList m_rangeSizeIndexList;
    public UIToggle m_checkTeamToggle;

    public UIPopupList m_statList;
    public UIInput m_valueInput;
    public UIInput m_addBuffKeepTurnInput;
    public UIToggle m_goodBuffToggle;

    void Start()
    {
        m_statList.items.Clear();
        // Both stat popups get the same full StatusIndex list, from None up to the value before
        // Max.
        for (StatusIndex loopStatIndex = StatusIndex.None; loopStatIndex < StatusIndex.Max; ++loopStatIndex)
        {
            m_statList.items.Add(string.Format("{0}", loopStatIndex));
        }

        m_targetStatList.items.Clear();
        for (StatusIndex loopStatIndex = StatusIndex.None; loopStatIndex < StatusIndex.Max; ++loopStatIndex)
        {
            m_targetStatList.items.Add(string.Format("{0}", loopStatIndex));
        }

        m_eventMessageList.items.Clear();
        for (ActionEventMessage loopMessage = ActionEventMessage.None; loopMessage < ActionEventMessage.Max; ++loopMessage)
        {
            m_eventMessageList.items.Add(string.Format("{0}", loopMessage));
        }

        m_rangeSizeIndexList.items.Clear();
        // Range sizes start at Rhomboidal rather than None, which is why Reset selects Rhomboidal;
        // any TileSizeIndex below it has no popup entry.
        for (TileSizeIndex loopRangeIndex = TileSizeIndex.Rhomboidal; loopRangeIndex < TileSizeIndex.Max; ++loopRangeIndex)
        {
            m_rangeSizeIndexList.items.Add(string.Format("{0}", loopRangeIndex));
        }
    }

    public override void SetData(ref BuffData currData)
    {
        // Each Enum.Parse throws if its popup text is not a member name, for example when nothing
        // has been selected.
        currData._message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), m_eventMessageList.value);

        currData._targetStatIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_targetStatList.value);
        // Numeric boxes are only parsed when non-empty, so a cleared box keeps whatever currData
        // already held; text such as 1.5 in an int box makes int.Parse throw.
        if (!(m_targetValueInput.value == null) && !(m_targetValueInput.value == string.Empty))
        {
            currData._targetValue = float.Parse(m_targetValueInput.value);
        }
        // Toggles have no empty state and are copied on every call.
        currData._targetValueUp = m_targetValueUpToggle.value;

        if (!(m_targetNumInput.value == null) && !(m_targetNumInput.value == string.Empty))
        {
            currData._targetNum = int.Parse(m_targetNumInput.value);
        }
        currData._targetNumUp = m_targetNumUpToggle.value;

        if (!(m_rangeXInput.value == null) && !(m_rangeXInput.value == string.Empty))
        {
            // x and z are written separately into _checkTileSize, so a blank box changes only the
            // other axis; for example x "3" with z blank sets x to 3 and keeps the old z.
            currData._checkTileSize.x = int.Parse(m_rangeXInput.value);
        }
        if (!(m_rangeZInput.value == null) && !(m_rangeZInput.value == string.Empty))
        {
            currData._checkTileSize.z = int.Parse(m_rangeZInput.value);
        }
        // The size index is parsed on every call, unlike x and z.
        currData._checkTileSize.sizeIndex = (TileSizeIndex)System.Enum.Parse(typeof(TileSizeIndex), m_rangeSizeIndexList.value);

        currData._checkOurTeam = m_checkTeamToggle.value;

        currData._statIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_statList.value);
        if (!(m_valueInput.value == null) && !(m_valueInput.value == string.Empty))
        {
            currData._value = float.Parse(m_valueInput.value);
        }

        if (!(m_addBuffKeepTurnInput.value == null) && !(m_addBuffKeepTurnInput.value == string.Empty))
        {
            currData._addBuffKeepTurn = int.Parse(m_addBuffKeepTurnInput.value);
        }
        currData._addBuffGood = m_goodBuffToggle.value;
    }

    /// <summary>
    /// Mirrors SetData field for field; numbers go out through string.Format with the current
    /// culture, the same culture float.Parse reads them back with.
    /// </summary>
    public override void ShowData(ref BuffData currData)
    {
        m_eventMessageList.value = string.Format("{0}", currData._message);

        m_targetStatList.value = string.Format("{0}", currData._targetStatIndex);
        m_targetValueInput.value= string.Format("{0}", currData._targetValue);
        m_targetValueUpToggle.value = currData._targetValueUp;
        m_targetNumInput.value = string.Format("{0}", currData._targetNum);
        m_targetNumUpToggle.value = currData._targetNumUp;

        m_rangeXInput.value = string.Format("{0}", currData._checkTileSize.x);
        m_rangeZInput.value = string.Format("{0}", currData._checkTileSize.z);
        m_rangeSizeIndexList.value = string.Format("{0}", currData._checkTileSize.sizeIndex);
        m_checkTeamToggle.value = currData._checkOurTeam;

        m_statList.value = string.Format("{0}", currData._statIndex);
        m_valueInput.value = string.Format("{0}", currData._value);
        m_addBuffKeepTurnInput.value = string.Format("{0}", currData._addBuffKeepTurn);
        m_goodBuffToggle.value = currData._addBuffGood;
    }

    /// <summary>
    /// Every popup defaults to None except the range size, which uses Rhomboidal because that is
    /// the first item Start adds to it.
    /// </summary>
    public override void Reset()
    {
        m_eventMessageList.value = string.Format("None");

        m_targetStatList.value = string.Format("None");
        m_targetValueInput.value= string.Format("{0}", 0);
        m_targetValueUpToggle.value = false;
        m_targetNumInput.value = string.Format("{0}", 0);
        m_targetNumUpToggle.value = false;

        m_rangeXInput.value = string.Format("{0}", 0);
        m_rangeZInput.value = string.Format("{0}", 0);
        m_rangeSizeIndexList.value = string.Format("Rhomboidal");
        m_checkTeamToggle.value = false;

        m_statList.value = string.Format("None");
        m_valueInput.value = string.Format("{0}", 0);
        m_addBuffKeepTurnInput.value = string.Format("{0}", 0);
        m_goodBuffToggle.value = false;
    }
}
