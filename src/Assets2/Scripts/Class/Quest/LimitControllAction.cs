/*
 * Copies the parsed Limit flag into the battle scene's control-limit setting and completes in the
 * same StartAction call, so it takes no frames.
 */
using UnityEngine;
using System.Xml;

public class LimitControllAction : QuestAction
{
    bool m_limit;

    public LimitControllAction()
    {
    }

    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        bool lock1 = false;

        foreach (XmlAttribute attribute in node.Attributes)
        {
            switch (attribute.Name)
            {
            case "Limit":
                // bool.Parse accepts only "true" or "false" in any case and throws on anything
                // else; without the attribute the limit is false.
                lock1 = bool.Parse(attribute.Value);
                break;
            default:
                {
                    Debug.Log(string.Format("Invalid Parse AddEndCondition Error! {0}", attribute.Name));
                    break;
                }
            }
        }

        SetLimit(lock1);
    }

    public override void Release()
    {
        
    }

    public override void UpdateFrame()
    {
    
    }
    
    public override void StartAction()
    {
        BattleScene.Instance.isControllLimit = m_limit;
        // Completing inside StartAction makes the parent start the next action at once, nested
        // inside this call.
        CompleteAction();
    }

    public void SetLimit(bool limit)
    {
        m_limit = limit;
    }
}

/*
  <Phase Name="Phase17">
    <LimitControll Limit="true"/>
</Phase>
*/
