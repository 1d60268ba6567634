using UnityEngine;
using System.Collections.Generic;

public class QuestManager : FFMonoBehaviour
{
	static QuestManager instance;

	// 진행 가능한 퀘스트 (대기 + 진행중)
	Dictionary<int, QuestBase> m_excuteQuestList = new Dictionary<int, QuestBase>();
	QuestBase m_replayQuest;
	bool m_checkNewQuest;
	TownScene m_checkTown;

	public static QuestManager Instance
	{
		get { return instance; }
	}

	public override void Awake()
	{
		base.Awake();

		instance = this;
	}

	void Start()
	{
		CheckQuest();
	}

	// 저장된 퀘스트 정보로 진행 가능한 퀘스트를 다시 읽는다.
	public void CheckQuest()
	{
		QuestData questData = UserInfo.Instance.questData;

		m_excuteQuestList.Clear();
		m_replayQuest = null;

		foreach (QuestScript script in ScriptManager.Instance.GetQuestScriptList().Values)
		{
			int index = script._questIndex;
			if (!script._startQuest || questData.IsRemoveQuest(index) || questData.IsExcuteQuest(index) || questData.IsReadyQuest(index))
			{
				continue;
			}
			questData.AddReadyQuest(index);
		}

		List<int> loadList = new List<int>(questData.GetReadyQuestList());
		loadList.AddRange(questData.GetExcuteQuestList().Keys);
		for (int i = 0; i < loadList.Count; ++i)
		{
			LoadQuest(loadList[i]);
		}

		ResetDailyQuest();
		m_checkNewQuest = true;
	}

	void LoadQuest(int questIndex)
	{
		if (m_excuteQuestList.ContainsKey(questIndex))
		{
			return;
		}

		QuestBase quest = QuestParser.LoadQuest(questIndex);
		if (quest == null)
		{
			return;
		}

		quest.confirm = UserInfo.Instance.questData.IsConfirmQuest(questIndex);
		quest.completeQuest = UserInfo.Instance.questData.IsCompleteQuest(questIndex);
		m_excuteQuestList.Add(questIndex, quest);
	}

	// 날짜가 바뀌면 완료한 일일 퀘스트를 다시 받는다.
	void ResetDailyQuest()
	{
		QuestData questData = UserInfo.Instance.questData;
		if (!questData.enableResetDailyQuest)
		{
			return;
		}
		questData.enableResetDailyQuest = false;

		foreach (QuestScript script in ScriptManager.Instance.GetQuestScriptList().Values)
		{
			if (script._type != QuestType.Daily || !questData.IsRemoveQuest(script._questIndex))
			{
				continue;
			}
			questData.RemoveDailyQuest(script._questIndex);
			LoadNextQuest(script._questIndex);
		}
	}

	// 발동 조건을 만족한 대기 퀘스트를 진행중으로 옮긴다.
	void ExcuteQuest(int questIndex)
	{
		QuestData questData = UserInfo.Instance.questData;
		if (!questData.IsReadyQuest(questIndex))
		{
			return;
		}

		questData.RemoveReadyQuest(questIndex);
		questData.AddExcuteQuest(questIndex);
		m_checkNewQuest = true;
	}

	public void UpdateFrame()
	{
		if (m_replayQuest != null)
		{
			m_replayQuest.UpdateFrame();
		}

		List<QuestBase> updateList = new List<QuestBase>(m_excuteQuestList.Values);
		for (int i = 0; i < updateList.Count; ++i)
		{
			QuestBase quest = updateList[i];
			quest.UpdateFrame();

			if (quest.IsStart() || quest.completeQuest || !quest.IsSatisFyCondition())
			{
				continue;
			}

			ExcuteQuest(quest.questScript._questIndex);

			// 즉시 처리 퀘스트는 진행중인 퀘스트가 없으면 바로 시작한다.
			if (!quest.questScript._directProcess || IsStartQuest())
			{
				continue;
			}
			quest.directStartProcess = true;
			quest.StartQuest();
		}

		if (TownScene.Instance != null && (m_checkNewQuest || m_checkTown != TownScene.Instance))
		{
			m_checkNewQuest = false;
			m_checkTown = TownScene.Instance;
			TownScene.Instance.CheckNewQuest();
		}
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg == ActionEventMessage.ChangeDay)
		{
			ResetDailyQuest();
		}

		if (m_replayQuest != null)
		{
			m_replayQuest.OccurEventActionMessage(msg, paramList);
		}

		List<QuestBase> eventList = new List<QuestBase>(m_excuteQuestList.Values);
		for (int i = 0; i < eventList.Count; ++i)
		{
			eventList[i].OccurEventActionMessage(msg, paramList);
		}

		m_checkNewQuest = true;
	}

	public bool IsStartQuest()
	{
		if (m_replayQuest != null)
		{
			return true;
		}

		foreach (QuestBase quest in m_excuteQuestList.Values)
		{
			if (quest.IsStart() && !quest.completeQuest)
			{
				return true;
			}
		}
		return false;
	}

	public void StartQuest(int questIndex)
	{
		// 이미 완료한 퀘스트는 다시 하기 (보상, 저장 없음)
		if (UserInfo.Instance.questData.IsRemoveQuest(questIndex))
		{
			m_replayQuest = QuestParser.LoadQuest(questIndex);
			if (m_replayQuest == null)
			{
				return;
			}
			m_replayQuest.StartQuest();
			return;
		}

		if (!m_excuteQuestList.ContainsKey(questIndex))
		{
			Debug.Log(string.Format("StartQuest Index is Invalid Key! {0}", questIndex));
			return;
		}

		ExcuteQuest(questIndex);
		m_excuteQuestList[questIndex].StartQuest();
	}

	public void ConfirmQuest(int questIndex)
	{
		UserInfo.Instance.questData.ConfirmQuest(questIndex);
		if (m_excuteQuestList.ContainsKey(questIndex))
		{
			m_excuteQuestList[questIndex].confirm = true;
		}
		m_checkNewQuest = true;
	}

	public void CompleteQuest(int questIndex)
	{
		ExcuteQuest(questIndex);
		UserInfo.Instance.questData.CompleteQuest(questIndex);
		m_checkNewQuest = true;

		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CompleteQuest, questIndex);
	}

	// 보상을 받은 퀘스트를 목록에서 지운다.
	public void RemoveQuest(int questIndex)
	{
		if (UserInfo.Instance.questData.IsRemoveQuest(questIndex) && !m_excuteQuestList.ContainsKey(questIndex))
		{
			return;
		}

		UserInfo.Instance.questData.RemoveQuest(questIndex);
		m_excuteQuestList.Remove(questIndex);
		m_checkNewQuest = true;

		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.RecieveQuestReward, questIndex);
	}

	public void LoadNextQuest(int questIndex)
	{
		QuestData questData = UserInfo.Instance.questData;
		if (questData.IsRemoveQuest(questIndex))
		{
			return;
		}

		LoadQuest(questIndex);
		if (!m_excuteQuestList.ContainsKey(questIndex))
		{
			return;
		}

		if (!questData.IsExcuteQuest(questIndex) && !questData.IsReadyQuest(questIndex))
		{
			questData.AddReadyQuest(questIndex);
		}
		m_checkNewQuest = true;
	}

	public void ResetReplayQuest()
	{
		m_replayQuest = null;
	}

	public Dictionary<int, QuestBase> excuteQuestList
	{
		get { return m_excuteQuestList; }
	}

	public bool replayQuest
	{
		get { return m_replayQuest != null; }
	}
}
