/*
 * Adds a unit to the team, shows the join panel for it, and finishes once that panel reports its
 * hide effect complete, then broadcasts JoinActionEnd.
 */
using UnityEngine;
using System.Xml;

public class JoinAction : QuestAction
{
	int m_index;
	
	public JoinAction()
	{
	}

	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		int unitIndex = 0;
		foreach (XmlAttribute attribute in node.Attributes)
		{
			switch (attribute.Name)
			{
			case "UnitIndex":
				// The unit name in the XML is converted to an index; a missing UnitIndex attribute
				// leaves 0.
				unitIndex = Util.ChangeFromUnitNameToUnitIndex(attribute.Value);
				break;
			default:
			{
				Debug.Log(string.Format("Invalid Parse Join Error! {0}", attribute.Name));
				break;
			}
			}
		}
		
		AddJoin(unitIndex);
	}
	
	public override void Release()
	{
		
	}
	
	public override void UpdateFrame()
	{
		if (TownScene.Instance.m_joinPanel.IsCompleteHideEffect())
		{
			CompleteAction();
			// CompleteAction runs first, so the next action has already started when JoinActionEnd
			// is sent.
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.JoinActionEnd);
		}
	}
	
	public override void StartAction()
	{
        // The unit is added only when it is not already a teammate, so running this action again
        // does not add it twice.
        if (UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_index) == null)
        {
            UserInfo.Instance.teamData.AddTeamMate(m_index, false);
        }
		TownScene.Instance.m_joinPanel.OpenPanel(m_index);

		if(AutoTestManager.Instance)
			TownScene.Instance.m_joinPanel.OpenPanel(m_index);
	}
	
	public override string GetDetailExplain()
	{
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(m_index);
		return string.Format("{0}를 팀에 영입 합니다.", unitScript._unitName);
	}
	
	public void AddJoin(int index)
	{
		m_index = index;
	}
}
