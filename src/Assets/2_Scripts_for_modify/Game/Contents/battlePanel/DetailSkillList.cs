/*
 * Fills one row of the unit skill list and opens the skill detail panel for it when clicked. The
 * level becomes a sprite name, such as Num3 for level 3. Passive skills get a blue-toned frame and
 * active ones an orange-toned frame.
 */
using UnityEngine;

public class DetailSkillList : MonoBehaviour {
    int m_skillIndex;
    int m_skillLevel;
    
    public UISprite m_levelSprite;
    public CustomLabel m_nameLabel;
    public CustomLabel m_skillType;
    public UISprite m_frameSprite;
    
    public void SetSkillList(int skillIndex, int level)
    {
        // Kept for ClickSkillList, which passes both values to DetailSkillInfoPanel.
        m_skillIndex = skillIndex;
        m_skillLevel = level;
        SkillScript skillScript = ScriptManager.Instance.GetSkillScript (skillIndex);
        m_levelSprite.spriteName = string.Format ("Num{0}", level);

        m_nameLabel.SetTextArgument("{0}", skillScript._skillName);
        
        if (skillScript._passiveSkill) {
            m_skillType.SetTextIndex("PassiveSkill");
            m_frameSprite.color = new Color (0.31f, 0.76f, 0.9f);
        }
        else {
            m_skillType.SetTextIndex ("ActiveSkill");
            m_frameSprite.color = new Color (0.84f, 0.47f, 0.18f);
        }
    }

    public void ClickSkillList()
    {
        BattleInfoPanel.Instance.m_detailSkillPanel.m_detailSkillInfoPanel.OpenPanel (m_skillIndex, m_skillLevel);
    }
}
