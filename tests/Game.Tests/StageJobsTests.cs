using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

// Jobs 40-47: story stages, the party and the battle's start, stamina, sweeps, auto-repeat, myst suppression, event dungeons
// and endless training, run as the player runs them, up to the BattleScene load and back from it.
public class StageJobsTests
{
	const string GRID = "StageManager/m_stageGrid";
	const string INFO = "TownScene/m_stageInfoPanel";
	const string DIFFICULT = "TownScene/m_stageDifficultPanel";
	const string AUTO = "TownScene/m_autoBattlePanel";
	const string CLEANUP = "TownScene/m_cleanupPanel";
	const string NOTICE = "TownScene/m_emergencyNoticePanel";
	const string MYST = NOTICE + "/m_suppressonPanel/m_listGrid";
	const string EVENTS = NOTICE + "/m_eventDungeonPanel/m_listGrid";
	const string TRAINING = "TownScene/m_trainingPanel/m_endlessTrainingPanel";

	static StageData Stages { get { return UserInfo.Instance.stageData; } }
	static DungeonData Dungeon { get { return UserInfo.Instance.dungeonData; } }
	static int Sindy { get { return Unit("Sindy"); } }

	static int Stage(string name) { return Util.ChangeFromStageNameToStageIndex(name); }

	// Won, all three stars, at that difficulty: what TownScene.Start records after such a battle.
	static void Perfect(string stage, StageDifficult difficult)
	{
		Stages.CompleteStage(Stage(stage), difficult, 100, 3, false);
	}

	// A new save in the town after the first battle (BattleBasic5) with Sindy in the team, as the tutorial leaves it;
	// setup (what other battles or the shop would give) before the town starts again.
	static Play Town(Action setup = null)
	{
		Play p = Play.Town();
		Stages.CompleteStage(Stage("BattleBasic5"), StageDifficult.Normal, 0, 0, false);
		Join("Sindy");
		if (setup != null)
			setup();
		p.Do("load TownScene");
		p.Do("frames 31");	// a second for the timers to see the new teammate
		return p;
	}

	// What the pop-up says after the command ("" if it says nothing).
	static string Popup(Play p, string command)
	{
		PopupInfo.Instance.m_textLabel.SetText(string.Empty);
		p.Do(command);
		return PopupInfo.Instance.m_textLabel.GetText();
	}

	// The battle has loaded with this stage; what it does then is the battle's own part.
	static void InBattle(string stage)
	{
		Assert.Equal("BattleScene", Application.loadedLevelName);
		Assert.Equal(Stage(stage), Stages.stageScript._stageIndex);
		Engine.Exceptions.Clear();
	}

	// Job 40: the story map shows Stage1 once BattleBasic5 is won and the next stage once that is won; a stage perfect-cleared
	// at a difficulty asks for the difficulty, the next one up opening.
	[Fact]
	public void StoryStageOpensAfterThePreviousAndAPerfectClearOpensTheNextDifficulty()
	{
		using (Play p = Town())
		{
			Assert.True(Shown(GRID + "/Stage1"));
			Assert.False(Shown(GRID + "/Stage2"));
			p.Do(GRID + "/Stage1 StageEnter");
			Assert.Equal("Forest Entrance Normal", p.Label(INFO + "/m_titleLabel"));
			Assert.Equal("2 3 5", p.Label(INFO + "/m_stageInfoLabel"));	// monster level, action points, stamina
			p.Do(INFO + " StageCancel");

			Perfect("Stage1", StageDifficult.Normal);
			p.Do("load TownScene");
			Assert.True(Shown(GRID + "/Stage2"));
			Assert.True(Shown(GRID + "/Stage1/m_difficultStar0"));
			Assert.False(Shown(GRID + "/Stage1/m_difficultStar1"));
			p.Do(GRID + "/Stage1 StageEnter");
			Assert.Equal("on", p.Button(DIFFICULT + "/m_difficultButtonList1"));
			Assert.Equal("off", p.Button(DIFFICULT + "/m_difficultButtonList2"));
			p.Do(DIFFICULT + " DifficultHard");
			Assert.Equal("Forest Entrance Hard", p.Label(INFO + "/m_titleLabel"));
			Assert.Equal("17 4 5", p.Label(INFO + "/m_stageInfoLabel"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 41: a party of the saved five, then the start pays action points and each member's stamina and loads the battle;
	// the won battle is recorded when the town comes back, and all of it is saved.
	[Fact]
	public void PartyIsFormedAndTheStartPaysActionPointsAndStaminaThenTheWinIsSaved()
	{
		using (Play p = Town())
		{
			int ap = Inven.actionPoint;
			p.Do(GRID + "/Stage1 StageEnter");
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			Assert.Equal("lv 1 Sindy", p.Label(INFO + "/m_stageEntryList0"));
			Assert.Equal("1", p.Label(INFO + "/m_entryTitleLabel"));	// places left
			p.Do(INFO + " LookClearReward");
			string reward = p.Screen(INFO + "/m_firstClearPanel");
			Assert.Contains("IconCrystal", reward);
			Assert.Contains("IconActionPointPotion", reward);
			p.Do(INFO + " RightPartyIdex");
			Assert.Equal("2", p.Label(INFO + "/m_numPartyLabel"));
			Assert.Equal("", p.Label(INFO + "/m_stageEntryList0"));
			p.Do(INFO + " LeftPartyIndex");
			Assert.Equal("lv 1 Sindy", p.Label(INFO + "/m_stageEntryList0"));
			Assert.Empty(Engine.Exceptions);

			p.Do(INFO + " StageStart");
			InBattle("Stage1");
			Assert.Equal(ap - 3, Inven.actionPoint);
			Assert.Equal(55, Mate("Sindy").currStamina);
			Assert.Equal(1, UserInfo.Instance.playerData.LoadEnterStage(Stage("Stage1"))[0]);

			p.Do("BattleScene BattleExit");
			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.True(Stages.IsCompleteStage(Stage("Stage1")));
			Assert.True(Shown(GRID + "/Stage2"));
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				Assert.Equal(ap - 3, Inven.actionPoint);
				Assert.Equal(55, Mate("Sindy").currStamina);
				Assert.Equal(Sindy, Stages.LoadEntryList()[0]);
				Assert.Equal(1, Stages.GetCompleteStageInfo(Stage("Stage1"))._difficultData[0]._clearNum);
				Assert.Equal(1, UserInfo.Instance.playerData.numVictory);
			}
		}
	}

	// The checks before a battle: each refuses with its word and takes nothing.
	[Fact]
	public void StartIsRefusedWithoutPartyActionPointsStaminaOrBagSpace()
	{
		using (Play p = Town())
		{
			int ap = Inven.actionPoint;
			p.Do(GRID + "/Stage1 StageEnter");
			Assert.Equal("Choose the units to send into battle.", Popup(p, INFO + " StageStart"));

			p.Do(INFO + " StageTeamListSelect " + Sindy);
			Inven.actionPoint = 2;
			Assert.Equal("Not enough action points.", Popup(p, INFO + " StageStart"));
			Inven.actionPoint = ap;

			UserInfo.Instance.teamData.UseStamina(Sindy, 56);	// 4 left of the 5 the stage needs
			p.Do("frames 31");
			Assert.Equal("A unit in the party is not able to fight.", Popup(p, INFO + " StageStart"));
			UserInfo.Instance.teamData.RecoveryStamina(Sindy, 100);
			p.Do("frames 31");

			foreach (ItemScript item in ScriptManager.Instance.GetItemScriptList().Values)
			{
				if (!Inven.IsEnableGainItem(0))
					break;
				if (!item._dontRemove)
					Inven.AddItem(item._itemIndex, 1);
			}
			Assert.Equal("Your bag is full.", Popup(p, INFO + " StageStart"));

			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.Equal(ap, Inven.actionPoint);
			Assert.Equal(60, Mate("Sindy").currStamina);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 42: a member short of stamina opens the refill, paid in crystals (one per 90 minutes still to wait); it is saved.
	[Fact]
	public void StaminaIsRefilledForCrystals()
	{
		using (Play p = Town())
		{
			UserInfo.Instance.teamData.UseStamina(Sindy, 58);
			p.Do(GRID + "/Stage1 StageEnter");
			Assert.Equal("2 / 60", p.Label(INFO + "/m_teamListGrid/StageTeamList/m_staminaValueLabel"));
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			Assert.Equal("", p.Label(INFO + "/m_stageEntryList0"));
			Assert.Equal("1", p.Label(INFO + "/m_recoveryStaminaPanel/m_calcCrystalLabel"));
			Assert.Equal("Not enough resources.", Popup(p, INFO + "/m_recoveryStaminaPanel RecoveryOK"));
			Assert.Equal(2, Mate("Sindy").currStamina);

			Inven.crystal = 5;
			p.Do(INFO + "/m_recoveryStaminaPanel RecoveryOK");
			Assert.Equal(4, Inven.crystal);
			Assert.Equal(60, Mate("Sindy").currStamina);
			p.Do("frames 31");
			Assert.Equal("60 / 60", p.Label(INFO + "/m_teamListGrid/StageTeamList/m_staminaValueLabel"));
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				Assert.Equal(4, Inven.crystal);
				Assert.Equal(60, Mate("Sindy").currStamina);
			}
		}
	}

	// Job 43: a perfect-cleared stage is swept with a ticket: the stage's action points and one ticket, the drops at once.
	[Fact]
	public void PerfectClearedStageIsSweptWithATicket()
	{
		using (Play p = Town(() => { Perfect("Stage1", StageDifficult.Normal); Inven.cleanUpTicket = 2; }))
		{
			int ap = Inven.actionPoint, gold = Inven.gold, soul = Inven.soul;
			p.Do(GRID + "/Stage1 StageEnter");
			p.Do(DIFFICULT + " DifficultNormal");
			p.Do(INFO + " StageAutoBattle");
			Assert.Equal("2", p.Label(AUTO + "/m_cleanupTicketLabel"));
			p.Do(AUTO + "/m_useCleanupTicketToggle OnClick");
			p.Do(AUTO + " AutoBattleOK");

			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.Equal("3", p.Label(CLEANUP + "/m_spendActionPointLabel"));
			Assert.Equal("1", p.Label(CLEANUP + "/m_spendCleanupTicketLabel"));
			Assert.Equal(ap - 3, Inven.actionPoint);
			Assert.Equal(1, Inven.cleanUpTicket);
			Assert.True(Inven.gold > gold && Inven.soul > soul);
			Assert.Contains("\"" + (Inven.gold - gold) + "\"", p.Screen(CLEANUP + "/m_rewardAssetPanel"));
			p.Do(CLEANUP + " CleanupOK");
			Assert.Empty(Engine.Exceptions);

			int after = Inven.gold;
			using (Play again = p.Restart())
			{
				Assert.Equal(1, Inven.cleanUpTicket);
				Assert.Equal(after, Inven.gold);
			}
		}
	}

	// The sweep: only perfect-cleared stages; all action points at once sweeps as many times as points and tickets allow,
	// each time 5-10 monsters giving the stage's gold and soul per level and items only of its drop table's kinds.
	[Fact]
	public void SweepNeedsAPerfectClearAndDropsOnlyWhatTheStageTableHolds()
	{
		using (Play p = Town(() => { Perfect("Stage1", StageDifficult.Normal); Inven.cleanUpTicket = 5; }))
		{
			Dictionary<int, int> before = new Dictionary<int, int>();
			foreach (int item in ScriptManager.Instance.GetItemScriptList().Keys)
				before[item] = Inven.GetNumItem(item);
			int ap = Inven.actionPoint;
			p.Do(GRID + "/Stage1 StageEnter");
			p.Do(DIFFICULT + " DifficultNormal");
			p.Do(INFO + " StageAutoBattle");
			p.Do(AUTO + "/m_useCleanupTicketToggle OnClick");
			p.Do(AUTO + "/m_allSpendActionPointToggle OnClick");
			p.Do(AUTO + " AutoBattleOK");

			int sweeps = Math.Min(ap / 3, 5);
			Assert.Equal(sweeps.ToString(), p.Label(CLEANUP + "/m_spendCleanupTicketLabel"));
			Assert.Equal(ap - sweeps * 3, Inven.actionPoint);
			Assert.Equal(5 - sweeps, Inven.cleanUpTicket);
			DropAsset table = ScriptManager.Instance.GetStageScript(Stage("Stage1"))._stageReward[0]._dropAssets;
			int monsters = (int)((Inven.gold - before[Item("Gold")]) / table._gold);	// at player level 1
			Assert.InRange(monsters, 5 * sweeps, 10 * sweeps);
			Assert.Equal((int)(monsters * table._soul), Inven.soul - before[Item("Soul")]);
			foreach (ItemScript item in ScriptManager.Instance.GetItemScriptList().Values)
			{
				if (item._itemIndexName != "Gold" && item._itemIndexName != "Soul" && Inven.GetNumItem(item._itemIndex) > before[item._itemIndex])
					Assert.True(table._dropTable.ContainsKey(item._dropType), item._itemIndexName);
			}
			p.Do(CLEANUP + " CleanupOK");
			p.Do(INFO + " StageCancel");

			p.Do(GRID + "/Stage1 StageEnter");
			p.Do(DIFFICULT + " DifficultHard");
			Assert.Equal("Only perfectly cleared stages can be swept.", Popup(p, INFO + " StageAutoBattle"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 44: without a ticket the same choice starts battles in a row, a new one 3 s after each return to the town,
	// until the action points run short.
	[Fact]
	public void AutoBattlesRepeatUntilTheActionPointsRunOut()
	{
		using (Play p = Town(() => Perfect("Stage1", StageDifficult.Normal)))
		{
			Inven.actionPoint = 6;
			p.Do(GRID + "/Stage1 StageEnter");
			p.Do(DIFFICULT + " DifficultNormal");
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			p.Do(INFO + " StageAutoBattle");
			p.Do(AUTO + "/m_useCleanupTicketToggle OnClick");	// no tickets: it does not switch
			p.Do(AUTO + "/m_allSpendActionPointToggle OnClick");
			Assert.False(Shown("TownScene/m_autoBattleSystemPanel"));
			p.Do(AUTO + " AutoBattleOK");
			InBattle("Stage1");
			Assert.True(Stages.autoBattleSystem && Stages.allSpendActionPoint);
			Assert.Equal(3, Inven.actionPoint);

			p.Do("BattleScene BattleExit");
			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.True(Shown("TownScene/m_autoBattleSystemPanel"));
			p.Do("frames 100");
			InBattle("Stage1");
			Assert.Equal(0, Inven.actionPoint);

			p.Do("BattleScene BattleExit");
			Assert.Equal("Not enough action points.", Popup(p, "frames 100"));
			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.False(Stages.autoBattleSystem || Stages.allSpendActionPoint);
			Assert.False(Shown("TownScene/m_autoBattleSystemPanel"));
			Assert.Equal(3, Stages.GetCompleteStageInfo(Stage("Stage1"))._difficultData[0]._clearNum);	// the perfect clear and two
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Stopping the repeat in the town leaves it there.
	[Fact]
	public void AutoBattleRepeatStopsFromTheTown()
	{
		using (Play p = Town(() => Perfect("Stage1", StageDifficult.Normal)))
		{
			int ap = Inven.actionPoint;
			p.Do(GRID + "/Stage1 StageEnter");
			p.Do(DIFFICULT + " DifficultNormal");
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			p.Do(INFO + " StageAutoBattle");
			p.Do(AUTO + "/m_allSpendActionPointToggle OnClick");
			p.Do(AUTO + " AutoBattleOK");
			InBattle("Stage1");
			p.Do("BattleScene BattleExit");
			p.Do("TownScene StopAutoBattleSystem");
			p.Do("frames 100");
			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.False(Shown("TownScene/m_autoBattleSystemPanel"));
			Assert.Equal(ap - 3, Inven.actionPoint);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 45: a myst stage from the emergency notice is fought like a stage (no auto battle); won, it leaves the list.
	[Fact]
	public void MystSuppressionIsFoughtAndLeavesTheListWhenWon()
	{
		using (Play p = Town(() => { while (!Dungeon.IsMaxMystStage()) Dungeon.AddStage(); }))
		{
			StageScript myst = ScriptManager.Instance.GetStageScript(Dungeon.mystStageList[0]);
			int ap = Inven.actionPoint;
			p.Do("TownScene EmergencyNoticeEnter");
			Assert.Equal(myst._stageName, p.Label(MYST + "/" + myst._stageIndexName + "/m_nameLabel"));
			p.Do(MYST + "/" + myst._stageIndexName + " DifficultNormal");
			Assert.Equal(myst._stageName + " Normal", p.Label(INFO + "/m_titleLabel"));
			Assert.False(Shown(INFO + "/m_autoBattleButton"));
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			p.Do(INFO + " StageStart");
			InBattle(myst._stageIndexName);
			Assert.Equal(ap - myst._useActionPoint, Inven.actionPoint);
			Assert.Equal(0, Dungeon.IsStartMystDungeon());

			p.Do("BattleScene BattleExit");
			Assert.Equal(0, Dungeon.mystStageList[0]);
			Assert.Equal(2, Dungeon.currNumMyst);
			Assert.Equal(-1, Dungeon.IsStartMystDungeon());
			Assert.Equal(1, UserInfo.Instance.playerData.numCleanupMyst);
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				Assert.Equal(0, Dungeon.mystStageList[0]);
				Assert.True(Stages.IsCompleteStage(myst._stageIndex));
			}
		}
	}

	// The myst timer: a slot emptied while all three were open is filled again two hours (7200 s) later; a myst battle
	// left by quitting the game is lost with its slot.
	[Fact]
	public void MystSlotRefillsAfterTwoHoursAndAQuitMystBattleLosesIt()
	{
		using (Play p = Town(() => { while (!Dungeon.IsMaxMystStage()) Dungeon.AddStage(); }))
		{
			SuppressionMystTimer timer = TimerManager.Instance.cleanupTimer;
			timer.UpdateOneSecond();
			Dungeon.CompleteStage(1);
			for (int i = 0; i < 7199; ++i)
				timer.UpdateOneSecond();
			Assert.Equal(2, Dungeon.currNumMyst);
			timer.UpdateOneSecond();
			Assert.Equal(3, Dungeon.currNumMyst);
			Assert.Equal(StageType.CleanupMyst, ScriptManager.Instance.GetStageScript(Dungeon.mystStageList[1])._type);

			p.Do("TownScene EmergencyNoticeEnter");
			p.Do(MYST + "/" + ScriptManager.Instance.GetStageScript(Dungeon.mystStageList[0])._stageIndexName + " DifficultNormal");
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			p.Do(INFO + " StageStart");
			InBattle(ScriptManager.Instance.GetStageScript(Dungeon.mystStageList[0])._stageIndexName);
			using (Play again = p.Restart())
			{
				Assert.Equal(0, Dungeon.mystStageList[0]);
				Assert.Equal(2, Dungeon.currNumMyst);
				Assert.Equal(-1, Dungeon.IsStartMystDungeon());
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Job 46: a dungeon portal opens the Gold dungeon for an hour; it is fought from the emergency notice and stays open.
	[Fact]
	public void EventDungeonOpensFromAPortalAndIsFought()
	{
		using (Play p = Town(() => Give("DungeonPotal", 1)))
		{
			int ap = Inven.actionPoint;
			p.Do("TownScene InvenEnter");
			p.Do("TownScene/m_invenPanel/m_invenGrid/DungeonPotal InvenClick");
			p.Do("TownScene/m_invenPanel/m_detailPanel InvenDetailUse");
			p.Do("TownScene/m_invenPanel/m_eventDungeonPotalPanel GoldDungeonOpen");
			Assert.Equal("Gold Dungeon", p.Label(EVENTS + "/GoldDungeon/m_nameLabel"));
			Assert.Equal(3600, Dungeon.LoadEventDungeonData(Stage("GoldDungeon"))._durationTime.totalSeconds);
			Assert.Equal(0, Num("DungeonPotal"));
			p.Do(EVENTS + "/GoldDungeon DifficultNormal");
			Assert.Equal("Gold Dungeon Normal", p.Label(INFO + "/m_titleLabel"));
			Assert.Equal("8 5 5", p.Label(INFO + "/m_stageInfoLabel"));
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			p.Do(INFO + " StageStart");
			InBattle("GoldDungeon");
			Assert.Equal(ap - 5, Inven.actionPoint);

			p.Do("BattleScene BattleExit");
			Assert.True(Stages.IsCompleteStage(Stage("GoldDungeon")));
			Assert.Contains(Stage("GoldDungeon"), Dungeon.GetEventDungeonList());
			Assert.Empty(Engine.Exceptions);
			using (Play again = p.Restart())
			{
				Assert.Contains(Stage("GoldDungeon"), Dungeon.GetEventDungeonList());
			}
		}
	}

	// An event dungeon closes after its open time (an hour): one that closes while its stage is chosen refuses the start.
	[Fact]
	public void EventDungeonClosesAfterItsTime()
	{
		using (Play p = Town(() => Dungeon.AddEventDungeon(Stage("SoulDungeon"))))
		{
			EventDungeonSaveData soul = Dungeon.LoadEventDungeonData(Stage("SoulDungeon"));
			soul._startTime = TimerManager.Instance.totalSecond - new TimeData(3590);	// opened 59:50 ago
			Dungeon.SaveEventDungeonData(soul);
			int ap = Inven.actionPoint;
			p.Do("TownScene EmergencyNoticeEnter");
			Assert.StartsWith("0 ", p.Label(EVENTS + "/SoulDungeon/m_remainTimeLabel"));	// minutes, seconds
			p.Do(EVENTS + "/SoulDungeon DifficultNormal");
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			Assert.NotEmpty(Dungeon.GetEventDungeonList());
			p.Do("frames 330");
			Assert.Empty(Dungeon.GetEventDungeonList());
			Assert.Equal("The event dungeon has closed.", Popup(p, INFO + " StageStart"));
			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.Equal(ap, Inven.actionPoint);
			Assert.False(Shown(EVENTS + "/SoulDungeon"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// The Masu nest costs 3 action points and gains 10 monster levels a difficulty, and leaves once won.
	[Fact]
	public void MasuNestCostsMorePerDifficultyAndLeavesWhenWon()
	{
		using (Play p = Town(() => { Dungeon.AddEventDungeon(Stage("MasuDungeon1")); Perfect("MasuDungeon1", StageDifficult.Normal); }))
		{
			p.Do("TownScene EmergencyNoticeEnter");
			p.Do(EVENTS + "/MasuDungeon1 DifficultHard");
			Assert.Equal("30 8 8", p.Label(INFO + "/m_stageInfoLabel"));
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			p.Do(INFO + " StageStart");
			InBattle("MasuDungeon1");
			p.Do("BattleScene BattleExit");
			Assert.Empty(Dungeon.GetEventDungeonList());
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 47: endless training shows the next floor open and two locked; a floor is fought with no action points and a
	// won floor opens the next; the training panel comes back by itself.
	[Fact]
	public void EndlessTrainingFloorIsFoughtAndOpensTheNext()
	{
		using (Play p = Town())
		{
			int ap = Inven.actionPoint;
			p.Do("TownScene TrainingEnter");
			Assert.Equal("1", p.Label(TRAINING + "/m_endlessInfo2/m_enterButton"));
			Assert.Equal("off", p.Button(TRAINING + "/m_endlessInfo3/m_enterButton"));
			Assert.False(Shown(TRAINING + "/m_endlessInfo1"));
			p.Do(TRAINING + "/m_endlessInfo2 TrainingEndlessSelect");
			Assert.Equal("Endless Training 1F Normal", p.Label(INFO + "/m_titleLabel"));
			Assert.Contains("StageTeamList2", p.Screen(INFO + "/m_teamListGrid"));
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			p.Do(INFO + " StageStart");
			InBattle("Endless1");
			Assert.Equal(ap, Inven.actionPoint);
			Assert.Equal(57, Mate("Sindy").currStamina);
			Assert.True(Dungeon.IsStartEndlessDungeon());

			p.Do("BattleScene BattleExit");
			Assert.Equal(1, Dungeon.endlessTriningIndex);
			Assert.False(Dungeon.IsStartEndlessDungeon());
			Assert.Equal("2", p.Label(TRAINING + "/m_endlessInfo2/m_enterButton"));
			Assert.Equal("off", p.Button(TRAINING + "/m_endlessInfo1/m_enterButton"));
			Assert.Empty(Engine.Exceptions);
			using (Play again = p.Restart())
			{
				Assert.Equal(1, Dungeon.endlessTriningIndex);
			}
		}
	}

	// Endless rules: the floor sets the difficulty (floors 6-10 Hard); a run left by quitting the game is lost and its party
	// falls (no HP); the day's reset heals the team, starts again at floor 1 and is then used up.
	[Fact]
	public void EndlessFloorSetsDifficultyAQuitRunIsLostAndTheDailyResetHeals()
	{
		using (Play p = Town(() => { for (int i = 0; i < 5; ++i) Dungeon.AddEndlessTrainingIndex(); }))
		{
			p.Do("TownScene TrainingEnter");
			p.Do(TRAINING + "/m_endlessInfo2 TrainingEndlessSelect");
			Assert.Equal("Endless Training 1F Hard", p.Label(INFO + "/m_titleLabel"));	// floor 6 is the first floor's map again
			p.Do(INFO + " StageTeamListSelect " + Sindy);
			p.Do(INFO + " StageStart");
			InBattle("Endless1");

			using (Play again = p.Restart())
			{
				Assert.Equal(0, Mate("Sindy").currHp);
				Assert.Equal(5, Dungeon.endlessTriningIndex);
				Assert.False(Dungeon.IsStartEndlessDungeon());
				again.Do("TownScene TrainingEnter");
				Assert.Equal("on", again.Button(TRAINING + "/m_resetButton"));
				again.Do(TRAINING + " TrainingResetEndless");
				Assert.Equal(Mate("Sindy").maxHp, Mate("Sindy").currHp);
				Assert.Equal(0, Dungeon.endlessTriningIndex);
				Assert.Equal("off", again.Button(TRAINING + "/m_resetButton"));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
