/*
 * Base for battle end conditions. Subclasses watch action messages and set m_satisfyCondition,
 * which IsSatisfyCondition reports. The other hooks are empty, and GetExplain returns an empty
 * string.
 */
using UnityEngine;

public class GameEndCondition
{
    protected bool m_satisfyCondition;

    public virtual void Init(params object[] paramList)
    {
    }

    public virtual void Release()
    {
    }

    public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
    }

    public virtual bool IsSatisfyCondition()
    {
        return m_satisfyCondition;
    }

    public virtual string GetExplain()
    {
        return string.Empty;
    }
}
