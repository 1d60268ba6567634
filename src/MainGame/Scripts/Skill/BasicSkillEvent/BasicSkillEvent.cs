/*
 * Base for skill events with no-op virtual hooks; the end flag starts true, so an event that was
 * never started reports IsEnd as true.
 */
using System.Xml;
public class BasicSkillEvent
{
	protected bool m_endSkillAttributeEffect = true;
	public BasicSkillEvent()
	{
	}
	public virtual void Init(XmlNode node)
	{
	}
	public virtual void UpateFrame(float value)
	{
	}
	public virtual void StartEffect()
	{
	}
	public virtual bool IsEnd()
	{
		return this.m_endSkillAttributeEffect;
	}
	public virtual void SetAttackAni()
	{
	}
	public virtual void SetHit()
	{
	}
	public virtual void SetEnd()
	{
	}
	public virtual void FinalSetting()
	{
	}
}
