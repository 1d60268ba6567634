/*
 * Editor panel that edits a BuffData's stat and value, the kept-turn count and good flag of a buff
 * to add, and the action-event message. Start fills the stat and message popups with enum names;
 * SetData, ShowData and Reset move values between those widgets and the BuffData passed by ref, or
 * back to None, 0 and false.
 */
using UnityEngine;

public class STAddBuffByMessageBuffPanel : STBuffBasePanel
{
    public UIPopupList m_statList;
    public UIInput m_valueInput;
    public UIInput m_addBuffKeepTurnInput;
    public UIToggle m_addBuffGoodToggle;

    public UIPopupList m_eventMessageList;

    void Start()
    {
        m_statList.items.Clear();
        // Covers None up to but not including Max, so every popup item is a name Enum.Parse
        // accepts.
        for (StatusIndex loopStatIndex = StatusIndex.None; loopStatIndex < StatusIndex.Max; ++loopStatIndex)
        {
            m_statList.items.Add(string.Format("{0}", loopStatIndex));
        }

        m_eventMessageList.items.Clear();
        for (ActionEventMessage loopMessage = ActionEventMessage.None; loopMessage < ActionEventMessage.Max; ++loopMessage)
        {
            m_eventMessageList.items.Add(string.Format("{0}", loopMessage));
        }
    }

    public override void SetData(ref BuffData currData)
    {
        currData._statIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_statList.value);
        // A blank value or turn box leaves the current field as it was; non-numeric text throws
        // from Parse.
        if (!(m_valueInput.value == null) && !(m_valueInput.value == string.Empty))
        {
            currData._value = float.Parse(m_valueInput.value);
        }

        currData._message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), m_eventMessageList.value);

        if (!(m_addBuffKeepTurnInput.value == null) && !(m_addBuffKeepTurnInput.value == string.Empty))
        {
            // Turns are parsed as int, so a decimal such as 2.5 throws here.
            currData._addBuffKeepTurn = int.Parse(m_addBuffKeepTurnInput.value);
        }
        currData._addBuffGood = m_addBuffGoodToggle.value;
    }

    public override void ShowData(ref BuffData currData)
    {
        m_statList.value = string.Format("{0}", currData._statIndex);
        m_valueInput.value = string.Format("{0}", currData._value);
        m_addBuffKeepTurnInput.value = string.Format("{0}", currData._addBuffKeepTurn);
        m_addBuffGoodToggle.value = currData._addBuffGood;

        m_eventMessageList.value = string.Format("{0}", currData._message);
    }

    public override void Reset()
    {
        m_statList.value = string.Format("None");
        m_valueInput.value = string.Format("{0}", 0);
        m_addBuffKeepTurnInput.value = string.Format("{0}", 0);
        m_addBuffGoodToggle.value = false;

        m_eventMessageList.value = string.Format("None");
    }
}
