/*
 * Editor panel that edits a BuffData's stat and value: Start lists every StatusIndex name, SetData
 * parses the popup and box into the BuffData passed by ref, ShowData writes them back and Reset
 * sets None and 0.
 */
using UnityEngine;

public class STAddStatBuffPanel : STBuffBasePanel
{
    public UIPopupList m_statList;
    public UIInput m_valueInput;

    void Start()
    {
        m_statList.items.Clear();
        for (StatusIndex loopStatIndex = StatusIndex.None; loopStatIndex < StatusIndex.Max; ++loopStatIndex)
        {
            m_statList.items.Add(string.Format("{0}", loopStatIndex));
        }
    }

    public override void SetData(ref BuffData currData)
    {
        currData._statIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_statList.value);
        // Blank text keeps the current _value; other non-numeric text makes float.Parse throw.
        if (!(m_valueInput.value == null) && !(m_valueInput.value == string.Empty))
        {
            currData._value = float.Parse(m_valueInput.value);
        }
    }

    public override void ShowData(ref BuffData currData)
    {
        m_statList.value = string.Format("{0}", currData._statIndex);
        m_valueInput.value = string.Format("{0}", currData._value);
    }

    public override void Reset()
    {
        m_statList.value = string.Format("None");
        m_valueInput.value = string.Format("{0}", 0);
    }
}
