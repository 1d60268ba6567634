/*
 * Skill screen for one team member, with two tabs: owned skills in slots Start through 10, and
 * selectable skills in slots from 11 up to the unit's selectSkillNum. Each tab rebuilds its grid
 * of SkillList rows from the unit's skillListInfo. A row click reaches one of the Click handlers,
 * which moves the highlight, stores the row in m_selectButton and calls Refresh to show the
 * strengthen area and its costs. Learning, removing and strengthening go through other TownScene
 * panels, which call back into SkillLearnComplete, SkillRemoveOK or the m_skillStrengthen delegate
 * so the row and details update. OpenPanel must run first, since it sets the unit index every step
 * reads.
 */
using UnityEngine;
using System;

public class SkillPanel : GuiPanel
{
    /// <summary>
    /// Set by the first Awake; SkillList rows and other panels reach this panel through it.
    /// </summary>
    static SkillPanel instance;

    private int m_selectUnitIndex;

    /// <summary>
    /// Highlighted row; remove, strengthen and learn all act on its slot.
    /// </summary>
    private SkillList m_selectButton;
    public GameObject m_strengthenObject;
    public DetailSkillInfo m_strengthenDetailInfo;
    public GameObject m_strengthenUIObject;
    public ItemIcon m_goldIcon;
    public ItemIcon m_skillStoneIcon;
    public CustomButton m_strengthenButton;
    public CustomButton m_removeButton;
    public GameObject m_belongSkillObject;
    public UIGrid m_belongSkillListGrid;
    public GameObject m_selectSkillObject;
    public UIGrid m_selectSkillListGrid;
    public CustomButton m_belongSkillButton;
    public CustomButton m_selectSkillButton;

    /// <summary>
    /// Set on open and cleared on close; SkillExit invokes it.
    /// </summary>
    private DelegateSkillExit m_skillExit;
    private DelegateSkillStrengthen m_skillStrengthen;

    public static SkillPanel Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// A second SkillPanel leaves the existing instance in place and never gets a strengthen
    /// delegate.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        if (instance != null)
            return;

        instance = this;

        // Passed to the strengthen confirm panel, so a confirmed strengthen refreshes this panel.
        m_skillStrengthen = new DelegateSkillStrengthen(SkillStrengthenOK);
    }

    public void OpenPanel(DelegateSkillExit skillExit, int selectUnitIndex)
    {
        ShowPanel();

        m_skillExit = skillExit;
        m_selectUnitIndex = selectUnitIndex;
        SetBelongSkill();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        m_skillExit = null;

        Util.RemoveGridChild(m_belongSkillListGrid);
        Util.RemoveGridChild(m_selectSkillListGrid);
    }

    public void SetBelongSkill()
    {
        m_belongSkillButton.SetEnable(false);
        m_selectSkillButton.SetEnable(true);

        m_strengthenObject.gameObject.SetActive(false);
        m_selectSkillObject.gameObject.SetActive(false);
        m_belongSkillObject.gameObject.SetActive(true);

        Util.RemoveGridChild(m_belongSkillListGrid);

        UnitSaveData tempInfo = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);
        
        // Owned slots run from SkillSlotIndex.Start to index 10 inclusive, and an empty slot gets
        // no row, unlike the selectable tab.
        for (SkillSlotIndex i = SkillSlotIndex.Start; (int)i <= 10; ++i)
        {
            if (tempInfo.skillListInfo[(int)i] == null)
                continue;

            GameObject tempSkillList = ResourceManager.Instance.ClonePrefab("SkillList");
            SkillList skillList = tempSkillList.GetComponent<SkillList>();
            int index = 0;
            SkillSaveData tempSkillInfo = tempInfo.skillListInfo[(int)i];
            if (tempSkillInfo != null)
            {
                index = tempSkillInfo._skillIndex;
            }

            skillList.SetInfo(ButtonGroupIndex.BelongSkill, i, index);
            Util.AddGridChild(tempSkillList, m_belongSkillListGrid);
        }
        m_belongSkillListGrid.repositionNow = true;
    }

    public void SetSelectSkill()
    {
        m_belongSkillButton.SetEnable(true);
        m_selectSkillButton.SetEnable(false);

        m_strengthenObject.gameObject.SetActive(false);
        m_belongSkillObject.gameObject.SetActive(false);
        m_selectSkillObject.gameObject.SetActive(true);

        Util.RemoveGridChild(m_selectSkillListGrid);

        UnitSaveData tempInfo = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);
        
        // Selectable slots start at index 11, and each of the first selectSkillNum gets a row even
        // when empty. A null entry shows as index 0, so its row becomes clickable for learning.
        // With selectSkillNum 3, the rows are slots 11, 12 and 13.
        for (int i = 0; i < tempInfo.selectSkillNum; ++i)
        {
            GameObject tempSkillList = ResourceManager.Instance.ClonePrefab("SkillList");
            SkillList skillList = tempSkillList.GetComponent<SkillList>();
            int index = 0;
            SkillSaveData tempSkillInfo = tempInfo.skillListInfo[(int)(11 + i)];
            if (tempSkillInfo != null)
            {
                index = tempSkillInfo._skillIndex;
            }
            skillList.SetInfo(ButtonGroupIndex.SelectSkill, (SkillSlotIndex)(11 + i), index);

            Util.AddGridChild(tempSkillList, m_selectSkillListGrid);
        }
        m_selectSkillListGrid.repositionNow = true;
    }

    public void Refresh(SkillList skillList)
    {
  
         // The previously selected row is redrawn first, so a learned or removed skill shows on
         // its button.
         if (m_selectButton != null)
         {
            m_selectButton.Refresh();
        }

        // An empty slot hides the whole strengthen area.
        if (skillList.skillIndex == 0)
        {
            m_strengthenObject.gameObject.SetActive(false);
        }
        else
        {
            m_strengthenObject.gameObject.SetActive(true);

            UnitSaveData teamTempInfo = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);

            // Save data is read by the row's slot, so the level reflects any strengthen just made.
            SkillSaveData skillInfo = teamTempInfo.skillListInfo[(int)skillList.GetSlotIndex()];
            int level = skillInfo._level;
            SkillScript skillTempScript = ScriptManager.Instance.GetSkillScript(skillInfo._skillIndex);

            m_strengthenDetailInfo.SetSkillInfo(skillInfo._skillIndex, level);

            // Remove is offered only for rows outside the owned tab.
            if (m_selectButton != null && m_selectButton.GetGroupIndex() != ButtonGroupIndex.BelongSkill)
            {
                m_removeButton.SetActive(true);
            }
            else
            {
                m_removeButton.SetActive(false);
            }

            // Strengthening stays possible while the level is below the count of level entries in
            // the skill script. At that count, the cost icons and button hide.
            if (level < skillTempScript._skillLevelData.Length)
            {
                m_goldIcon.SetActive(true);
                m_skillStoneIcon.SetActive(true);
                m_strengthenButton.SetActive(true);

                int goldPrice = 0;
                int skillStonePrice = 0;

                // The base cost is chosen by the unit's maxGrade; any other grade leaves both
                // bases at 0, so the price shows as 0.
                if (teamTempInfo.maxGrade == 3)
                {
                    goldPrice = 2500;
                    skillStonePrice = 3;
                }
                else if(teamTempInfo.maxGrade == 4)
                {
                    goldPrice = 5000;
                    skillStonePrice = 5;
                }
                else if (teamTempInfo.maxGrade == 5)
                {
                    goldPrice = 10000;
                    skillStonePrice = 10;
                }

                // Gold doubles each level and stones grow linearly. At maxGrade 4 and level 2,
                // gold is 5000 * 2^2 = 20000 and stones 5 * 2 = 10.
                m_goldIcon.SetIcon(UserInfo.Instance.invenData.m_goldIndex, goldPrice * (int)Math.Pow(2, level));
                m_skillStoneIcon.SetIcon(UserInfo.Instance.invenData.m_skillStoneIndex, skillStonePrice * level);

                bool enough = true;
                // Compared against the count SetIcon just put on the icon; the icon is flagged as
                // lacking when the balance falls short.
                if (UserInfo.Instance.invenData.gold < m_goldIcon._itemNum)
                {
                    enough = false;
                    m_goldIcon.LackAsset(true);
                }

                bool enough2 = true;
                if (UserInfo.Instance.invenData.skillStone < m_skillStoneIcon._itemNum)
                {
                    enough2 = false;
                    m_skillStoneIcon.LackAsset(true);
                }

                // The button is enabled only when both gold and skill stones cover the price.
                if (enough == true && enough2 == true)
                {
                    m_strengthenButton.SetEnable(true);
                }
                else
                {
                    m_strengthenButton.SetEnable(false);
                }
            }
            else
            {
                m_goldIcon.SetActive(false);
                m_skillStoneIcon.SetActive(false);
                m_strengthenButton.SetActive(false);
            }
        }

        // The character info panel is redrawn for this unit after every refresh.
        TownScene.Instance.m_infoPanel.SetCharacter(m_selectUnitIndex);
    }

    public void ClickBelongSkillList(SkillSlotIndex slotIndex)
    {
        if (m_selectButton != null)
        {
            m_selectButton.ShowSelect(false);
        }

        m_selectButton = GetBelongSkillButton(slotIndex);
        m_selectButton.ShowSelect(true);

        Refresh(m_selectButton);
    }

    public void ClickSelectSkillList(SkillSlotIndex slotIndex)
    {
        if (m_selectButton != null)
        {
            m_selectButton.ShowSelect(false);
        }

        m_selectButton = GetSelectSkillButton(slotIndex);
        m_selectButton.ShowSelect(true);

        Refresh(m_selectButton);
    }

    /// <summary>
    /// Empty rows exist only in the selectable tab, so the row is searched there. The learn panel
    /// opens for this unit and slot before the details refresh.
    /// </summary>
    public void ClickActiveNotHave(SkillSlotIndex slotIndex)
    {
        if (m_selectButton != null)
        {
            m_selectButton.ShowSelect(false);
        }

        m_selectButton = GetSelectSkillButton(slotIndex);
        m_selectButton.ShowSelect(true);

        TownScene.Instance.m_skillLearnPanel.OpenPanel(m_selectUnitIndex , slotIndex);

        Refresh(m_selectButton);
    }

    public void SkillBelong()
    {
        SetBelongSkill();
    }

    public void SkillSelect()
    {
        SetSelectSkill();
    }

    /// <summary>
    /// Called when learning finishes: the row takes the learned skill index, becomes a SelectSkill
    /// row and is redrawn, then the learn panel closes.
    /// </summary>
    public void SkillLearnComplete(SkillSaveData saveData)
    {
        m_selectButton.LearnSkill(saveData);
        Refresh(m_selectButton);
        TownScene.Instance.m_skillLearnPanel.ClosePanel();
    }

    public void SkillDoRemove()
    {
        TownScene.Instance.m_removeSkillConfirmPanel.OpenPanel(m_selectUnitIndex, m_selectButton.GetSlotIndex());
    }

    /// <summary>
    /// Clears the slot in save data and zeroes the row's index, so Refresh turns it back into an
    /// empty, learnable row.
    /// </summary>
    public void SkillRemoveOK(int unitIndex, SkillSlotIndex slotIndex)
    {
        SoundManager.Instance.PlayActionSound("LevelUp");
        UserInfo.Instance.teamData.RemoveSkill(unitIndex, slotIndex);
        m_selectButton.skillIndex = 0;
        Refresh(m_selectButton);
    }

    public void SkillDoStrengthen()
    {
        // The costs passed are the ones Refresh last put on the icons, so they match what the
        // player saw.
        TownScene.Instance.m_skillStrengthenConfirmPanel.OpenPanel(m_skillStrengthen, m_selectUnitIndex, m_selectButton.GetSlotIndex(), m_goldIcon._itemNum, m_skillStoneIcon._itemNum);
    }

    public void SkillStrengthenOK()
    {
        Refresh(m_selectButton);
    }

    /// <summary>
    /// Linear search of the grid children by slot; it returns null when no row has that slot.
    /// </summary>
    public SkillList GetBelongSkillButton(SkillSlotIndex slotIndex)
    {
        for (int i = 0; i < m_belongSkillListGrid.transform.childCount; ++i)
        {
            SkillList tempList = m_belongSkillListGrid.transform.GetChild(i).GetComponent<SkillList>();
            if (tempList.GetSlotIndex() == slotIndex)
            {
                return tempList;
            }
        }

        return null;
    }

    public SkillList GetSelectSkillButton(SkillSlotIndex slotIndex)
    {
        for (int i = 0; i < m_selectSkillListGrid.transform.childCount; ++i)
        {
            SkillList tempList = m_selectSkillListGrid.transform.GetChild(i).GetComponent<SkillList>();
            if (tempList.GetSlotIndex() == slotIndex)
            {
                return tempList;
            }
        }

        return null;
    }

    void ShowStrengthenUIPanel(bool show)
    {
        m_strengthenUIObject.SetActive(show);
    }

    public void SkillExit()
    {
        m_skillExit.Invoke();
    }
}
