using UnityEngine;
using System.Xml;

// 스테이지 전투 진행: GameData/Battle/<StageIndexName> 을 읽어 맵, 몬스터 생성, 승패 조건을 정하고
// <Quest> 의 Phase 들(퀘스트 액션)을 전투 중에 진행한다.
//
// <ROOT Map="맵 이름(기본 StageIndexName)" Party="True|False(기본 True: 파티 배치)">
//   <Gen Unit="유닛 IndexName" Team="ENEMY" Level="" Grade="0" GenIndex="-1" Turn="0" Next="0" Message=""
//        Category1="" Category2="" Category3="" Trophy="True" Auto="" AI="Default"/>
//   <Victory ConditionType="AllKill" Param1="" Param2="" Param3=""/>
//   <Lose ConditionType="AllDead"/>
//   <Quest><ActiveCondition>...</ActiveCondition><Phase Name="Phase1">...</Phase></Quest>
// </ROOT>
public class BattleFlowManager : QuestParent
{
	public bool battleParty { get; set; }

	public void Init(int stageIndex)
	{
		StageScript stageScript = ScriptManager.Instance.GetStageScript(stageIndex);
		Init(stageScript._stageName, stageScript._stageIndexName);
		battleParty = true;

		string mapName = stageScript._stageIndexName;
		int numVictory = BattleScene.Instance.m_victoryConditionList.Count;
		int numLose = BattleScene.Instance.m_loseConditionList.Count;

		TextAsset textAsset = Resources.Load(string.Format("GameData/Battle/{0}", stageScript._stageIndexName)) as TextAsset;
		if (textAsset == null)
		{
			Debug.Log(string.Format("GameData/Battle/{0} file is null!!", stageScript._stageIndexName));
		}
		else
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(textAsset.text);
			XmlNode root = xmlDoc.SelectSingleNode("ROOT");

			foreach (XmlAttribute attr in root.Attributes)
			{
				switch (attr.Name)
				{
					case "Map": mapName = attr.Value; break;
					case "Party": battleParty = bool.Parse(attr.Value); break;
					default: Debug.Log(string.Format("Invalid Battle attr! {0}", attr.Name)); break;
				}
			}

			QuestParser.numChat = 0;
			foreach (XmlNode node in root.ChildNodes)
			{
				switch (node.Name)
				{
					case "Gen": ParseGen(node, stageScript); break;
					case "Victory": ParseEndCondition(node, true); break;
					case "Lose": ParseEndCondition(node, false); break;
					case "Quest": QuestParser.ParseRootNode(this, node.ChildNodes); break;
					case "#comment": break;
					default: Debug.Log(string.Format("Invalid Battle Node! {0}", node.Name)); break;
				}
			}
		}

		TileManager.Instance.SetMap(mapName);

		// 조건이 없으면 적 전멸 승리, 아군 전멸 패배
		if (BattleScene.Instance.m_victoryConditionList.Count == numVictory)
		{
			BattleScene.Instance.AddVictoryCondition(Util.CreateGameEndConditionClass(GameEndConditionType.AllKill));
		}
		if (BattleScene.Instance.m_loseConditionList.Count == numLose)
		{
			BattleScene.Instance.AddLoseCondition(Util.CreateGameEndConditionClass(GameEndConditionType.AllDead));
		}

		ObjectManager.Instance.CreateUnitPool();
	}

	void ParseGen(XmlNode node, StageScript stageScript)
	{
		GenInfo info = new GenInfo();
		info._teamIndex = TeamIndex.ENEMY;
		info._aiKind = AiType.Default;
		if (stageScript._monsterLevel > 0)
		{
			info._level = stageScript._monsterLevel;
		}

		bool autoSet = false;
		bool byMessage = false;
		ActionEventMessage msg = ActionEventMessage.None;
		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "Unit": info._unitIndex = Util.ChangeFromUnitNameToUnitIndex(attr.Value); break;
				case "Team": info._teamIndex = (TeamIndex)System.Enum.Parse(typeof(TeamIndex), attr.Value); break;
				case "Level": info._level = int.Parse(attr.Value); break;
				case "Grade": info._grade = int.Parse(attr.Value); break;
				case "GenIndex": info._genIndex = int.Parse(attr.Value); break;
				case "Turn": info._startFrame = int.Parse(attr.Value); break;
				case "Next": info._nextFrame = int.Parse(attr.Value); break;
				case "Message":
					byMessage = true;
					msg = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), attr.Value);
					break;
				case "Category1": info._unitcategory1 = (UnitCategory1)System.Enum.Parse(typeof(UnitCategory1), attr.Value); break;
				case "Category2": info._unitcategory2 = (UnitCategory1)System.Enum.Parse(typeof(UnitCategory1), attr.Value); break;
				case "Category3": info._unitcategory3 = (UnitCategory1)System.Enum.Parse(typeof(UnitCategory1), attr.Value); break;
				case "Trophy": info._throphy = bool.Parse(attr.Value); break;
				case "Auto":
					autoSet = true;
					info._auto = bool.Parse(attr.Value);
					break;
				case "AI": info._aiKind = (AiType)System.Enum.Parse(typeof(AiType), attr.Value); break;
				default: Debug.Log(string.Format("Invalid Gen attr! {0}", attr.Name)); break;
			}
		}

		// 플레이어 팀이 아니면 AI 가 움직인다.
		if (!autoSet)
		{
			info._auto = info._teamIndex != TeamIndex.PLAYER;
		}

		if (byMessage)
		{
			GenManager.Instance.AddGenByUnlimit(info, msg);
		}
		else
		{
			GenManager.Instance.AddGenByTurn(info);
		}
	}

	void ParseEndCondition(XmlNode node, bool victory)
	{
		GameEndConditionType type = GameEndConditionType.None;
		object[] param = new object[3];
		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "ConditionType": type = (GameEndConditionType)System.Enum.Parse(typeof(GameEndConditionType), attr.Value); break;
				case "Param1": param[0] = attr.Value; break;
				case "Param2": param[1] = attr.Value; break;
				case "Param3": param[2] = attr.Value; break;
				default: Debug.Log(string.Format("Invalid EndCondition attr! {0}", attr.Name)); break;
			}
		}

		GameEndCondition condition = Util.CreateGameEndConditionClass(type);
		condition.Init(param);
		if (victory)
		{
			BattleScene.Instance.AddVictoryCondition(condition);
		}
		else
		{
			BattleScene.Instance.AddLoseCondition(condition);
		}
	}

	/// <summary>
	/// 시작 조건이 맞으면 Phase1 부터 진행
	/// </summary>
	public override void UpdateFrame()
	{
		if (!IsStart() && !completeQuest && m_phaseList.ContainsKey("Phase1") && IsSatisFyCondition())
		{
			StartQuest();
			return;
		}

		base.UpdateFrame();
	}

	public void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (completeQuest)
		{
			return;
		}

		if (!IsStart())
		{
			for (int i = 0; i < m_activeConditionList.Count; i++)
			{
				m_activeConditionList[i].OccurEventActionMessage(msg, paramList);
			}
			return;
		}

		m_currAction.OccurEventActionMessage(msg, paramList);
	}

	public bool IsStopProcessByQuest()
	{
		return IsStart() && !completeQuest && m_currAction.IsStopProcessByQuest();
	}
}
