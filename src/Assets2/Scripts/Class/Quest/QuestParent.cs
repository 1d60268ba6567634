/*
 * Holds a quest's phases and runs each as an ordered list of actions. Parsing fills m_phaseList by
 * phase name. StartQuest switches to "Phase1" and starts its first action, and after that each
 * CompleteAction steps to the next action in the current list. Before the start, UpdateFrame
 * drives the activation conditions instead, and IsSatisFyCondition reports whether all of them
 * pass. SetQuestFail rewinds to Phase1 and clears the start flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestParent
{
    protected string m_questName;
    protected string m_questIndexName;
    protected QuestAction m_currAction;
    /// <summary>
    /// Position of m_currAction within m_actionList.
    /// </summary>
    protected int m_eventIndex;
    protected bool m_start;

    /// <summary>
    /// Maps each phase name to its actions in XML order; a list is created only when its first
    /// action is added, so no stored list is empty.
    /// </summary>
    protected Dictionary<string, List<QuestAction>> m_phaseList = new Dictionary<string, List<QuestAction>>();
    /// <summary>
    /// The current phase's actions; empty until ChangePhase replaces it with a list from
    /// m_phaseList.
    /// </summary>
    protected List<QuestAction> m_actionList = new List<QuestAction>();
    protected List<ActiveCondition> m_activeConditionList = new List<ActiveCondition>();

    public QuestParent()
    {
       
    }

    public void Init(string questName, string indexName)
    {
        m_questName = questName;
        m_questIndexName = indexName;
    }

    public virtual void UpdateFrame()
    {
        if (completeQuest)
        {
            return;
        }

        if (!IsStart())
        {
            for (int i = 0; i < m_activeConditionList.Count; ++i)
            {
                m_activeConditionList[i].UpdateFrame();
            }
            return;
        }
        // m_start is set only by StartQuest, just before ChangePhase, so m_currAction is set
        // whenever this line is reached.
        m_currAction.UpdateFrame();
    }

    public virtual void AddQuestAction(string phaseName, QuestAction questAction)
    {
        List<QuestAction> actionList = null;
        if (!m_phaseList.ContainsKey(phaseName))
        {
            actionList = new List<QuestAction>();
            m_phaseList.Add(phaseName, actionList);
        }
        else
        {
            actionList = m_phaseList[phaseName];
        }

        actionList.Add(questAction);
    }

    public void ChangePhase(string phaseName)
    {
        // Resets every action of the phase being left before the switch.
        for (int i = 0; i < m_actionList.Count; ++i)
        {
            m_actionList[i].Reset();
        }
        if (!m_phaseList.ContainsKey(phaseName))
        {
            Debug.Log(string.Format("pahse Name Invalid={0}", phaseName));
            for (int i = 0; i < m_phaseList.Count; ++i)
            {
                Debug.Log(m_phaseList.Keys);
            }
        }
        // The new phase always begins at its first action; if that action completes inside
        // StartAction, the following actions start in the same call chain.
        m_eventIndex = 0;
        m_actionList = m_phaseList[phaseName];
        m_currAction = m_actionList[m_eventIndex];
        m_currAction.StartAction();
    }

    public void StartQuest()
    {
        m_start = true;
        ChangePhase("Phase1");
    }

    public virtual void CompleteAction()
    {
        m_eventIndex++;
        // With two actions, completing index 1 gives 2, which ends the quest; QuestBase overrides
        // this to add reward handling.
        if (m_eventIndex >= m_actionList.Count)
        {
            completeQuest = true;
            return;
        }
        m_currAction = m_actionList[m_eventIndex];
        m_currAction.StartAction();
    }

    public bool IsStart()
    {
        if (!m_start)
        {
            return false;
        }

        return true;
    }

    public void AddActiveCondition(ActiveCondition condition)
    {
        m_activeConditionList.Add(condition);
    }

    public bool IsSatisFyCondition()
    {
        // Every condition must pass; with no conditions the result is true.
        for (int i = 0; i < m_activeConditionList.Count; ++i)
        {
            if (!m_activeConditionList[i].IsSatisfyCondition())
            {
                return false;
            }
        }
        return true;
    }

    public bool CheckSatisFyConditionYet()
    {
        // Same all-must-pass rule as IsSatisFyCondition, using CheckSatisfyConditionYet, and also
        // true when there are no conditions.
        for (int i = 0; i < m_activeConditionList.Count; ++i)
        {
            if (!m_activeConditionList[i].CheckSatisfyConditionYet())
            {
                return false;
            }
        }
        return true;
    }

    public bool IsEnableButtonClick()
    {
        // With no current action, button clicks are reported as disabled.
        if (m_currAction == null)
        {
            return false;
        }
        return m_currAction.IsEnableButtonClick();
    }

    public void SetQuestFail()
    {
        for (int i = 0; i < m_actionList.Count; ++i)
        {
            m_actionList[i].Reset();
        }
        m_start = false;
        m_eventIndex = 0;
        m_actionList = m_phaseList["Phase1"];
        // Phase1's first action becomes current but is not started; a later StartQuest starts it
        // through ChangePhase.
        m_currAction = m_actionList[m_eventIndex];
        ResourceManager.Instance.OpenMessageBoxArgumentByTextScript("QuestFail", questName); 
    }

    public bool failQuest { get; set; }
    public bool completeQuest { get; set; }
    public string questIndexName { get { return m_questIndexName; } }
    public string questName { get { return m_questName; } }
}
