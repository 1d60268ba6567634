/*
 * Editor panel that edits a BuffData's stat, value, max value and action-event message. Start
 * fills both popups with enum names, SetData parses the widgets into the BuffData passed by ref,
 * ShowData formats that data back into the widgets, and Reset sets them to None and 0.
 */
using UnityEngine;

public class STAccumStatByMessageBuffPanel : STBuffBasePanel
{
    public UIPopupList m_statList;
    public UIInput m_maxValueInput;
    public UIInput m_valueInput;

    public UIPopupList m_eventMessageList;

    void Start()
    {
        m_statList.items.Clear();
        // Lists every value from None up to but not including Max by its name, so the popup
        // strings are exactly what Enum.Parse accepts in SetData.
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
        // Enum.Parse throws if the popup text is not a StatusIndex name, for example an empty
        // value.
        currData._statIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_statList.value);
        // A blank box leaves the existing _value untouched; non-numeric text makes float.Parse
        // throw. The max value box below follows the same rule.
        if (!(m_valueInput.value == null) && !(m_valueInput.value == string.Empty))
        {
            currData._value = float.Parse(m_valueInput.value);
        }
        if (!(m_maxValueInput.value == null) && !(m_maxValueInput.value == string.Empty))
        {
            currData._maxValue = float.Parse(m_maxValueInput.value);
        }

        currData._message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), m_eventMessageList.value);
    }

    public override void ShowData(ref BuffData currData)
    {
        m_statList.value = string.Format("{0}", currData._statIndex);
        m_valueInput.value = string.Format("{0}", currData._value);
        m_maxValueInput.value = string.Format("{0}", currData._maxValue);

        m_eventMessageList.value = string.Format("{0}", currData._message);
    }

    public override void Reset()
    {
        m_statList.value = string.Format("None");
        m_valueInput.value = string.Format("{0}", 0);
        m_maxValueInput.value = string.Format("{0}", 0);

        m_eventMessageList.value = string.Format("None");
    }
}
