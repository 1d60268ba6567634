/*
 * Shows one battle target's name, HP, MP and shield bars and its active buffs, plus a preview of
 * the effect when a skill is being aimed. OpenPanel stores the target and skill, then calls
 * SetTarget when there is no skill and SetSkillTarget otherwise. Both clear the old preview
 * frames, tint the frame red-ish or green-ish, and finish with RefreshTarget and RefreshBuff.
 * ClosePanel drops both references. The two Enter methods hand the stored target to detail panels
 * on BattleInfoPanel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleInfoTargetPanel : GuiPanel
{
    private Unit m_target;
    private SkillInfo m_currSkill;

    public UISprite m_targetFrameSprite;

    public CustomLabel m_targetNameLabel;
    public CustomLabel m_targetHpLabel;
    public UISlider m_targetHpSlider;
    public CustomLabel m_targetMpLabel;
    public UISlider m_targetMpSlider;
    public CustomLabel m_targetShieldLabel;
    public UISlider m_targetShieldSlider;

    public GameObject m_damageFrameObject;
    public CustomLabel m_calcDamageLabel;

    public GameObject m_healFrameObject;
    public CustomLabel m_calcHealLabel;

    public GameObject m_manaFrameObject;
    public CustomLabel m_calcManaLabel;

    public GameObject m_buffFrameObject;
    public GameObject m_debuffFrameObject;
    public GameObject m_purificationFrameObject;

    public UIGrid m_buffList;
    public UIPanel m_dragPanel;

    Color m_enemyColor = new Color(1.0f, 0.43529411764705883f, 0.43529411764705883f);
    Color m_playerColor = new Color (0.52156862745098043f, 1.0f, 0.6431372549019608f);

    public void OpenPanel(Unit target, SkillInfo currSkill)
    {
        ShowPanel ();

        m_target = target;
        m_currSkill = currSkill;

        if (m_currSkill == null)  {
            SetTarget();
        }
        else {
            SetSkillTarget ();
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel ();

        m_target = null;
        m_currSkill = null;
    }

	/// <summary>
	/// Colors by comparing the target's team with the unit whose turn it is. Any unit on the turn
	/// unit's side gets the player color.
	/// </summary>
	public void SetTarget()
	{
        HideResultFrames ();

        if (!BattleScene.Instance.turnUnit.IsSameTeam (m_target)) {
            m_targetFrameSprite.color = m_enemyColor;
        }
        else {
            m_targetFrameSprite.color = m_playerColor;
        }

        RefreshTarget ();
        RefreshBuff ();
	}

    public void SetSkillTarget()
    {
        // Clears every preview frame first, because each call turns on at most one of them. A
        // frame left on from an earlier skill would otherwise stay visible.
        HideResultFrames ();

        // Frame color follows the skill's target type. Tile-targeted skills are judged by their
        // action: attacks and debuffs count as hostile, and anything else counts as friendly.
        switch (m_currSkill.GetSkillScript()._skillTargetType)
        {
            case TargetType.EnemyTarget:
            case TargetType.GlobalEnemy:
                m_targetFrameSprite.color = m_enemyColor;
                break;
            case TargetType.TileTarget:
                if (m_currSkill.GetSkillScript()._skillActionType == SkillActionType.NormalAttack ||
                    m_currSkill.GetSkillScript()._skillActionType == SkillActionType.Debuff) {
                    m_targetFrameSprite.color = m_enemyColor;
                }
                else {
                    m_targetFrameSprite.color = m_playerColor;
                }
                break;
            default:
                m_targetFrameSprite.color = m_playerColor;
                break;
        }

        int result = 0;
        // Only attack, HP recovery and MP recovery compute a number, each through CalcSkill on the
        // current target with false as the second argument. Buff, debuff and purification only
        // reveal their frame, and summon shows none.
        switch (m_currSkill.GetSkillScript()._skillActionType)
        {
            case SkillActionType.NormalAttack:
                result = m_currSkill.CalcSkill(m_target, false);
                m_damageFrameObject.SetActive (true);
                m_calcDamageLabel.SetTextArgument("{0}", result);
                break;
            case SkillActionType.RecoveryHp:
                result = m_currSkill.CalcSkill(m_target, false);

                m_healFrameObject.SetActive (true);
                m_calcHealLabel.SetTextArgument("{0}", result);

                break;
            case SkillActionType.RecoveryMp:
                result = m_currSkill.CalcSkill(m_target, false);

                m_manaFrameObject.SetActive (true);
                m_calcManaLabel.SetTextArgument("{0}", result);
                break;
            case SkillActionType.Buff:
                m_buffFrameObject.SetActive (true);
                break;
            case SkillActionType.Debuff:
                m_debuffFrameObject.SetActive (true);
                break;
            case SkillActionType.Purification:
                m_purificationFrameObject.SetActive (true);
                break;
            case SkillActionType.Summon:
                break;
        }

        RefreshTarget ();
        RefreshBuff ();
    }

    void HideResultFrames()
    {
        m_damageFrameObject.SetActive (false);
        m_healFrameObject.SetActive (false);
        m_manaFrameObject.SetActive (false);
        m_buffFrameObject.SetActive (false);
        m_debuffFrameObject.SetActive (false);
        m_purificationFrameObject.SetActive (false);
    }

    /// <summary>
    /// Returns quietly when the target or its status is missing, so the labels keep whatever they
    /// last showed. Each slider is the current value over the matching maximum stat.
    /// </summary>
    public void RefreshTarget()
    {
        if (m_target == null) {
            return;
        }

        if (m_target.unitStatus == null) {
            return;
        }

        m_targetNameLabel.SetTextScriptArgument (new object[] {m_target.unitStatus._unitLevel, m_target.GetName()});
        m_targetHpLabel.SetTextArgument ("{0} / {1}", Util.Lower(m_target.unitStatus._currHp), Util.Lower(m_target.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint)));
        m_targetHpSlider.value = m_target.unitStatus._currHp / m_target.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint);

        m_targetMpLabel.SetTextArgument ("{0} / {1}", Util.Lower(m_target.unitStatus._currMp), Util.Lower(m_target.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint)));
        m_targetMpSlider.value = m_target.unitStatus._currMp / m_target.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint);

        // shield
        if (m_target.unitStatus._shield > 0) {
            m_targetShieldLabel.SetTextArgument("{0}", Util.Lower(m_target.unitStatus._shield));
            m_targetShieldSlider.value = m_target.unitStatus._shield / m_target.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint);
        }
        else {
            m_targetShieldLabel.SetTextArgument("{0}", 0);
            m_targetShieldSlider.value = 0;
        }

        m_target.m_statusBar.Refresh();            
    }

    /// <summary>
    /// Rebuilds the buff grid from scratch: it removes old rows, scrolls the drag panel back, then
    /// adds one BuffInfo row per active effect of each buff. It reads the target's status directly,
    /// so a target must be set first.
    /// </summary>
    public void RefreshBuff()
    {
        Util.RemoveGridChild (m_buffList);
        Util.ResetDragPanelPosition (m_dragPanel);

        List<Buff> buffList = m_target.unitStatus.GetBuffList ();
        for (int i=0; i<buffList.Count; ++i) {
            // 패시브는 보여줄 필요없다..
            SkillScript skillScript = ScriptManager.Instance.GetSkillScript (buffList[i]._castSkillIndex);
            if (skillScript._passiveSkill == true) {
                continue;
            }

           	List<BuffEffectBase> buffEffectList = buffList[i].GetBuffEffectList();		
            for (int j=0; j<buffEffectList.Count; ++j) {
                // Inactive effects get no row, so a buff can add fewer rows than it has effects,
                // or none at all.
                if (buffEffectList[j]._activate == false) {
                    continue;
                }

                GameObject buffObject = ResourceManager.Instance.ClonePrefab ("BuffInfo");
                BuffInfo buffInfo = buffObject.GetComponent<BuffInfo> ();
            	buffInfo.SetBuffInfo (buffEffectList[j]);            
                Util.AddGridChild (buffObject, m_buffList);
            }
        }

        m_buffList.repositionNow = true;
    }

    public void BattleTargetDetailSkillInfoEnter()
    {
        BattleInfoPanel.Instance.m_detailSkillPanel.OpenPanel (m_target);
    }

    public void BattleTargetDetailStatInfoEnter()
    {
        BattleInfoPanel.Instance.m_statDetailPanel.OpenPanel (m_target);
    }
}
