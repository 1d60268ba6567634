/*
 * Adds a practice teammate of the given level when Add is true and removes it otherwise. The
 * change is made in StartAction, and completion waits for the first UpdateFrame after that.
 */
using UnityEngine;
using System.Xml;

public class PracticeTeammateAction : QuestAction
{
    /// <summary>
    /// Level defaults to 1 and Add to false, so a PracticeTeammate element with no attributes
    /// removes the practice teammate.
    /// </summary>
    int m_level = 1;
    bool m_add;
    bool m_complete;

    public PracticeTeammateAction()
    {
    }

    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        foreach (XmlAttribute attribute in node.Attributes)
        {
            switch (attribute.Name)
            {
                case "Level":
                    m_level = int.Parse(attribute.Value);
                    break;
                case "Add":
                    // For example, Level="70" Add="true" adds a level-70 practice teammate; Level
                    // is not used when Add is false.
                    m_add = bool.Parse(attribute.Value);
                    break;
                default:
                    {
                        Debug.Log(string.Format("Invalid Parse AddPracticeTeammateAction Error! {0}", attribute.Name));
                        break;
                    }
            }
        }
    }

    public override void UpdateFrame()
    {
        if (m_complete)
        {
            return;
        }
        // m_complete stops a second CompleteAction if UpdateFrame runs again before the quest
        // moves on.
        m_complete = true;
        CompleteAction();
    }

    public override void StartAction()
    {
        if(m_add)
        {
            UserInfo.Instance.teamData.AddPracticeTeamMate(m_level);
        }
        else
        {
            UserInfo.Instance.teamData.RemovePracticeTeamMate();
        }
        m_complete = false;
    }
}

/*
<?xml version="1.0" encoding="utf-8"?> 
<ROOT>
  <Phase Name="Phase10">
    <PracticeTeammate Level="70" Add="true"/>
  </Phase>
  <Phase Name="Phase19">
    <PracticeTeammate Add="false"/>
  </Phase>
</ROOT>
*/
