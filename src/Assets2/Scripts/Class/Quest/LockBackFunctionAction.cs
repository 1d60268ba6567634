/*
 * Writes the Lock attribute into the global back-function lock flag and completes as soon as it
 * starts.
 */
using UnityEngine;
using System.Xml;

public class LockBackFunctionAction : QuestAction
{
    bool m_lockBackFunction;

    public LockBackFunctionAction()
    {
    }

    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        foreach (XmlAttribute attribute in node.Attributes)
        {
            switch (attribute.Name)
            {
                case "Lock":
                    // Parsed straight into the field. bool.Parse throws on values other than true
                    // or false. A missing Lock attribute leaves false, which StartAction then
                    // writes, clearing any earlier lock.
                    m_lockBackFunction = bool.Parse(attribute.Value);
                    break;
                default:
                    {
                        Debug.Log(string.Format("Invalid Parse AddEndCondition Error! {0}", attribute.Name));
                        break;
                    }
            }
        }
    }

    public override void Release()
    {

    }

    public override void UpdateFrame()
    {

    }

    public override void StartAction()
    {
        FFMonoBehaviourManager.Instance.lockBackFunction = m_lockBackFunction;
        CompleteAction();
    }
}

/*
<Phase Name="Phase17">
  <LockBackFunction Lock="true"/>
</Phase>
*/
