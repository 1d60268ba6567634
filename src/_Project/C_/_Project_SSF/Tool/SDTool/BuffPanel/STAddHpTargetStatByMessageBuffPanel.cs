/*
 * Editor panel that edits a BuffData's target stat, target value and action-event message. Start
 * fills both popups with enum names, SetData parses the widgets into the BuffData passed by ref,
 * ShowData formats it back, and Reset sets None and 0.
 */
using UnityEngine;

public class STAddHpTargetStatByMessageBuffPanel : STBuffBasePanel
{
    public UIPopupList m_targetStatList;
    public UIInput m_targetValueInput;

    public UIPopupList m_eventMessageList;

    void Start()
    {
        m_targetStatList.items.Clear();
        // Every StatusIndex from None to the one before Max is added by name, matching what
        // Enum.Parse reads back in SetData.
        for (StatusIndex loopStatIndex = StatusIndex.None; loopStatIndex < StatusIndex.Max; ++loopStatIndex)
        {
            m_targetStatList.items.Add(string.Format("{0}", loopStatIndex));
        }

        m_eventMessageList.items.Clear();
        for (ActionEventMessage loopMessage = ActionEventMessage.None; loopMessage < ActionEventMessage.Max; ++loopMessage)
        {
            m_eventMessageList.items.Add(string.Format("{0}", loopMessage));
        }
    }

    public override void SetData(ref BuffData currData)
    {
        currData._targetStatIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_targetStatList.value);
        // Only a non-empty box overwrites _targetValue; otherwise the earlier value stays, and
        // non-numeric text makes float.Parse throw.
        if (!(m_targetValueInput.value == null) && !(m_targetValueInput.value == string.Empty))
        {
            currData._targetValue = float.Parse(m_targetValueInput.value);
        }

        currData._message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), m_eventMessageList.value);
    }

    public override void ShowData(ref BuffData currData)
    {
        m_targetStatList.value = string.Format("{0}", currData._targetStatIndex);
        m_targetValueInput.value= string.Format("{0}", currData._targetValue);

        m_eventMessageList.value = string.Format("{0}", currData._message);
    }

    public override void Reset()
    {
        m_targetStatList.value = string.Format("None");
        m_targetValueInput.value = string.Format("{0}", 0);

        m_eventMessageList.value = string.Format("None");
    }
}
