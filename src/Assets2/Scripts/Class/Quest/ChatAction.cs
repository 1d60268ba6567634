using System.Xml;

// 대화 한 줄: 텍스트 키는 "퀘스트이름_순번" (QuestParser.numChat). 이어진 Chat 의 처음이 TalkDialog 를 열고 마지막이 닫는다.
public class ChatAction : QuestAction
{
	DialogInfo m_dialogInfo = new DialogInfo();
	bool m_first;
	bool m_last;

	public ChatAction()
	{
	}

	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		QuestParser.numChat++;
		m_dialogInfo.Reset();
		m_dialogInfo._chatScript = ScriptManager.Instance.GetQuestChatScript(string.Format("{0}_{1}", questBase.questIndexName, QuestParser.numChat));
		m_first = node.PreviousSibling == null || node.PreviousSibling.Name != node.Name;
		m_last = node.NextSibling == null || node.NextSibling.Name != node.Name;
	}

	public override void StartAction()
	{
		if (m_first)
		{
			TalkDialog.Instance.OpenPanel();
		}
		TalkDialog.Instance.SetDialogInfo(m_dialogInfo);
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.EndTalkDialog && msg != ActionEventMessage.ChatSkip)
		{
			return;
		}

		if (m_last)
		{
			TalkDialog.Instance.ClosePanel();
		}
		CompleteAction();

		// 건너뛰기는 이어진 대화를 모두 넘긴다.
		if (msg == ActionEventMessage.ChatSkip && !m_last)
		{
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ChatSkip);
		}
	}

	public override bool IsChatAction()
	{
		return true;
	}
}

/*
  <Phase Name="Phase1">
    <Chat/>
    <Chat/>
  </Phase>
*/
