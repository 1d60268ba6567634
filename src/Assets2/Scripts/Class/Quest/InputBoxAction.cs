using UnityEngine;
using System.Xml;

public class InputBoxAction : QuestAction
{
	InputBoxInfo m_info = new InputBoxInfo();

	public InputBoxAction()
	{
	}

	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		m_info.Reset();
		foreach (XmlAttribute attribute in node.Attributes)
		{
			switch (attribute.Name)
			{
				case "Index":
					m_info._inputIndex = (InputBoxIndex)System.Enum.Parse(typeof(InputBoxIndex), attribute.Value);
					break;
				case "Title":
					m_info._title = ScriptManager.Instance.GetText(attribute.Value, false);
					break;
				default:
					Debug.Log(string.Format("Invalid Parse InputBox Error! {0}", attribute.Name));
					break;
			}
		}
	}

	public override void StartAction()
	{
		TownScene.Instance.m_inputPanel.SetInputBoxInfo(m_info);
		TownScene.Instance.m_inputPanel.OpenPanel();
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.CompleteInputPanel)
		{
			return;
		}
		TownScene.Instance.m_inputPanel.ClosePanel();
		CompleteAction();
	}
}

/*
  <Phase Name="Phase1">
    <InputBox Index="PlayerName" Title="InputPlayerName"/>
  </Phase>
*/
