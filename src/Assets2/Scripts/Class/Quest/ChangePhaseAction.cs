using UnityEngine;
using System.Xml;

public class ChangePhaseAction : QuestAction
{
	string m_phaseName;

	public ChangePhaseAction()
	{
	}

	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		foreach (XmlAttribute attribute in node.Attributes)
		{
			switch (attribute.Name)
			{
				case "Name":
					m_phaseName = attribute.Value;
					break;
				default:
					Debug.Log(string.Format("Invalid Parse ChangePhase Error! {0}", attribute.Name));
					break;
			}
		}
	}

	public override void StartAction()
	{
		m_parent.ChangePhase(m_phaseName);
	}
}

/*
  <Phase Name="Phase1">
    <ChangePhase Name="Phase2"/>
  </Phase>
*/
