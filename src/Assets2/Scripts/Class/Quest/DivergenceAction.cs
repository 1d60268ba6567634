using UnityEngine;
using System.Collections.Generic;
using System.Xml;

// 갈림길: 자식 노드 이름의 이벤트(SelectButton1 ...)가 오면 그 Phase 로 넘어간다.
public class DivergenceAction : QuestAction
{
	Dictionary<ActionEventMessage, string> m_phaseList = new Dictionary<ActionEventMessage, string>();

	public DivergenceAction()
	{
	}

	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		foreach (XmlNode n in node.ChildNodes)
		{
			if (!System.Enum.IsDefined(typeof(ActionEventMessage), n.Name) || n.Attributes["Phase"] == null)
			{
				Debug.Log(string.Format("Invalid Parse Divergence Error! {0}", n.Name));
				continue;
			}
			m_phaseList[(ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), n.Name)] = n.Attributes["Phase"].Value;
		}
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (!m_phaseList.ContainsKey(msg))
		{
			return;
		}
		m_parent.ChangePhase(m_phaseList[msg]);
	}
}

/*
  <Phase Name="Phase1">
    <Select Index="None" Title="..." Question="..." Select1="..." Select2="..."/>
    <Divergence>
      <SelectButton1 Phase="Phase2"/>
      <SelectButton2 Phase="Phase3"/>
    </Divergence>
  </Phase>
*/
