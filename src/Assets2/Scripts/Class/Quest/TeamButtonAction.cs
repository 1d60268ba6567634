/*
 * Runs the same wait-for-press flow as the inventory version, applied to team list rows.
 * StartAction searches the team list grid for the row whose unit index matches, takes its button
 * name and array index, highlights the button and calls BlockClick with that name. A matching
 * ClickButton message sets m_end, and the next UpdateFrame unblocks, releases the highlight and
 * completes. If no row supplies a button name, the action completes at once.
 */
using UnityEngine;
using System.Xml;

public class TeamButtonAction : QuestAction
{
    bool m_complete = false;
    bool m_end = false;
    ClickButtonEffect m_effect;
    int m_unitIndex;
    string m_buttonIndex;
    int m_arrayIndex;

    public TeamButtonAction()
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
                // The unit name is converted to an index; a missing attribute leaves 0.
                unitIndex = Util.ChangeFromUnitNameToUnitIndex(attribute.Value);
				break;
			default:
			{
				Debug.Log(string.Format("Invalid Parse Button Error! {0}", attribute.Name));
				break;
			}
			}
		}
		
		// Stored directly, since this class has no setter method.
		m_unitIndex = unitIndex;
	}

	public override void UpdateFrame()
	{
		if (!m_end)
		{
			return;
		}
		
		UIControllManager.Instance.BlockClick(false, string.Empty);
		m_effect.Release();
		CompleteAction();
	}
	
	public override void StartAction()
	{
		m_complete = false;
		m_end = false;
		
		Transform teamListGridTransform = TownScene.Instance.m_teamManager.m_teamListPanel.m_teamListGrid.transform;
		for (int i = 0; i < teamListGridTransform.childCount; ++i)
		{
			TeamList teamList = teamListGridTransform.GetChild(i).GetComponent<TeamList>();
			// Every grid child must carry a TeamList with a unitScript; the first match wins.
			if (teamList.unitScript._unitIndex != m_unitIndex)
			{
				continue;
			}
		
			m_buttonIndex = teamList.m_button.m_buttonIndex;
            m_arrayIndex = teamList.m_button.m_sameButtonArrayIndex;
			break;
		}
		
		// 현재 가지고 있지 않으면 의미 없다. 
		if (m_buttonIndex == null)
		{
			CompleteAction();
			return;
		}
		
		GameObject effectObject = ResourceManager.Instance.ClonePrefab("ClickButtonEffect");
		m_effect = effectObject.GetComponent<ClickButtonEffect>();
		m_effect.SetButton(m_buttonIndex, m_arrayIndex);
		
		// The block is set with the button name, and UpdateFrame lifts it with an empty name once
		// the press arrives.
		UIControllManager.Instance.BlockClick(true, m_buttonIndex);

		// Under automated testing the action clicks the resolved button itself.
		if(AutoTestManager.Instance)
			UIControllManager.Instance.GetCustomButton(m_buttonIndex, m_arrayIndex).ClickButtonMsg (m_buttonIndex);
	}
	
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.ClickButton)
		{
			return;
		}
		
		if (m_complete)
		{
			return;
		}
		
		string questIndexName = (string)paramList[0];
        int arrayIndex = (int)paramList[1];

        if (questIndexName != m_buttonIndex)
        {
            return;
        }

        // A stored array index of 0 accepts any position; otherwise the positions must be equal.
        if( m_arrayIndex != 0 && arrayIndex != m_arrayIndex)
        {
            return;
        }

		m_end = true;
	}

	public override string GetDetailExplain()
	{
        // The text shows the numeric unit index, not the unit name.
        return string.Format("Button {0}을 누르기를 기다리고 있습니다.", m_unitIndex);
	}
}
