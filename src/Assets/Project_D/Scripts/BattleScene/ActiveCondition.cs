/*
 * Base for quest conditions. m_satisfyCondition starts false, and subclasses set it from Init,
 * UpdateFrame or event messages.
 */
using UnityEngine;
using System.Xml;

public class ActiveCondition {
    protected bool m_satisfyCondition;
    public ActiveCondition() { }

    public virtual void Init() { }
    public virtual void Release() { }
    public virtual void UpdateFrame() { }
    public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList) { }

    public virtual bool IsSatisfyCondition() { return m_satisfyCondition; }
    /// <summary>
    /// Returns the stored flag here, while the item-based subclasses override it to recompute from
    /// live data.
    /// </summary>
    public virtual bool CheckSatisfyConditionYet() { return m_satisfyCondition; }

    public virtual void ParseCondition(XmlNode conditionNode) { }
}
