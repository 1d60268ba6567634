using UnityEngine;
using System.Collections.Generic;

public class StageData
{
	//변수
	//현재 진행중인 스테이지 (저장하지 않음)
	StageScript m_stageScript;
	int m_mystStageArrayIndex = -1;

	//완료한 스테이지
	Dictionary<int, CompleteStageSaveData> m_completeStageList = new Dictionary<int, CompleteStageSaveData>();

	const int NUM_ENTRY_LIST = 5;		//저장 파티 수
	const int NUM_ENTRY = 8;			//파티당 인원

	//초기화
	public void FirstSettingAfterPlay()
	{
		ResetCurrStageData();

		m_completeStageList.Clear();
		List<int> list = LoadCompleteStageList();
		for (int n = list.Count - 1; n >= 0; --n)
		{
			CompleteStageSaveData saveData = LoadCompleteStageData(list[n]);
			if (saveData == null || m_completeStageList.ContainsKey(list[n]))
			{
				list.RemoveAt(n);
				continue;
			}
			m_completeStageList.Add(list[n], saveData);
		}
		SaveCompleteStageList(list);
	}

	public void GoogleSaveData(ref System.Xml.XmlDocument doc, ref System.Xml.XmlNode rootNode)
	{
		System.Xml.XmlElement node = doc.CreateElement("Stage");
		node.SetAttribute("LastEntry", LoadLastEntryIndex().ToString());

		for (int n = 0; n < NUM_ENTRY_LIST; ++n)
		{
			int[] entryList = LoadEntryList(n);
			System.Xml.XmlElement entryNode = doc.CreateElement("Entry");
			entryNode.SetAttribute("Index", n.ToString());
			for (int i = 0; i < entryList.Length; ++i)
			{
				entryNode.SetAttribute(string.Format("Unit{0}", i), entryList[i].ToString());
			}
			node.AppendChild(entryNode);
		}

		List<int> list = LoadCompleteStageList();
		for (int n = 0; n < list.Count; ++n)
		{
			CompleteStageSaveData saveData = LoadCompleteStageData(list[n]);
			System.Xml.XmlElement completeNode = doc.CreateElement("Complete");
			completeNode.SetAttribute("Index", saveData._stageIndex.ToString());
			completeNode.SetAttribute("Random", saveData._enableRandom.ToString());
			for (int i = 0; i < saveData._difficultData.Length; ++i)
			{
				StageDifficultSaveData difficultData = saveData._difficultData[i];
				System.Xml.XmlElement difficultNode = doc.CreateElement("Difficult");
				difficultNode.SetAttribute("Array", i.ToString());
				difficultNode.SetAttribute("MaxScore", difficultData._maxScore.ToString());
				difficultNode.SetAttribute("Reward", difficultData._recieveClearReward.ToString());
				difficultNode.SetAttribute("ClearNum", difficultData._clearNum.ToString());
				completeNode.AppendChild(difficultNode);
			}
			node.AppendChild(completeNode);
		}

		rootNode.AppendChild(node);
	}

	public void GoogleLoadData(System.Xml.XmlNode rootNode)
	{
		//먼저 지우기
		List<int> list = LoadCompleteStageList();
		for (int n = 0; n < list.Count; ++n)
		{
			Util.DeleteBinaryFormat(string.Format("CompleteStageSaveData_{0}", list[n]));
		}
		Util.DeleteBinaryFormat("CompleteStageList");
		for (int n = 0; n < NUM_ENTRY_LIST; ++n)
		{
			Util.DeleteBinaryFormat(string.Format("EntrySaveData_{0}", n));
		}
		Util.DeleteBinaryFormat("LastEntryIndex");
		m_completeStageList.Clear();

		System.Xml.XmlNode node = rootNode.SelectSingleNode("Stage");
		if (node == null)
			return;

		foreach (System.Xml.XmlAttribute attribute in node.Attributes)
		{
			switch (attribute.Name)
			{
				case "LastEntry":
					SaveLastEntryIndex(int.Parse(attribute.Value));
					break;
				default:
					Debug.LogError("No Name!!!");
					break;
			}
		}

		list = LoadCompleteStageList();
		for (int i = 0; i < node.ChildNodes.Count; ++i)
		{
			System.Xml.XmlNode childNode = node.ChildNodes[i];
			switch (childNode.Name)
			{
				case "Entry":
					{
						int entryIndex = 0;
						int[] entryList = new int[NUM_ENTRY];
						foreach (System.Xml.XmlAttribute attribute in childNode.Attributes)
						{
							if (attribute.Name == "Index")
								entryIndex = int.Parse(attribute.Value);
							else if (attribute.Name.StartsWith("Unit"))
								entryList[int.Parse(attribute.Name.Substring(4))] = int.Parse(attribute.Value);
							else
								Debug.LogError("No Name!!!");
						}
						SaveEntryList(entryIndex, entryList);
					}
					break;
				case "Complete":
					{
						CompleteStageSaveData saveData = NewCompleteStageData(0, false);
						foreach (System.Xml.XmlAttribute attribute in childNode.Attributes)
						{
							switch (attribute.Name)
							{
								case "Index":
									saveData._stageIndex = int.Parse(attribute.Value);
									break;
								case "Random":
									saveData._enableRandom = bool.Parse(attribute.Value);
									break;
								default:
									Debug.LogError("No Name!!!");
									break;
							}
						}

						foreach (System.Xml.XmlNode difficultNode in childNode.ChildNodes)
						{
							StageDifficultSaveData difficultData = new StageDifficultSaveData();
							int arrayIndex = 0;
							foreach (System.Xml.XmlAttribute attribute in difficultNode.Attributes)
							{
								switch (attribute.Name)
								{
									case "Array":
										arrayIndex = int.Parse(attribute.Value);
										break;
									case "MaxScore":
										difficultData._maxScore = int.Parse(attribute.Value);
										break;
									case "Reward":
										difficultData._recieveClearReward = bool.Parse(attribute.Value);
										break;
									case "ClearNum":
										difficultData._clearNum = int.Parse(attribute.Value);
										break;
									default:
										Debug.LogError("No Name!!!");
										break;
								}
							}
							saveData._difficultData[arrayIndex] = difficultData;
						}

						//값 복원
						SaveCompleteStageData(saveData);
						if (!list.Contains(saveData._stageIndex))
							list.Add(saveData._stageIndex);
						m_completeStageList[saveData._stageIndex] = saveData;
					}
					break;
			}
		}

		SaveCompleteStageList(list);
	}

	//현재 스테이지 정보 초기화
	public void ResetCurrStageData()
	{
		stageScript = null;
		lose = false;
		endlessTraining = false;
		m_mystStageArrayIndex = -1;
		eventDungeonIndex = 0;
		autoBattleSystem = false;
		allSpendActionPoint = false;
	}

	//현재 스테이지 (새 스테이지를 넣으면 점수를 초기화)
	public StageScript stageScript
	{
		get { return m_stageScript; }
		set
		{
			m_stageScript = value;
			score = 0;
			killDeadScore = 0;
			attackDefenceScore = 0;
			turnScore = 0;
			numStar = 0;
		}
	}

	public int score { get; set; }
	public int killDeadScore { get; set; }
	public int attackDefenceScore { get; set; }
	public int turnScore { get; set; }
	public int numStar { get; set; }
	public bool lose { get; set; }

	//무한 수련장 진행중인지
	public bool endlessTraining { get; set; }
	//진행중인 마왕 던전 배열 인덱스 (-1 이면 아님)
	public int mystStageArrayIndex
	{
		get { return m_mystStageArrayIndex; }
		set { m_mystStageArrayIndex = value; }
	}
	//진행중인 이벤트 던전 스테이지 인덱스 (0 이면 아님)
	public int eventDungeonIndex { get; set; }

	//자동 전투
	public bool autoBattleSystem { get; set; }
	//행동력을 모두 쓸 때까지 자동 전투
	public bool allSpendActionPoint { get; set; }

	//파티 배치
	public void SaveEntryList(int entryIndex, int[] entryList)
	{
		Util.SaveBinaryFormat(string.Format("EntrySaveData_{0}", entryIndex), entryList);
	}

	public int[] LoadEntryList(int entryIndex)
	{
		object data = Util.LoadBinaryFormat(string.Format("EntrySaveData_{0}", entryIndex));
		if (data == null)
			return new int[NUM_ENTRY];
		return (int[])data;
	}

	//마지막으로 선택한 파티의 배치
	public int[] LoadEntryList()
	{
		return LoadEntryList(LoadLastEntryIndex());
	}

	public void SaveLastEntryIndex(int entryIndex)
	{
		Util.SaveBinaryFormat("LastEntryIndex", entryIndex);
	}

	public int LoadLastEntryIndex()
	{
		object data = Util.LoadBinaryFormat("LastEntryIndex");
		if (data == null)
			return 0;
		return (int)data;
	}

	//팀에서 빠진 유닛을 모든 파티에서 뺀다
	public void RemoveEntryUnit(int unitIndex)
	{
		for (int n = 0; n < NUM_ENTRY_LIST; ++n)
		{
			int[] entryList = LoadEntryList(n);
			int pos = System.Array.IndexOf(entryList, unitIndex);
			if (pos == -1)
				continue;
			entryList[pos] = 0;
			SaveEntryList(n, entryList);
		}
	}

	//완료 스테이지
	public void SaveCompleteStageList(List<int> list)
	{
		Util.SaveBinaryFormat("CompleteStageList", list);
	}

	public List<int> LoadCompleteStageList()
	{
		object data = Util.LoadBinaryFormat("CompleteStageList");
		if (data == null)
		{
			List<int> list = new List<int>();
			SaveCompleteStageList(list);
			return list;
		}
		return (List<int>)data;
	}

	public void SaveCompleteStageData(CompleteStageSaveData saveData)
	{
		Util.SaveBinaryFormat(string.Format("CompleteStageSaveData_{0}", saveData._stageIndex), saveData);
	}

	public CompleteStageSaveData LoadCompleteStageData(int stageIndex)
	{
		object data = Util.LoadBinaryFormat(string.Format("CompleteStageSaveData_{0}", stageIndex));
		if (data == null)
			return null;
		return (CompleteStageSaveData)data;
	}

	static CompleteStageSaveData NewCompleteStageData(int stageIndex, bool enableRandom)
	{
		CompleteStageSaveData saveData = new CompleteStageSaveData();
		saveData._stageIndex = stageIndex;
		saveData._enableRandom = enableRandom;
		for (int i = 0; i < saveData._difficultData.Length; ++i)
		{
			saveData._difficultData[i] = new StageDifficultSaveData();
		}
		return saveData;
	}

	//스테이지 승리. 별 3개(퍼펙트)면 최초 클리어 보상을 받은 것으로 한다.
	public void CompleteStage(int stageIndex, StageDifficult difficult, int score, int numStar, bool enableRandom)
	{
		CompleteStageSaveData saveData = GetCompleteStageInfo(stageIndex);
		if (saveData == null)
		{
			saveData = NewCompleteStageData(stageIndex, enableRandom);
			m_completeStageList.Add(stageIndex, saveData);
			List<int> list = LoadCompleteStageList();
			list.Add(stageIndex);
			SaveCompleteStageList(list);
		}

		StageDifficultSaveData difficultData = saveData._difficultData[(int)difficult];
		difficultData._clearNum++;
		if (score > difficultData._maxScore)
			difficultData._maxScore = score;
		if (numStar >= 3)
			difficultData._recieveClearReward = true;

		SaveCompleteStageData(saveData);
	}

	//접근자
	public CompleteStageSaveData GetCompleteStageInfo(int stageIndex)
	{
		CompleteStageSaveData saveData;
		if (!m_completeStageList.TryGetValue(stageIndex, out saveData))
			return null;
		return saveData;
	}

	public bool IsCompleteStage(int stageIndex)
	{
		return m_completeStageList.ContainsKey(stageIndex);
	}

	//해당 난이도를 퍼펙트 클리어해서 최초 클리어 보상을 받았는지
	public bool IsRecieveClearReward(int stageIndex, StageDifficult difficult)
	{
		CompleteStageSaveData saveData = GetCompleteStageInfo(stageIndex);
		if (saveData == null)
			return false;
		return saveData._difficultData[(int)difficult]._recieveClearReward;
	}

	//클리어는 했지만 현재 난이도로 퍼펙트 클리어하지 못한 스테이지 (없으면 0)
	public int GetPerfectClearStage()
	{
		StageDifficult difficult = (ChanceManager.Instance != null) ? ChanceManager.Instance.m_difficult : StageDifficult.Normal;
		List<int> list = LoadCompleteStageList();
		for (int n = 0; n < list.Count; ++n)
		{
			if (ScriptManager.Instance.GetStageScript(list[n]) == null)
				continue;
			if (IsRecieveClearReward(list[n], difficult))
				continue;
			return list[n];
		}
		return 0;
	}
}
