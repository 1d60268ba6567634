/*
 * Base for all quest steps. Every hook is a no-op or returns a default, and CompleteAction
 * forwards to the owning QuestParent, which moves on to the next step.
 */
using UnityEngine;
using System.Xml;

public class QuestAction
{
	protected QuestParent m_parent;
	
	/// <summary>
	/// Counts down to the next UpdateOneSecond call; it starts at 0, so the first UpdateFrame fires
	/// it.
	/// </summary>
	float m_elapsedTime;
	
    public QuestAction()
	{
	}
	
	public virtual void Init(QuestParent parent)
	{
		m_parent = parent;
	}
	
	public virtual void Release()
	{
		
	}
	
	public virtual void UpdateFrame()
	{
		m_elapsedTime -= Time.deltaTime;
		// At 0.02 s per frame it fires on the first frame and then after about 50 more; overrides
		// of UpdateFrame that skip the base call never fire it.
		if (m_elapsedTime <= 0.0f)
		{
			UpdateOneSecond();
			m_elapsedTime = 1.0f;
		}
	}
	
	public virtual void UpdateOneSecond()
    {
		
	}
	
	public virtual void Reset()
	{
		
	}
	
	public virtual void StartAction()
	{
		
	}
	
	public virtual bool IsStopProcessByQuest()
	{
		return true;
	}
	
	public virtual string GetDetailExplain()
	{
		return string.Empty;
	}
	
	public virtual bool IsChatAction()
	{
		return false;
	}
	
	public virtual bool IsEnableButtonClick()
	{
		return true;
	}

	public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
	}
	
	public virtual void CompleteAction()
	{
		// Needs Init to have set the parent; QuestParser calls Init before ParseAction.
		m_parent.CompleteAction();
	}

	public virtual void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		
	}
}
