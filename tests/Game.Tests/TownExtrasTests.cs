using System;
using UnityEngine;
using Xunit;
using static Play;

// Jobs 33-39: arbeit, the quest log, the duplicate-reward fix, achievements, the ads ladder, the gacha and the Masu dungeon.
// A new player owns only action points: a test hands over what a job needs (teammates, items, won stages) through the game's own classes.
// Game time: arbeit and the ads read TimerManager.totalSecond, which moves one a second of frames (TimerManager.UpdateOneSecond,
// called by FFMonoBehaviourManager): a test moves it with Seconds(n) rather than running n*30 frames. At each start it is set from
// the device's clock (seconds since the install day): Later(p, minutes) starts the game again that much later.
public class TownExtrasTests
{
	const string Arbeit = "TownScene/m_arbeitPanel";
	const string Slot = Arbeit + "/m_arbiteListGrid/ArbeitingList";
	const string Hire = Arbeit + "/m_arbeitListPanel";
	const string Log = "TownScene/m_questPanel";
	const string Achive = "TownScene/m_achivementPanel";
	const string Ads = "TownScene/m_advertisingPanel";

	static void Seconds(int n)
	{
		for (int i = 0; i < n; i++)
		{
			TimerManager.Instance.UpdateOneSecond();
		}
	}

	static Play Later(Play p, int minutes)
	{
		DateTime install = (DateTime)Util.LoadBinaryFormat("FirstInstallTime");
		Util.SaveBinaryFormat("FirstInstallTime", install.AddMinutes(-minutes));
		return p.Restart();
	}

	// A stage won, as TownScene.Start records a won battle.
	static void Won(string stage)
	{
		int index = Util.ChangeFromStageNameToStageIndex(stage);
		UserInfo.Instance.stageData.CompleteStage(index, StageDifficult.Normal, 100, 3, false);
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CompleteStage, index);
	}

	static void Hired(Play p, int slot, string unit, int hours, bool soul = false)
	{
		p.Do(Slot + slot + " ArbeitChange");
		if (soul)
		{
			p.Do(Hire + " ClickSoul");
		}
		p.Do("type " + Hire + "/m_recrutTimeList " + hours);
		p.Do(Hire + " ChangeRecrutingTime");
		p.Do(Hire + "/m_arbeitEnableUnitListGrid/" + unit + " UnitClick");
	}

	// Job 33: a second slot for 10 crystals; a level-1 unit earns 16 gold a minute for the hour it was hired, kept across restarts.
	[Fact]
	public void ArbeitAddsASlotAndPaysTheHiredHourOnceGameTimeHasPassed()
	{
		using (Play p = Town())
		{
			Join("Adel");
			Give("Crystal", 10);
			p.Do("TownScene CollectFundsEnter");
			p.Do(Arbeit + " AddArbeitSlot");
			Assert.Equal("10", Text(Arbeit + "/m_arbeitAddSLotPanel/m_itemIcon/m_clickButton/m_text"));
			p.Do(Arbeit + "/m_arbeitAddSLotPanel YesButton");
			Assert.Equal(0, Num("Crystal"));
			Assert.True(Shown(Slot + "1/m_arbeitChangeButton"));

			Hired(p, 1, "UnitIcon", 1);
			Assert.Equal("16", Text(Hire + "/m_assetPerMinuteLabel"));
			p.Do(Hire + " Summit");
			Assert.True(Shown(Slot + "1/m_arbeitEndButton"));
			Assert.Empty(Engine.Exceptions);

			using (Play q = Later(p, 70))	// ten minutes past the hour
			{
				Assert.Equal(2, UserInfo.Instance.arbeitData.LoadArbeitNum());
				q.Do("TownScene CollectFundsEnter");
				Assert.Contains("lv 1 Adel", q.Screen(Slot + "1/m_unitIcon"));
				Assert.Equal("Recruiting over", Text(Slot + "1/m_recruitingTimeLabel"));
				Assert.Equal("960", Text(Slot + "1/m_currAssetLabel"));
				q.Do(Slot + "1 RecieveAsset");
				Assert.Equal(1008, Gold);	// 60 minutes x 16, plus Adel's 5% GainAssets
				Assert.Empty(Engine.Exceptions);

				using (q.Restart())
				{
					Assert.Equal(1008, Gold);
					Assert.Equal(0, UserInfo.Instance.arbeitData.LoadArbeitData(1)._unitIndex);
					Assert.Equal(1, Mate("Adel")._numCompleteArbeit);
				}
			}
		}
	}

	// Arbeit pays whole minutes of game time; ended early, half of them (a give-up on the unit's record); soul at a quarter of the
	// gold rate. (A finished job pays its hired hours however long it waits: the test above.)
	[Fact]
	public void ArbeitEarningsCountWholeMinutesAndEndingEarlyPaysHalf()
	{
		using (Play p = Town())
		{
			Join("Adel");
			p.Do("TownScene CollectFundsEnter");
			Hired(p, 0, "UnitIcon", 1);
			p.Do(Hire + " Summit");
			Seconds(89);
			p.Do("frames 30");
			Assert.Equal("16", Text(Slot + "0/m_currAssetLabel"));
			Seconds(10 * 60 + 29 - 90);
			p.Do("frames 30");
			Assert.Equal("160", Text(Slot + "0/m_currAssetLabel"));
			p.Do(Slot + "0 ArbeitEnd");
			p.Do(Arbeit + "/m_arbeitEndPanel ArbeitEndOK");
			Assert.Equal(80, Gold);
			Assert.Equal(1, Mate("Adel").numGiveupArbeit);

			Hired(p, 0, "UnitIcon", 2, true);
			Assert.Equal("1", Text(Hire + "/m_giveupNumLabel"));
			Assert.Equal("4", Text(Hire + "/m_assetPerMinuteLabel"));
			p.Do(Hire + " Summit");
			Seconds(4 * 60);
			p.Do(Slot + "0 ArbeitEnd");
			p.Do(Arbeit + "/m_arbeitEndPanel ArbeitEndOK");
			Assert.Equal(8, UserInfo.Instance.invenData.soul);
			Assert.Equal(80, Gold);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 34: a side quest whose condition is met is started from the quest log; its reward, left after a restart, is claimed there.
	[Fact]
	public void QuestLogStartsAQuestAndClaimsItsRewardAfterARestart()
	{
		using (Play p = Town())
		{
			Won("Stage1");	// Daily1 waits for it
			p.Do("TownScene QuestEnter");
			Assert.Contains("Daily Training", p.Screen(Log + "/m_questGrid"));
			p.Do(Log + "/m_questGrid/QuestList QuestListClick");
			Assert.True(On(Log + "/m_startButton"));
			Assert.False(On(Log + "/m_recieveRewardButton"));
			p.Do(Log + " QuestStart");
			p.Do("MessageBoxOK ClickOK");
			Assert.Equal(300, UserInfo.Instance.invenData.soul);
			Assert.True(UserInfo.Instance.questData.IsCompleteQuest(Util.ChangeFromQuestNameToQuestIndex("Daily1")));

			using (Play q = p.Restart())
			{
				q.Do("TownScene QuestEnter");
				q.Do(Log + "/m_questGrid/QuestList QuestListClick");
				Assert.True(On(Log + "/m_recieveRewardButton"));
				q.Do(Log + " QuestRecieveReward");
				q.Do("TownScene/m_rewardPanel QuestRewardPanelOK");
				Assert.Equal(500, Gold);
				Assert.Equal(1, Num("ActionPointPotion"));
				Assert.False(Shown(Log + "/m_questGrid/QuestList"));
				Assert.Empty(Engine.Exceptions);

				using (q.Restart())
				{
					Assert.True(UserInfo.Instance.questData.IsRemoveQuest(Util.ChangeFromQuestNameToQuestIndex("Daily1")));
					Assert.Equal(500, Gold);
				}
			}
		}
	}

	// Job 35: the town opens the panel only for a save that lists a claimed quest twice; Yes takes that quest's reward back for 300
	// crystals, No only mends the list.
	[Theory]
	[InlineData("Yes", 0, 300)]
	[InlineData("No", 1000, 30)]
	public void DuplicateRewardPanelMendsTheQuestList(string answer, int gold, int crystal)
	{
		using (Play p = Town())
		{
			Assert.False(Shown("DuplicateQuestPanel"));
			int quest = Util.ChangeFromQuestNameToQuestIndex("Tutorial3");	// 1000 gold, 30 crystals
			Give("Gold", 1000);
			Give("Crystal", 30);
			UserInfo.Instance.questData.RemoveQuest(quest);
			UserInfo.Instance.questData.RemoveQuest(quest);
			using (Play q = p.Restart())
			{
				Assert.Equal(new[] { quest }, UserInfo.Instance.questData.m_duplicateQuestReward);
				Assert.True(Shown("DuplicateQuestPanel"));
				q.Do("DuplicateQuestPanel " + answer);
				Assert.Equal(gold, Gold);
				Assert.Equal(crystal, Num("Crystal"));
				Assert.Empty(Engine.Exceptions);

				using (q.Restart())
				{
					Assert.False(Shown("DuplicateQuestPanel"));
					Assert.Empty(UserInfo.Instance.questData.m_duplicateQuestReward);
					Assert.Equal(new[] { quest }, UserInfo.Instance.questData.LoadRemoveQuestList());
					Assert.Equal(crystal, Num("Crystal"));
				}
			}
		}
	}

	// Job 36 and the steps: "First Steps" pays 1000 gold and a Masu portal at one won stage, then waits for five; its last step
	// moves it to the completed list.
	[Fact]
	public void AchievementStepIsClaimedAtItsCountThenTheNextStepWaits()
	{
		using (Play p = Town())
		{
			Won("BattleBasic5");
			p.Do("TownScene AchivementEnter");
			p.Do(Achive + "/m_achivementGrid/TutorialClear QuestListClick");
			Assert.Equal("Clear 1 stages (1/1)", Text(Achive + "/m_explainLabel"));
			Assert.True(On(Achive + "/m_recieveRewardButton"));
			p.Do(Achive + " AchivementRecieveReward");
			Assert.Equal(1000, Gold);
			Assert.Equal(1, Num("MasuDungeonPotal"));
			p.Do(Achive + "/m_achivementGrid/TutorialClear QuestListClick");
			Assert.Equal("Clear 5 stages (1/5)", Text(Achive + "/m_explainLabel"));
			Assert.False(On(Achive + "/m_recieveRewardButton"));
			Assert.Empty(Engine.Exceptions);

			using (Play q = p.Restart())
			{
				Assert.Equal(0, UserInfo.Instance.achivementData.LoadCompleteAchivement(AchiveIndex.TutorialClear));
				foreach (string stage in new[] { "Stage1", "Stage2", "Stage3", "Stage4" })
				{
					Won(stage);
				}
				q.Do("TownScene AchivementEnter");
				q.Do(Achive + "/m_achivementGrid/TutorialClear QuestListClick");
				Assert.True(On(Achive + "/m_recieveRewardButton"));
				q.Do(Achive + " AchivementRecieveReward");
				Assert.Equal(50, Num("Crystal"));
				Assert.False(Shown(Achive + "/m_achivementGrid/TutorialClear"));
				q.Do(Achive + " ClickCompleteList");
				Assert.True(Shown(Achive + "/m_achivementGrid/TutorialClear"));
				Assert.Equal(1, UserInfo.Instance.achivementData.LoadCompleteAchivement(AchiveIndex.TutorialClear));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Job 37: the first ad (Unity Ads', once the wait panel has set the ads up) pays step 1 of the ladder, kept across a restart.
	[Fact]
	public void WatchedAdPaysTheNextStepOfTheLadder()
	{
		using (Play p = Town())
		{
			p.Do("TownScene AdvertisingEnter");
			Assert.True(Shown(Ads + "/m_waitPanel"));
			p.Do("frames 100");
			Assert.False(Shown(Ads + "/m_waitPanel"));
			Assert.True(On(Ads + "/m_showAdversitingButton"));
			p.Do(Ads + " AdvertisingShow");
			Assert.Equal(3000, Gold);
			Assert.True(Shown(Ads + "/m_grid/AdvertisingRewardList/m_recieveRewardSprite"));
			Assert.Empty(Engine.Exceptions);

			using (p.Restart())
			{
				Assert.Equal(3000, Gold);
				bool[] ladder = UserInfo.Instance.playerData.LoadAdvertisingData();
				Assert.True(ladder[0]);
				Assert.False(ladder[1]);
			}
		}
	}

	// The ladder's clock: three minutes between ads; after the 25th step the ladder empties and waits a day.
	[Fact]
	public void NextAdWaitsThreeMinutesAndTheFullLadderWaitsADay()
	{
		using (Play p = Town())
		{
			p.Do("TownScene AdvertisingEnter");
			p.Do("frames 100");
			p.Do(Ads + " AdvertisingShow");
			Assert.False(On(Ads + "/m_showAdversitingButton"));
			Assert.Equal("0 3 0", Text(Ads + "/m_nextAdvertisingTimeLabel"));
			Seconds(178);
			p.Do("frames 30");
			Assert.Equal("0 0 1", Text(Ads + "/m_nextAdvertisingTimeLabel"));
			Assert.False(On(Ads + "/m_showAdversitingButton"));
			p.Do("frames 30");
			Assert.True(On(Ads + "/m_showAdversitingButton"));

			for (int step = 1; step < 24; step++)	// steps 2 to 24 as watched before
			{
				UserInfo.Instance.playerData.SaveAdvertisingData(step);
			}
			p.Do(Ads + " Refresh");
			p.Do(Ads + " AdvertisingShow");
			Assert.Equal(1, Num("Summon5"));	// step 25
			Assert.True(Shown(Ads + "/m_allRecievePanel"));
			Assert.DoesNotContain(true, UserInfo.Instance.playerData.LoadAdvertisingData());
			Assert.False(On(Ads + "/m_showAdversitingButton"));
			Assert.Equal("24 0 0", Text(Ads + "/m_nextAdvertisingTimeLabel"));

			using (Play q = Later(p, 25 * 60))	// a day, and the minutes this test ran ahead of the clock, later
			{
				q.Do("TownScene AdvertisingEnter");
				q.Do("frames 100");
				Assert.True(On(Ads + "/m_showAdversitingButton"));
				Assert.Equal(0, UserInfo.Instance.playerData.LoadAdvertisingResetTime());
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Job 38: the gacha (no opener in the code: made as a scene of its own) runs its effect to the result panel; its end adds the drawn
	// unit, one of the combination units.
	[Fact]
	public void GachaEffectEndsOnTheResultAndItsEndAddsTheDrawnUnit()
	{
		using (Play p = Town())
		{
			p.Do("load Gotcha");
			p.Do("Gotcha GotchaStart");
			p.Do("frames 400");
			float progress = GameObject.Find("Gotcha/m_slider").GetComponent<UISlider>().value;
			Assert.Contains(Math.Round(progress, 1), new[] { 0.3, 0.6, 1.0 });	// 3, 4 or 5 stars
			Assert.True(Shown("Gotcha/m_gotchaGetPanel"));
			Assert.False(Shown("Gotcha/m_fade"));
			Assert.False(Shown("Gotcha/m_effectSprite3"));
			p.Do("Gotcha ResetGotcha");
			Assert.False(Shown("Gotcha"));
			int unit = Assert.Single(UserInfo.Instance.teamData.LoadUnitList());
			Assert.True(ScriptManager.Instance.GetUnitScript(unit)._combination);
			Assert.Empty(Engine.Exceptions);

			using (p.Restart())
			{
				Assert.Equal(new[] { unit }, UserInfo.Instance.teamData.LoadUnitList());
			}
		}
	}

	// Job 39: a Masu portal from the bag opens the Masu dungeon and the meeting counts for "Masu Hunter" at once.
	[Fact]
	public void MasuPortalOpensTheMasuDungeonAndTheMeetingCounts()
	{
		using (Play p = Town())
		{
			Give("MasuDungeonPotal", 1);
			Assert.False(Shown("TownScene/m_masuPanel"));
			p.Do("TownScene InvenEnter");
			p.Do("TownScene/m_invenPanel/m_invenGrid/MasuDungeonPotal InvenClick");
			p.Do("TownScene/m_invenPanel/m_detailPanel InvenDetailUse");
			Assert.True(Shown("TownScene/m_masuPanel"));
			p.Do("TownScene/m_masuPanel OnClick");
			Assert.False(Shown("TownScene/m_masuPanel"));
			Assert.Equal(0, Num("MasuDungeonPotal"));
			p.Do("TownScene AchivementEnter");
			p.Do(Achive + "/m_achivementGrid/MeetMasu QuestListClick");
			Assert.Equal("Meet a Masu dungeon 1 times (1/1)", Text(Achive + "/m_explainLabel"));
			Assert.True(On(Achive + "/m_recieveRewardButton"));
			Assert.Empty(Engine.Exceptions);

			using (p.Restart())
			{
				Assert.True(UserInfo.Instance.dungeonData.IsOpenMasuDungeon());
				Assert.Equal(1, UserInfo.Instance.achivementData.LoadMeetMasu());
			}
		}
	}
}
