/*
 * Battle HUD panel for the unit whose turn it is: name, HP, MP and shield bars, stat grid, a
 * button for each non-passive skill, and a target sub-panel. OpenPanel captures
 * BattleScene.turnUnit as the owner and builds the skill buttons; the refresh methods reread that
 * owner's status. Other code can set updateBattleInfo to get one refresh of owner and target on
 * the next Update. m_selectButton tracks the highlighted skill button across clicks.
 */
using UnityEngine;

public class BattleInfoPanel : GuiPanel
{
    static BattleInfoPanel instance;
    
    SkillButtonInfo m_selectButton;
    Unit m_owner;

    public DetailSkillInfoListPanel m_detailSkillPanel;
    public DetailStatusPanel m_statDetailPanel;

    public UIPanel m_playerPanel;
    public CustomLabel m_playerNameLabel;
    public CustomLabel m_playerHpLabel;
    public UISlider m_playerHpSlider;
    public CustomLabel m_playerMpLabel;
    public UISlider m_playerMpSlider;

    public CustomLabel m_playerShieldLabel;
    public UISlider m_playerShieldSlider;

    public StatInfoGrid m_playerGrid;
    public UIGrid m_playerSkillGrid;
    public UIPanel m_playerSkillPanel;

    public BattleInfoTargetPanel m_targetPanel;

    public bool updateBattleInfo { get; set; } // 정보가 갱신 명령.

    public static BattleInfoPanel Instance
    {
        get
        {
            return instance;
        }
    }

    public override void Awake()
    {
        base.Awake();

        instance = this;
        m_noBlockButton = false;
        m_targetPanel.m_noBlockButton = false;  // 턴마다 열고 닫는 대상 정보창도 버튼을 막지 않는다 (씬 설정)
        // Hidden right after registering the instance, so Instance can be used while the panel is
        // closed. Update does not run while the object is inactive.
        gameObject.SetActive(false);
    }

    public void Update()
    {
        // The flag is cleared before refreshing, so each request gives one refresh however often
        // it was set during the frame.
        if (updateBattleInfo)
        {
            updateBattleInfo = false;
            RefreshOwner(); // 캐릭터 정보창.
            m_targetPanel.RefreshTarget(); // 타겟 정보.
        }
    }
	
	public void OpenPanel()
	{
		ShowPanel();
		// The owner is fixed here. Later refreshes keep using it even after turnUnit changes,
		// until the next OpenPanel.
		m_owner = BattleScene.Instance.turnUnit;

		RefreshSkillInfo();
		RefreshOwner();
        m_targetPanel.gameObject.SetActive(false);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		// Removing the skill buttons on close means OpenPanel always rebuilds them.
		Util.RemoveGridChild(m_playerSkillGrid);
        m_targetPanel.gameObject.SetActive(false);
	}

	public void RefreshSkillInfo()
	{
		if (m_owner == null)
		{
			return;
		}

		// Old buttons are cleared and the drag panel reset before rebuilding, so a rebuild does
		// not stack duplicate buttons.
		Util.RemoveGridChild(m_playerSkillGrid);
		Util.ResetDragPanelPosition(m_playerSkillPanel);
		
		// Walks every slot from Attack up to, but not including, __End. Empty slots and passive
		// skills get no button.
		for (SkillSlotIndex index = SkillSlotIndex.Attack; index < SkillSlotIndex.__End; ++index)
        {
            SkillInfo info = m_owner.unitStatus.GetSkillInfoBySlotIndex(index);

            if (info == null)
            {
                continue;
            }

            if (info.GetSkillScript()._passiveSkill)
            {   // 패시브 스킬이면 노출시키지 않는다.
                continue;
            }

            GameObject skillSlot = ResourceManager.Instance.ClonePrefab("SkillButtonInfo");
            SkillButtonInfo buttonInfo = skillSlot.GetComponent<SkillButtonInfo>();
            buttonInfo.SetSkillInfo(info);
            
            if (m_owner.unitStatus.IsEnableSkillBySlotIndex(index))
            {
                buttonInfo.m_button.SetEnable(true);


                // Only an enabled Attack slot starts highlighted. If Attack is disabled, no new
                // selection is made here.
                if (index == SkillSlotIndex.Attack) // 기본 공격이면 Focus상태로 활성화 시킨다.
                {
                    m_selectButton = buttonInfo;
                    m_selectButton.m_button.ShowSelect(true);
                }
            }
            else
            {
                buttonInfo.m_button.SetEnable(false);
            }

            Util.AddGridChild(skillSlot, m_playerSkillGrid);
        }

		m_playerSkillGrid.repositionNow = true;
	}

    public void RefreshEnabelSkill()
    {
        if (m_owner == null)
        {
            return;
        }

        if (m_owner.unitStatus == null)
        {
            return;
        }

        // Works on the buttons already in the grid, so it only updates enable states after
        // RefreshSkillInfo has built them. Each child must carry a SkillButtonInfo.
        for (int i = 0; i < m_playerSkillGrid.transform.childCount; ++i)
        {
            SkillButtonInfo skillButton = m_playerSkillGrid.transform.GetChild(i).GetComponent<SkillButtonInfo>();

            if (m_owner.unitStatus.IsEnableSkillBySlotIndex(skillButton.m_skillInfo.GetSlotIndex()))
            {
                skillButton.m_button.SetEnable(true);
            }
            else
            {
                skillButton.m_button.SetEnable(false);
            }
        }
    }

	public void RefreshOwner()
	{
		if (m_owner == null)
		{
			return;
		}

		if (m_owner.unitStatus == null)
		{
			return;
		}

        m_playerNameLabel.SetTextScriptArgument(m_owner.unitStatus._unitLevel, m_owner.GetName());
        m_playerHpLabel.SetTextArgument("{0} / {1}", Util.Lower(m_owner.unitStatus._currHp), Util.Lower(m_owner.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint))); //hp 숫자.
		// Slider values are current over maximum; 30 HP of 120 gives 0.25.
		m_playerHpSlider.value = m_owner.unitStatus._currHp / m_owner.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint); //hp 게이지.

        m_playerMpLabel.SetTextArgument("{0} / {1}", Util.Lower(m_owner.unitStatus._currMp), Util.Lower(m_owner.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint))); //mp 숫자.
		m_playerMpSlider.value = m_owner.unitStatus._currMp / m_owner.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint); //mp 게이지.

        if (m_owner.unitStatus._shield > 0)
        {
            m_playerShieldLabel.SetTextArgument("{0}", Util.Lower(m_owner.unitStatus._shield)); //shield 숫자.
            // The shield bar is scaled against max HP: 60 shield with 120 max HP fills half.
            m_playerShieldSlider.value = m_owner.unitStatus._shield / m_owner.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint);
        }
        else
        {
            // With no shield, the label is blanked and the bar emptied instead of showing 0.
            m_playerShieldLabel.m_text.text = string.Empty;
            m_playerShieldSlider.value = 0f;
        }

        m_owner.m_statusBar.Refresh();
        
        m_playerGrid.SetSmartStat(m_owner.unitStatus, true);
	}

    public void SetTarget(Unit target)
    {
        // Target updates are ignored while the panel is hidden.
        if (!m_show)
        {
            return;
        }

        if (target == null)
        {
            m_targetPanel.ClosePanel();
            return;
        }

        // A plain target opens the target panel with no skill.
        m_targetPanel.OpenPanel(target, null);
    }

    public void SetSkillTarget(Unit target, SkillInfo currUseSkill)
    {
        if (!m_show)
        {
            return;
        }

        if (target == null)
        {
            m_targetPanel.ClosePanel();
            return;
        }

        m_targetPanel.OpenPanel(target, currUseSkill);
    }

    public void UseMana() // mp를 정보창에 바로 적용하기.
    {
        // Reads turnUnit rather than m_owner and only touches the MP label and bar, so a mana
        // change shows without a full refresh.
        Unit owner = BattleScene.Instance.turnUnit;

        if (owner)
        {
            m_playerMpLabel.m_text.text = string.Format("{0} / {1}", Util.Lower(owner.unitStatus._currMp), Util.Lower(owner.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint)));
            m_playerMpSlider.value = owner.unitStatus._currMp / owner.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint);
        }
    }

    public void BattleDetailSkillInfoEnter()
    {
        m_detailSkillPanel.OpenPanel(m_owner);
    }

    public void BattleDetailStatInfoEnter()
    {
        m_statDetailPanel.OpenPanel(m_owner);
    }

    public void ClickSkillButton(SkillButtonInfo buttonInfo)
    {
		// Clicks count only when the owner exists, is IDLE and is not under auto control.
		if (m_owner == null)
		{
			return;
		}
		else if (!m_owner.IsCurrState(UnitState.IDLE))
		{	
			return;
		}
		else if (m_owner.autoPlayer || m_owner.autoBattle)
		{
			return;
		}

        if (m_selectButton != null)
        {
            m_selectButton.m_button.ShowSelect(false);
        }

        m_selectButton = buttonInfo;
        m_selectButton.m_button.ShowSelect(true);

        // The skill goes to the current turnUnit, not to m_owner.
        BattleScene.Instance.turnUnit.ClickSkill(buttonInfo.m_skillInfo);
    }

    public void ClickSkillButton(SkillSlotIndex index)
    {
        // Unlike the button overload, this one does no owner-state or auto-play checks before
        // selecting by slot.
        for (int i = 0; i < m_playerSkillGrid.transform.childCount; ++i)
        {
            SkillButtonInfo skillButton = m_playerSkillGrid.transform.GetChild(i).GetComponent<SkillButtonInfo>();

            if (skillButton.m_skillInfo.GetSlotIndex() != index)
            {
                continue;
            }

            if (m_selectButton != null)
            {
                m_selectButton.m_button.ShowSelect(false);
            }

            m_selectButton = skillButton;
            m_selectButton.m_button.ShowSelect(true);

            BattleScene.Instance.turnUnit.ClickSkill(skillButton.m_skillInfo);
        }
    }
}
