/*
 * Calls StartAttackTag(null) on the attacker once, on the first frame after StartEffect, and then
 * ends; Init ignores its XML node.
 */
using System.Xml;
public class AttackTagEvent : BasicSkillEvent
{
    private Unit m_owner;


	public AttackTagEvent()
	{
	}
	public override void Init(XmlNode node)
	{
	}
    
    public override void UpateFrame(float value)
    {
        if (this.m_endSkillAttributeEffect)
        {
            return;
        }

        m_owner.StartAttackTag(null);

        m_endSkillAttributeEffect = true;
    }

    public override void StartEffect()
    {
        this.m_endSkillAttributeEffect = false;
        m_owner = SkillManager.Instance.m_attacker;
    }
}
