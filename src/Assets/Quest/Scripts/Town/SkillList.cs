/*
 * Each SkillList is one clickable skill slot row built by SkillPanel. It keeps the slot it stands
 * for, the group it belongs to and a skill index, redraws its button from that index, and on click
 * passes its slot to the SkillPanel singleton handler that matches its group.
 */
using UnityEngine;

public class SkillList : MonoBehaviour
{
    /// <summary>
    /// The slot this row shows; SkillPanel finds rows by comparing this value.
    /// </summary>
    private SkillSlotIndex m_slotIndexIndex;

    /// <summary>
    /// Picks which SkillPanel handler a click goes to; Refresh overwrites it with ActiveNotHave
    /// when the slot is empty.
    /// </summary>
    private ButtonGroupIndex m_buttonGroupIndex;


    public SelectCustomButton m_selectButton;
    public UISprite m_activeSprite;

    public int skillIndex
    {
        get;
        set;
    }

    public void SetInfo(ButtonGroupIndex index, SkillSlotIndex slotIndex, int _skillIndex)
    {
        m_buttonGroupIndex = index;
        m_slotIndexIndex = slotIndex;
        skillIndex = _skillIndex;
        Refresh();
    }

    public void Refresh()
    {
        // Index 0 means an empty slot: gray button, no name, active sprite shown, and the row
        // becomes an ActiveNotHave row so a click opens the learn list.
        if (skillIndex == 0)
        {
            m_selectButton.m_background.spriteName = "ButtonNormalGray";
            m_selectButton.m_text.SetText(string.Empty);
            m_activeSprite.gameObject.SetActive(true);
            m_buttonGroupIndex = ButtonGroupIndex.ActiveNotHave;
        }
        else
        {
            m_selectButton.m_background.spriteName = "ButtonNormalGreen";
            m_selectButton.m_text.SetText(ScriptManager.Instance.GetSkillScript(skillIndex)._skillName);
            m_activeSprite.gameObject.SetActive(false);
        }
    }

    void SkillListButton()
    {
        switch (m_buttonGroupIndex)
        {
            case ButtonGroupIndex.BelongSkill:
                SkillPanel.Instance.ClickBelongSkillList(m_slotIndexIndex);
                break;
            case ButtonGroupIndex.SelectSkill:
                SkillPanel.Instance.ClickSelectSkillList(m_slotIndexIndex);
                break;
            case ButtonGroupIndex.ActiveNotHave:
                SkillPanel.Instance.ClickActiveNotHave(m_slotIndexIndex);
                break;
        }
    }
    public void ShowSelect(bool show)
    {
        m_selectButton.ShowSelect(show);
    }
    public ButtonGroupIndex GetGroupIndex()
    {
        return m_buttonGroupIndex;
    }
    public SkillSlotIndex GetSlotIndex()
    {
        return m_slotIndexIndex;
    }

    /// <summary>
    /// Only the stored index and group change here; the caller must call Refresh to redraw, as
    /// SkillLearnComplete does.
    /// </summary>
    public void LearnSkill(SkillSaveData info)
    {
        skillIndex = info._skillIndex;
        m_buttonGroupIndex = ButtonGroupIndex.SelectSkill;
    }

}
