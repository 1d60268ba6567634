using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

// Jobs 2-10: options, language, quit and cloud backup/restore, asset bar, credits, coupon, review, debug reset, auto test.
public class OptionJobsTests
{
	const string Option = "AssetsPanel/m_optionPanel";

	static string Label(string text)
	{
		return "[label \"" + text + "\"]";
	}

	static string Printed(Play p, string command)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			p.Do(command);
		}
		finally
		{
			Console.SetOut(old);
		}
		return output.ToString();
	}

	// Job 2; Japanese has no texts in the data, so each falls back to the Korean one.
	[Theory]
	[InlineData("SelectKorean", LanguageIndex.Korean)]
	[InlineData("SelectJapanese", LanguageIndex.Japanese)]
	public void ChangingTheLanguageReloadsTheTexts(string select, LanguageIndex language)
	{
		using (Play p = Town())
		{
			Assert.Equal("Action Point Potion", ScriptManager.Instance.GetItemScript(Item("ActionPointPotion"))._itemName);

			p.Do("AssetsPanel AssetOption");
			p.Do(Option + " ChangeLanguage");
			p.Do(Option + "/m_changeLanguagePanel " + select);

			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.Equal(language, ScriptManager.Instance.LoadLanguageData());
			Assert.Contains(Label("음악 끄기"), p.Screen(Option + "/m_musicOnOffButton"));
			Assert.Equal("행동력 물약", ScriptManager.Instance.GetItemScript(Item("ActionPointPotion"))._itemName);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 3: music and sound in the town's option panel, enemy turns in the battle's; all kept across a restart.
	[Fact]
	public void MusicSoundAndEnemyTurnOptionsAreKeptAcrossARestart()
	{
		using (Play p = Town())
		{
			p.Do("AssetsPanel AssetOption");
			p.Do(Option + " BgmOnOff");
			p.Do(Option + " SoundOnOff");
			Assert.Contains(Label("Music On"), p.Screen(Option + "/m_musicOnOffButton"));
			Assert.Contains(Label("Sound On"), p.Screen(Option + "/m_soundOnOffButton"));

			p.Do("load BattleScene");
			p.Do("BattleScene GameOptionEnter");
			p.Do("BattleScene/m_optionPanel EnemyBattleOnOff");
			Assert.Contains(Label("Show Enemy Battles"), p.Screen("BattleScene/m_optionPanel/m_enemyBattleOnOffButton"));

			using (Play again = p.Restart())
			{
				Assert.False(UserInfo.Instance.optionData.onMusic);
				Assert.False(UserInfo.Instance.optionData.onSound);
				Assert.True(UserInfo.Instance.optionData.skipEnemyBattle);
				Assert.All(GameObject.Find("NoRemoveManager").GetComponents<AudioSource>(), s => Assert.True(s.mute));
				Assert.Contains(Label("Music On"), again.Screen(Option + "/m_musicOnOffButton"));
			}
		}
	}

	// Job 4: the end panel backs the player up to the cloud as XML, then quits.
	[Fact]
	public void EndPanelBacksUpToTheCloudAndQuits()
	{
		using (Play p = Town())
		{
			p.Do("AssetsPanel AssetOption");
			p.Do(Option + " GameEnd");
			p.Do("GameEndPanel BackupData");

			Assert.Contains(Label("Saved."), p.Screen("MessageBoxOK"));
			string xml = File.ReadAllText(Path.Combine(p.SaveDir, "PlayGames_FirstTactics.sav"));
			Assert.StartsWith("<SaveData><Timer ", xml);
			Assert.Contains("<Player Language=\"English\"", xml);
			Assert.Contains("<Inven ", xml);

			p.Do("GameEndPanel GameEndYes");
			Assert.True(Engine.QuitRequested);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 5: the saved XML read back (GPGSManager.LoadGame, sent to NoRemoveManager) restores the player.
	[Fact]
	public void RestoringFromTheCloudBringsBackTheBackedUpPlayer()
	{
		using (Play p = Town())
		{
			UserInfo.Instance.invenData.gold = 1234;
			UserInfo.Instance.playerData.numVictory = 2;
			p.Do("AssetsPanel AssetOption");
			p.Do(Option + " GameEnd");
			p.Do("GameEndPanel BackupData");
			p.Do("MessageBoxOK ClickOK");

			// play goes on
			UserInfo.Instance.invenData.gold = 5;
			UserInfo.Instance.playerData.numVictory = 9;

			p.Do("NoRemoveManager LoadGame FirstTactics");

			using (Play again = p.Restart())
			{
				Assert.Equal(1234, UserInfo.Instance.invenData.gold);
				Assert.Equal(2, UserInfo.Instance.playerData.numVictory);
				Assert.Contains(Label("1234"), again.Screen("AssetsPanel/m_goldLabel"));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Branches of jobs 4-5: a backup without sign-in is refused with a reason; a restore with no backup changes nothing.
	[Fact]
	public void CloudFailuresLeaveTheSaveAlone()
	{
		using (Play p = Town())
		{
			p.Do("NoRemoveManager LoginResult 0");
			p.Do("AssetsPanel AssetOption");
			p.Do(Option + " GameEnd");
			p.Do("GameEndPanel BackupData");

			Assert.Contains(Label("Sign in to your Google account to save."), p.Screen("MessageBoxOK"));
			Assert.False(File.Exists(Path.Combine(p.SaveDir, "PlayGames_FirstTactics.sav")));

			UserInfo.Instance.invenData.gold = 77;
			p.Do("NoRemoveManager LoadGame FirstTactics");
			Assert.Equal(77, UserInfo.Instance.invenData.gold);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 6: the asset bar's detail drinks an action point potion: AP back to the maximum, the AP left sold for gold.
	[Fact]
	public void AssetDetailUsesAnActionPointPotion()
	{
		using (Play p = Town())
		{
			Give("ActionPointPotion", 1);
			UserInfo.Instance.invenData.actionPoint = 3;

			p.Do("AssetsPanel AssetDetailEnter");
			AssetsDetailPanel panel = GameObject.Find("AssetsPanel/m_detailPanel").GetComponent<AssetsDetailPanel>();
			string detail = p.Screen("AssetsPanel/m_detailPanel");
			Assert.Contains("m_recoveryActionPointButton [button on]", detail);
			p.Do("AssetsPanel/m_detailPanel AssetRecoveryActionPoint");

			Assert.Equal(UserInfo.Instance.playerData.maxActionPoint, UserInfo.Instance.invenData.actionPoint);
			Assert.Equal(0, UserInfo.Instance.invenData.actionPointPotion);
			Assert.Equal(3 * 10, UserInfo.Instance.invenData.gold);
			Assert.False(panel.IsShow());

			p.Do("AssetsPanel AssetOption");
			Assert.True(GameObject.Find(Option).GetComponent<TownOptionPanel>().IsShow());
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 7: credits open and close; the community button opens the forum's address.
	[Fact]
	public void CreditsAndCommunityLink()
	{
		using (Play p = Town())
		{
			p.Do("AssetsPanel AssetOption");
			p.Do(Option + " Directors");
			Assert.True(GameObject.Find(Option + "/m_derectorPanel").GetComponent<DirectorsPanel>().IsShow());
			p.Do(Option + "/m_derectorPanel OKButton");
			Assert.Null(GameObject.Find(Option + "/m_derectorPanel"));

			Assert.Contains("OpenURL http://community.example/forum", Printed(p, "TownScene GotoCommunity"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 8: an empty coupon is ignored; a typed one waits for an answer the game never asks for.
	[Fact]
	public void CouponPanelWaitsOnlyForATypedCoupon()
	{
		using (Play p = Town())
		{
			p.Do("AssetsPanel AssetOption");
			p.Do(Option + " InputCoupon");
			p.Do(Option + "/m_couponInputPanel OK");
			Assert.Null(GameObject.Find("WaitResponseBox"));

			p.Do("type " + Option + "/m_couponInputPanel/m_inputBox FREEGOLD");
			p.Do(Option + "/m_couponInputPanel OK");
			Assert.NotNull(GameObject.Find("WaitResponseBox"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 9: the Story1 quest's <Review/> opens the review panel; declining ends the review and completes the quest.
	[Fact]
	public void ReviewQuestEndsWhenTheReviewPanelCloses()
	{
		using (Play p = Town())
		{
			int story1 = Util.ChangeFromQuestNameToQuestIndex("Story1");
			// as the quest panel's QuestStart does once Main6 is done
			QuestManager.Instance.StartQuest(story1);
			p.Do("frames 1");

			string review = p.Screen("TownScene/m_reviewPanel");
			Assert.Contains("m_googleButton", review);
			Assert.DoesNotContain("m_naverButton", review);

			p.Do("TownScene/m_reviewPanel NoReview");
			Assert.True(UserInfo.Instance.questData.IsCompleteQuest(story1));
			Assert.Null(GameObject.Find("TownScene/m_reviewPanel"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 10: the battle option panel's debug button wipes the save and starts the town afresh.
	[Fact]
	public void DebugResetStartsANewGame()
	{
		using (Play p = Town())
		{
			UserInfo.Instance.invenData.gold = 3000;
			p.Do("load BattleScene");
			p.Do("BattleScene GameOptionEnter");
			p.Do("BattleScene/m_optionPanel GameDebugMode");

			Assert.Equal("TownScene", Application.loadedLevelName);
			Assert.Equal(0, UserInfo.Instance.invenData.gold);
			Assert.Contains(Label("Choose Your Class"), p.Screen("TownScene/m_selectButtonPanel/m_title"));
		}
	}

	// Job 10: the auto test mode's first step: it starts Stage1 on Normal, counted as a battle (the run itself is not followed).
	[Fact]
	public void AutoTestModeStartsTheFirstStage()
	{
		using (Play p = Town())
		{
			// a player past the tutorial: no quest running
			QuestManager.Instance.CompleteQuest(Util.ChangeFromQuestNameToQuestIndex("Tutorial1"));
			QuestManager.Instance.CheckQuest();

			p.Do("TownScene AutoTestMode");
			p.Do("frames 40");
			Engine.Settle();

			Assert.NotNull(AutoTestManager.Instance);
			Assert.Equal("BattleScene", Application.loadedLevelName);
			Assert.Equal("Stage1", UserInfo.Instance.stageData.stageScript._stageIndexName);
			Assert.Equal(StageDifficult.Normal, ChanceManager.Instance.m_difficult);
			Assert.Equal(1, UserInfo.Instance.playerData.numBattle);
		}
	}

	// Job 72: the back key closes the option panel, but not while the tutorial's class choice locks it.
	[Fact]
	public void BackKeyClosesTheTopPanelUnlessLocked()
	{
		using (Play p = Town())
		{
			// closing the option panel before it was opened leaves the buttons clickable
			p.Do(Option + " GameContinue");
			Assert.True(UIControllManager.Instance.IsEnableClick(GameObject.Find(Option + "/m_musicOnOffButton").GetComponent<CustomButton>()));
			p.Do("AssetsPanel AssetOption");
			p.Do("key Escape");
			Assert.True(FFMonoBehaviourManager.Instance.lockBackFunction);
			Assert.NotEqual("not found: " + Option, p.Screen(Option));

			p.Do("TownScene/m_selectButtonPanel SelectButton3");
			p.Do("load TownScene");
			p.Do("AssetsPanel AssetOption");
			p.Do("key Escape");
			Assert.Equal("not found: " + Option, p.Screen(Option));
		}
	}
}
