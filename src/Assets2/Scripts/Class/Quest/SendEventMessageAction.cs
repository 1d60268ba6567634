/*
 * Broadcasts one ActionEventMessage through FFMonoBehaviourManager and completes in the same
 * StartAction call.
 */
using UnityEngine;
using System.Xml;

public class SendEventMessageAction : QuestAction
{
	ActionEventMessage m_message;
	
    public SendEventMessageAction()
	{
	}
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		ActionEventMessage message = ActionEventMessage.None;
		foreach (XmlAttribute attribute in node.Attributes)
		{
			switch (attribute.Name)
			{
			case "Index":
				// Enum.Parse also accepts numeric strings, so Index="101" yields the value 101
				// even if no member has it; a missing attribute leaves None.
				message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), attribute.Value);
				break;
			default:
			{
				Debug.Log(string.Format("Invalid Parse EventMessage Error! {0}", attribute.Name));
				break;
			}
			}
		}
		
		AddEventMessage(message);
	}
	
	public override void StartAction()
	{
		FFMonoBehaviourManager.Instance.SendEventActionMessage(m_message);
		// The message is sent before CompleteAction, while this action is still the current one.
		CompleteAction();
	}
	
	public override string GetDetailExplain()
	{
		return string.Format("{0} Event를 발생 시킵니다.", m_message);
	}
	
	public void AddEventMessage(ActionEventMessage message)
	{
		m_message = message;
	}
	
	/// <summary>
	/// Returns false, like MoveTileAction, where the base class returns true.
	/// </summary>
	public override bool IsStopProcessByQuest()
	{
		return false;
	}
}

/*
  <Phase Name="Phase12">
    <SendEventMessage Index="101" />
	<SendEventMessage Index="201" />
  </Phase>
*/
