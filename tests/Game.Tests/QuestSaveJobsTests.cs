using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;
using static Play;

// Jobs 60-64: quests from GameData/Quest, the tutorial's dialogues, choices, naming and recruit, the timers, local and cloud saving.
public class QuestSaveJobsTests
{
	// Hands every event the game sends to a quest that QuestManager does not hold (a condition or a phase test).
	class EventListener : FFMonoBehaviour
	{
		public List<QuestBase> m_quests = new List<QuestBase>();

		public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
		{
			foreach (QuestBase quest in m_quests)
			{
				quest.OccurEventActionMessage(msg, paramList);
			}
		}
	}

	static int Quest(string name) { return Util.ChangeFromQuestNameToQuestIndex(name); }
	static QuestData Quests { get { return UserInfo.Instance.questData; } }
	static bool Started(string name) { return QuestManager.Instance.excuteQuestList[Quest(name)].IsStart(); }

	// A quest of the given XML body (ActiveCondition / Phase nodes) parsed by the game's own parser, fed the game's events.
	static QuestBase Parse(string body)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<ROOT>" + body + "</ROOT>");
		QuestBase quest = new QuestBase();
		// its dialogue lines are Tutorial1_1, Tutorial1_2 ...
		quest.Init("Test", "Tutorial1");
		QuestParser.numChat = 0;
		QuestScript script = new QuestScript();
		script.Reset();
		quest.SetQuestInfo(script);
		QuestParser.ParseRootNode(quest, doc.DocumentElement.ChildNodes);
		GameObject go = GameObject.Find("Listener");
		if (go == null)
		{
			go = new GameObject("Listener");
			go.AddComponent<EventListener>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		go.GetComponent<EventListener>().m_quests.Add(quest);
		return quest;
	}

	// Everything the game keeps, as its cloud save writes it, without the clock (which moves).
	static string Snapshot()
	{
		XmlDocument doc = new XmlDocument();
		XmlNode root = doc.CreateElement("SaveData");
		doc.AppendChild(root);
		UserInfo.Instance.GoogleSaveData(ref doc, ref root);
		root.RemoveChild(root.SelectSingleNode("Timer"));
		// the times a full counter last filled up, which a restart sets to the present
		foreach (XmlAttribute a in root.SelectNodes("Player/@LastActionPointTime|Team/Unit/@StaminaTime|Dungeon/Myst/@Time|Shop/@Time"))
		{
			a.OwnerElement.RemoveAttributeNode(a);
		}
		return doc.OuterXml;
	}

	// Job 60: the tutorial chain runs its quests' actions in order; each next quest starts when its condition is met.
	[Fact]
	public void TutorialQuestChainRunsItsActionsAndStartsEachNextQuest()
	{
		using (Play p = Town())
		{
			Assert.True(Started("Tutorial1"));
			Assert.True(FFMonoBehaviourManager.Instance.lockBackFunction);
			p.Do("TownScene/m_selectButtonPanel SelectButton2");
			Assert.Equal(Unit("PlayerAttacker"), UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex);
			Assert.True(UserInfo.Instance.playerData.LoadEnablePlayerType(UnitType.Attacker));
			Assert.Equal("BattleScene", Application.loadedLevelName);
			Assert.Equal("BattleBasic5", UserInfo.Instance.stageData.stageScript._stageIndexName);

			// the battle is played by issue 19's jobs; back in town the stage counts as won
			p.Do("load TownScene");
			Assert.False(FFMonoBehaviourManager.Instance.lockBackFunction);
			Assert.True(Quests.IsRemoveQuest(Quest("Tutorial1")));
			Assert.True(Started("Tutorial2"));
			Assert.NotNull(Mate("Naby"));
			Assert.Equal(3000, UserInfo.Instance.invenData.gold);
			Assert.Equal(1000, UserInfo.Instance.invenData.soul);
			Assert.Contains("Gold 3000 Soul 1000", p.Screen("MessageBoxOK"));

			p.Do("MessageBoxOK ClickOK");
			Assert.Null(GameObject.Find("MessageBoxOK"));
			Assert.True(Started("Tutorial3"));
			Assert.Contains("Sindy", p.Screen("m_joinPanel/m_titleLabel"));
			Assert.NotNull(Mate("Sindy"));

			p.Do("m_joinPanel JoinOK");
			p.Do("frames 10");
			Assert.Null(Mate("Naby"));
			Assert.True(Quests.IsCompleteQuest(Quest("Tutorial3")));
			Assert.False(Quests.IsRemoveQuest(Quest("Tutorial3")));
			string reward = p.Screen("TownScene/m_rewardPanel");
			Assert.Contains("Arriving in Town", reward);
			Assert.Contains("IconCrystal", reward);

			p.Do("TownScene/m_rewardPanel QuestRewardPanelOK");
			Assert.Equal(4000, UserInfo.Instance.invenData.gold);
			Assert.Equal(30, UserInfo.Instance.invenData.crystal);
			Assert.True(Quests.IsRemoveQuest(Quest("Tutorial3")));
			// Main6 waited for Tutorial3's reward and links to Stage1
			Assert.Equal("BattleScene", Application.loadedLevelName);
			Assert.Equal("Stage1", UserInfo.Instance.stageData.stageScript._stageIndexName);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 61: a dialogue (TalkDialog), naming (InputBoxPanel) and the quest log's start of a guide quest.
	[Fact]
	public void GuideQuestTalksAsksTheNameAndUsesIt()
	{
		using (Play p = Town())
		{
			p.Do("TownScene/m_selectButtonPanel SelectButton3");
			p.Do("load TownScene");
			p.Do("MessageBoxOK ClickOK");
			// Explain1 waits for a level 3 player (job 14 levels it up)
			int player = UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex;
			UserInfo.Instance.teamData.LevelUp(player);
			UserInfo.Instance.teamData.LevelUp(player);
			p.Do("frames 2");
			Assert.True(Quests.IsExcuteQuest(Quest("Explain1")));

			p.Do("TownScene QuestEnter");
			Assert.Contains("The Way of Growth", p.Screen("TownScene/m_questPanel/m_questGrid"));
			p.Do("TownScene/m_questPanel/m_questGrid/QuestList QuestListClick");
			p.Do("TownScene/m_questPanel QuestStart");
			Assert.Contains("Sindy", p.Screen("m_talkDialog/m_nameLabel"));
			p.Do("m_talkDialog OnClick");
			Assert.Contains("what is your name?", p.Screen("m_talkDialog/m_chatLabel"));
			p.Do("m_talkDialog OnClick");
			Assert.Null(GameObject.Find("m_talkDialog"));

			Assert.Contains("Tell me your name.", p.Screen("TownScene/m_inputPanel"));
			// only whole Hangul syllables pass; a lone jamo or nothing is refused
			foreach (string refused in new string[] { "ㄱ", "" })
			{
				p.Do("type TownScene/m_inputPanel/m_input " + refused);
				p.Do("TownScene/m_inputPanel InputComplete");
				Assert.Equal("Player", UserInfo.Instance.playerData.playerName);
			}
			p.Do("type TownScene/m_inputPanel/m_input Alice");
			p.Do("TownScene/m_inputPanel InputComplete");
			Assert.Equal("Alice", UserInfo.Instance.playerData.playerName);
			Assert.Null(GameObject.Find("TownScene/m_inputPanel"));

			string talk = p.Screen("m_talkDialog");
			Assert.Contains("\"Alice\"", talk);
			Assert.Contains("Player_1", talk);
			p.Do("m_talkDialog OnClick");
			Assert.Contains("I am Alice. I will grow stronger!", p.Screen("m_talkDialog/m_chatLabel"));
			p.Do("m_talkDialog ChatSkip");
			Assert.Equal(4000, UserInfo.Instance.invenData.gold);
			p.Do("MessageBoxOK ClickOK");
			Assert.True(Quests.IsCompleteQuest(Quest("Explain1")));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Rule: each quest condition is met by the event the game sends (or the state it reads) and not before.
	[Fact]
	public void EachQuestConditionIsMetByItsEvent()
	{
		using (Play p = Town())
		{
			UserInfo info = UserInfo.Instance;
			Func<string, QuestBase> c = x => Parse("<ActiveCondition>" + x + "</ActiveCondition>");
			Action<string, bool> stage = (name, lose) =>
			{
				info.stageData.stageScript = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex(name));
				info.stageData.lose = lose;
				p.Do("load TownScene");
			};
			QuestBase questComplete = c("<QuestComplete QuestIndex=\"Explain1\"/>");
			QuestBase stageComplete = c("<StageComplete StageIndex=\"Stage2\"/>");
			QuestBase perfect = c("<PerfectClearStage/>");
			QuestBase numLose = c("<CheckNumLose NumLose=\"1\"/>");
			QuestBase victory = c("<BattleVictory/>");
			QuestBase lose = c("<BattleLose/>");
			QuestBase dead = c("<DeadUnit UnitIndex=\"Wolf\"/>");
			QuestBase actionEvent = c("<ActionEvent ActionEventIndex=\"ChangeDay\"/>");
			QuestBase playerLevel = c("<PlayerLevel Level=\"2\"/>");
			QuestBase unitLevel = c("<UnitLevel UnitIndex=\"Sindy\" Level=\"2\"/>");
			QuestBase arbeit = c("<CheckNumArbeit Num=\"1\"/>");
			QuestBase haveItem = c("<HaveItem><Item ItemIndex=\"SkillStone\" Num=\"2\"/></HaveItem>");
			QuestBase lackItem = c("<LackItem><Item ItemIndex=\"SkillStone\" Num=\"2\"/></LackItem>");
			QuestBase lackRune = c("<LackEnhanceRuneItem/>");
			QuestBase vip = c("<VipTicket/>");
			List<QuestBase> all = new List<QuestBase> { questComplete, stageComplete, perfect, numLose, victory, lose, dead, actionEvent, playerLevel, unitLevel, arbeit, haveItem, lackItem, lackRune, vip };
			Action<QuestBase[]> met = list =>
			{
				foreach (QuestBase q in all)
				{
					q.UpdateFrame();
					Assert.True(q.IsSatisFyCondition() == (Array.IndexOf(list, q) >= 0), q == lackItem ? "LackItem" : all.IndexOf(q).ToString());
				}
			};
			List<QuestBase> now = new List<QuestBase> { lackItem, lackRune };
			Action<QuestBase> add = q => { now.Add(q); met(now.ToArray()); };
			met(now.ToArray());

			QuestManager.Instance.RemoveQuest(Quest("Explain1"));
			add(questComplete);
			stage("Stage2", false);
			now.Add(stageComplete);
			add(perfect);
			// FailStage is sent before the loss is counted: the first loss meets NumLose 1 only when the quest is read again
			stage("Stage2", true);
			met(now.ToArray());
			Assert.True(c("<CheckNumLose NumLose=\"1\"/>").IsSatisFyCondition());
			stage("Stage2", true);
			add(numLose);
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndBattle, false);
			add(lose);
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndBattle, true);
			add(victory);
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.DeadEnd, 7, (int)TeamIndex.ENEMY, Unit("OrcWarrior"));
			met(now.ToArray());
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.DeadEnd, 8, (int)TeamIndex.ENEMY, Unit("Wolf"));
			add(dead);
			TimerManager.Instance.ProcessChangeDay(TimerManager.Instance._durationDay + 1);
			add(actionEvent);
			info.teamData.LevelUp(info.teamData.GetPlayerUnitSaveData().unitIndex);
			add(playerLevel);
			Join("Sindy");
			info.teamData.LevelUp(Unit("Sindy"));
			met(now.ToArray());
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.UnitLevelUp, Unit("Sindy"), 2);
			add(unitLevel);
			info.playerData.numCompleteArbeit++;
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CompleteArbeit, Unit("Sindy"));
			add(arbeit);
			Give("SkillStone", 1);
			met(now.ToArray());
			Give("SkillStone", 1);
			now.Remove(lackItem);
			add(haveItem);
			info.enhanceRuneData.AddEnhanceRune(Item("EnhanceRune1"), EnhanceStatusIndex.PhysicalDefence, EnhanceStatusIndex.MagicalDefence, ItemGrade.Normal);
			now.Remove(lackRune);
			met(now.ToArray());
			// the VIP ticket as the inventory uses it
			Give("VipTicket", 1);
			info.playerData.SaveVipTicketStartDay(TimerManager.Instance._durationDay);
			info.invenData.UseItem(Item("VipTicket"), 1);
			add(vip);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Rule: the data's side quests stay out of the quest log until their condition holds (HaveItem, BattleLose and -Victory,
	// LackEnhanceRuneItem and LackItem behind Main19's reward).
	[Fact]
	public void DataQuestsShowInTheLogOnlyOnceTheirConditionHolds()
	{
		using (Play p = Town())
		{
			Func<string, bool> listed = name =>
			{
				p.Do("TownScene QuestEnter");
				return p.Screen("TownScene/m_questPanel/m_questGrid").Contains(name);
			};
			Give("BlackRune", 4);
			Assert.False(listed("Black Runes"));
			Give("BlackRune", 1);
			Assert.True(listed("Black Runes"));
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndBattle, false);
			Assert.True(listed("Back on Your Feet"));
			Assert.False(listed("Today's Victory"));
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndBattle, true);
			Assert.True(listed("Today's Victory"));
			Assert.False(listed("Your First Rune"));
			QuestManager.Instance.RemoveQuest(Quest("Main19"));
			Assert.True(listed("Your First Rune"));
			Assert.False(listed("Rune Supply"));
			Inven.UseItem(Item("BlackRune"), 1);
			Assert.True(listed("Rune Supply"));
			Assert.False(listed("Black Runes"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Rule: phases run in order; ChangePhase and a Divergence after a choice jump to the named phase, skipping the rest; a skip ends a dialogue.
	[Fact]
	public void PhasesRunInOrderAndBranchOnTheChoice()
	{
		using (Play p = Town())
		{
			// in the battle nothing else waits for a choice or a message box
			p.Do("TownScene/m_selectButtonPanel SelectButton1");
			QuestBase quest = Parse(
				"<Phase Name=\"Phase1\"><Select Index=\"None\" Title=\"SelectClassTitle\" Select1=\"SelectDefender\" Select2=\"SelectAttacker\"/>"
				+ "<Divergence><SelectButton1 Phase=\"Phase2\"/><SelectButton2 Phase=\"Phase3\"/></Divergence></Phase>"
				+ "<Phase Name=\"Phase2\"><Assets Gold=\"1\"/></Phase>"
				+ "<Phase Name=\"Phase3\"><Assets Gold=\"10\"/><ChangePhase Name=\"Phase4\"/><Assets Gold=\"1000\"/></Phase>"
				+ "<Phase Name=\"Phase4\"><Chat/><Chat/><Assets Gold=\"100\"/></Phase>");
			quest.StartQuest();
			p.Do("frames 1");
			Assert.Contains("Knight (Defender)", p.Screen("BattleScene/m_selectButtonPanel"));
			p.Do("BattleScene/m_selectButtonPanel SelectButton2");
			Assert.Equal(10, UserInfo.Instance.invenData.gold);
			p.Do("MessageBoxOK ClickOK");
			Assert.Contains("Naby", p.Screen("m_talkDialog/m_nameLabel"));
			// a skip passes every line of the dialogue
			p.Do("m_talkDialog ChatSkip");
			Assert.Null(GameObject.Find("m_talkDialog"));
			Assert.Equal(110, UserInfo.Instance.invenData.gold);
			Assert.False(quest.completeQuest);
			p.Do("MessageBoxOK ClickOK");
			Assert.True(quest.completeQuest);
			Assert.Equal(110, UserInfo.Instance.invenData.gold);
			// the choice inside a quest of its own changes no class
			Assert.Equal(Unit("PlayerDefender"), UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 62: action points (one per 270 s) and each teammate's stamina (one per 90 s) come back over game time, across a restart.
	[Fact]
	public void TimersRegenerateOverGameTime()
	{
		using (Play p = Town())
		{
			UserInfo info = UserInfo.Instance;
			int max = info.playerData.maxActionPoint;
			int sindy = Unit("Sindy");
			info.teamData.AddTeamMate(sindy, false);
			TimeData now = TimerManager.Instance.totalSecond;
			// spent 250 s and 70 s before the game was closed
			info.invenData.actionPoint = max - 2;
			info.playerData.lastActionPointTime = now - new TimeData(250);
			info.teamData.UseStamina(sindy, 5);
			info.teamData.SetLastStaminaTime(sindy, now - new TimeData(70));

			using (Play q = p.Restart())
			{
				info = UserInfo.Instance;
				Assert.Equal(max - 2, info.invenData.actionPoint);
				Assert.Equal(55, info.teamData.GetTeamMateByUnitIndex(sindy).currStamina);
				// a second of game time a frame
				Time.timeScale = 30f;
				q.Do("frames 25");
				Assert.Equal(max - 1, info.invenData.actionPoint);
				Assert.Contains(string.Format("{0} / {1}", max - 1, max), q.Screen("AssetsPanel/m_actionPointLabel"));
				Assert.Equal(56, info.teamData.GetTeamMateByUnitIndex(sindy).currStamina);
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Rule: a restart catches up the time the game was closed, by whole periods, keeping the remainder.
	[Fact]
	public void RestartCatchesUpOfflineTime()
	{
		using (Play p = Town())
		{
			UserInfo info = UserInfo.Instance;
			int sindy = Unit("Sindy");
			info.teamData.AddTeamMate(sindy, false);
			TimeData now = TimerManager.Instance.totalSecond;
			// as if the last point came 2800 s ago (10 periods of 270 s and 100 s), the unit rested 950 s, the shop and myst 14500 s
			info.invenData.actionPoint = 3;
			info.playerData.lastActionPointTime = now - new TimeData(2800);
			info.teamData.UseStamina(sindy, 30);
			info.teamData.SetLastStaminaTime(sindy, now - new TimeData(950));
			info.shopData.SetEnableRefresh(false);
			info.shopData.SetLastRefreshTime(now - new TimeData(7300));
			for (int i = 0; i < info.dungeonData.mystStageList.Length; ++i)
			{
				if (info.dungeonData.mystStageList[i] != 0)
					info.dungeonData.CompleteStage(i);
			}
			info.dungeonData.SetLastSuppressionTime(now - new TimeData(14500));

			using (Play q = p.Restart())
			{
				info = UserInfo.Instance;
				Assert.Equal(13, info.invenData.actionPoint);
				Assert.Equal((now - new TimeData(100)).totalSeconds, info.playerData.lastActionPointTime.totalSeconds);
				Assert.Equal(40, info.teamData.GetTeamMateByUnitIndex(sindy).currStamina);
				// the refresh is due (the open shop panel takes it at once): its clock starts again from now
				Assert.True(info.shopData.GetShopSaveData().lastRefreshShopTime > now - new TimeData(100));
				Assert.Equal(2, info.dungeonData.currNumMyst);
				Assert.Equal(2, Array.FindAll(info.dungeonData.mystStageList, s => s != 0).Length);
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Rule: a new day (at a restart) resets the shop's refreshes, endless training and daily quests, and ends a 30-day VIP.
	[Fact]
	public void NewDayResetsDailyThings()
	{
		using (Play p = Town())
		{
			UserInfo info = UserInfo.Instance;
			int daily = Quest("Daily1");
			QuestManager.Instance.RemoveQuest(daily);
			info.questData.enableResetDailyQuest = false;
			info.shopData.UseFreeRefreshNum();
			info.dungeonData.SetEnableTrainingReset(false);
			int day = TimerManager.Instance._durationDay;
			info.playerData.SaveVipTicketStartDay(day - 29);
			// the game was installed a day earlier
			Util.SaveBinaryFormat("FirstInstallTime", TimerManager.Instance.m_firstInstallTime.AddDays(-1));
			Assert.Equal(1, day);

			using (Play q = p.Restart())
			{
				info = UserInfo.Instance;
				Assert.Equal(day + 1, TimerManager.Instance._durationDay);
				Assert.Equal(day + 1, (int)Util.LoadBinaryFormat("DurationDay"));
				Assert.Equal(3, info.shopData.GetShopSaveData().freeShopRefreshNum);
				Assert.True(info.dungeonData.enableEndlessTrainingReset);
				Assert.False(info.playerData.IsApplyVip());
				Assert.False(info.questData.IsRemoveQuest(daily));
				Assert.True(info.questData.IsReadyQuest(daily));
				Assert.False(info.questData.enableResetDailyQuest);
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Job 63: every *Data class reads back after a restart what it wrote.
	[Fact]
	public void RestartReadsBackEverySavedData()
	{
		using (Play p = Town())
		{
			p.Do("TownScene/m_selectButtonPanel SelectButton4");
			p.Do("load TownScene");
			p.Do("MessageBoxOK ClickOK");
			p.Do("AssetsPanel/m_optionPanel BgmOnOff");
			Give("SkillStone", 2);
			UserInfo.Instance.enhanceRuneData.AddEnhanceRune(Item("EnhanceRune2"), EnhanceStatusIndex.MagicalDefence, EnhanceStatusIndex.None, ItemGrade.High, 2);
			UserInfo.Instance.playerData.playerName = "Bora";
			string before = Snapshot();
			Assert.Contains("Bora", before);

			using (Play q = p.Restart())
			{
				Assert.Equal("TownScene", Application.loadedLevelName);
				Assert.Equal(before, Snapshot());
				Assert.False(UserInfo.Instance.optionData.onMusic);
				Assert.Equal(Unit("PlayerMagician"), UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex);
				Assert.True(UserInfo.Instance.playerData.LoadEnablePlayerType(UnitType.Magician));
				Assert.Contains("3000", q.Screen("AssetsPanel/m_goldLabel"));
				// the tutorial goes on where it was: Sindy's recruit
				Assert.True(Started("Tutorial3"));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Job 64: the cloud backup writes the game's XML; restoring it on a new save gives back the same game.
	[Fact]
	public void CloudBackupXmlHoldsTheGameAndRestoresIt()
	{
		string file;
		string before;
		using (Play p = Town())
		{
			p.Do("TownScene/m_selectButtonPanel SelectButton4");
			p.Do("load TownScene");
			p.Do("MessageBoxOK ClickOK");
			UserInfo.Instance.playerData.playerName = "Bora";
			p.Do("AssetsPanel/m_optionPanel GameEnd");
			p.Do("GameEndPanel BackupData");
			file = File.ReadAllText(Path.Combine(p.SaveDir, "PlayGames_FirstTactics.sav"));
			before = Snapshot();
		}
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(file);
		XmlElement root = doc.DocumentElement;
		Assert.Equal("SaveData", root.Name);
		foreach (string node in new string[] { "Timer", "Player", "Quest", "Team", "Stage", "Inven", "Rune", "Dungeon", "Shop", "Arbeit", "Achive" })
		{
			Assert.NotNull(root.SelectSingleNode(node));
		}
		Assert.Equal(DateTime.Now.Year.ToString(), root.SelectSingleNode("Timer/@InstallYear").Value);
		Assert.Equal("Bora", root.SelectSingleNode("Player/@Name").Value);
		Assert.Equal("True", root.SelectSingleNode("Player/@EnableMagician").Value);
		Assert.NotNull(root.SelectSingleNode("Quest/Remove[@Index='1']"));
		Assert.NotNull(root.SelectSingleNode("Quest/Excute[@Index='3'][@Complete='False']"));
		Assert.NotNull(root.SelectSingleNode("Team/Unit[@Index='" + Unit("Sindy") + "'][@Player='False']"));
		Assert.NotNull(root.SelectSingleNode("Inven/Item[@Index='1'][@Num='3000']"));

		using (Play q = Town())
		{
			File.WriteAllText(Path.Combine(q.SaveDir, "PlayGames_FirstTactics.sav"), file);
			q.Do("NoRemoveManager LoadGame FirstTactics");
			using (Play r = q.Restart())
			{
				Assert.Equal(before, Snapshot());
				Assert.Equal("Bora", UserInfo.Instance.playerData.playerName);
				Assert.True(Started("Tutorial3"));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
