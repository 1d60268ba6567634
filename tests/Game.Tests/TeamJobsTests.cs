using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

// Jobs 11-19: player classes and teammates (level up, combination, evolution, rebirth, runes, skills), run as the player runs them.
public class TeamJobsTests
{
	const string PLAYER = "TownScene/m_playerPanel";
	const string JOBS = PLAYER + "/m_mainMenuPanel/m_jobList";
	const string TEAM = "TownScene/m_teamManager";
	const string LIST = TEAM + "/m_teamListPanel";
	const string STRENGTHEN = TEAM + "/m_strengthenPanel";
	const string COMBINATION = TEAM + "/m_combinationPanel";
	const string EVOLUTION = "TownScene/m_evolutionPanel";
	const string REBIRTH = "TownScene/m_rebirthPanel";
	const string ENHANCE = "TownScene/m_enhancePanel";
	const string EQUIP = ENHANCE + "/m_equipPanel";
	const string DELETE = ENHANCE + "/m_deleteConfirmPanel";
	const string SKILL = "TownScene/m_skillPanel";
	const string LEARN = "TownScene/m_skillLearnPanel";

	static TeamData Team { get { return UserInfo.Instance.teamData; } }

	static void OpenTeammate(Play p, string name, string enter)
	{
		p.Do("TownScene TeamEnter");
		p.Do(LIST + " TeamSelect " + Unit(name));
		p.Do(TEAM + " " + enter);
	}

	static string Matches(string text, string pattern, string separator = ",")
	{
		List<string> list = new List<string>();
		foreach (Match m in Regex.Matches(text, pattern))
			list.Add(m.Groups[1].Value);
		return string.Join(separator, list);
	}

	// Teammate rows in list order.
	static string Rows(Play p) { return Matches(p.Screen(LIST + "/m_teamListGrid"), "\\[label \"lv \\d+ (\\w+)\"\\]"); }

	// A material grid (combination, evolution, rebirth): "icon xN" per row.
	static string Needs(Play p, string grid)
	{
		string screen = p.Screen(grid);
		string[] icons = Matches(screen, "m_itemIconSprite \\[sprite (\\w*)\\]").Split(',');
		string[] nums = Matches(screen, "\\[label \"X(\\d+)\"\\]").Split(',');
		List<string> list = new List<string>();
		for (int i = 0; i < icons.Length; i++)
			list.Add(icons[i] + " x" + nums[i]);
		return string.Join(", ", list);
	}

	// Job 11: the class list switches the player's class; the choice is saved.
	[Fact]
	public void SwitchPlayerClassIsKeptAcrossARestart()
	{
		using (Play p = Town())
		{
			UserInfo.Instance.playerData.SaveEnablePlayerType(UnitType.Ranger);
			p.Do("TownScene PlayerEnter");
			// rows 0-4 are Defender..Healer; the current class (Defender on a new save) is hidden, locked ones show m_enableObject
			Assert.False(Shown(JOBS + "/0"));
			Assert.DoesNotContain("m_enableObject", p.Screen(JOBS + "/2"));
			Assert.Contains("m_enableObject", p.Screen(JOBS + "/4"));

			p.Do(JOBS + "/2 ActiveJob");

			Assert.Equal(Unit("PlayerRanger"), Team.GetPlayerUnitSaveData().unitIndex);
			Assert.Contains("Type_Ranger", p.Screen(PLAYER + "/m_mainMenuPanel/m_activePlayerUnitTypeSprite"));
			Assert.Equal("Hunter", p.Label("TownScene/m_infoPanel/m_nameLabel"));
			Assert.False(Shown(JOBS + "/2"));
			Assert.Contains("Type_Defender", p.Screen(JOBS + "/0"));
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				Assert.Equal(Unit("PlayerRanger"), Team.GetPlayerUnitSaveData().unitIndex);
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Job 12: unlocking a class takes ten Player_4 soul stones; with nine it is refused and nothing is taken.
	[Fact]
	public void UnlockPlayerClassTakesTenPlayerStonesAndRefusesNine()
	{
		using (Play p = Town())
		{
			Give("Player_4", 9);
			p.Do("TownScene PlayerEnter");
			p.Do(JOBS + "/4 ClearLock");
			Assert.Equal("10", p.Label(PLAYER + "/m_newJobPanel/m_asset"));

			p.Do(PLAYER + "/m_newJobPanel YesButton");

			Assert.Equal("Not enough resources.", Popup());
			Assert.False(UserInfo.Instance.playerData.LoadEnablePlayerType(UnitType.Healer));
			Assert.Equal(9, Num("Player_4"));

			Give("Player_4", 1);
			p.Do(JOBS + "/4 ClearLock");
			p.Do(PLAYER + "/m_newJobPanel YesButton");

			Assert.True(UserInfo.Instance.playerData.LoadEnablePlayerType(UnitType.Healer));
			Assert.Equal(0, Num("Player_4"));
			Assert.DoesNotContain("m_enableObject", p.Screen(JOBS + "/4"));
			Assert.False(Shown(PLAYER + "/m_newJobPanel"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 13: the team list sorts by name, level or class, keeps the choice; a teammate's card, picture and detail stats.
	[Fact]
	public void BrowseAndSortTeammatesKeepsTheOrderAcrossARestart()
	{
		using (Play p = Town())
		{
			Join("Sindy", 1, 3);
			Join("Adel");
			Join("Medel", 1, 2);
			p.Do("TownScene TeamEnter");
			Assert.Equal("Adel,Medel,Sindy", Rows(p));
			p.Do(LIST + " LineupLevel");
			Assert.Equal("Sindy,Medel,Adel", Rows(p));
			p.Do(LIST + " LineupType");
			Assert.Equal("Medel,Sindy,Adel", Rows(p));

			p.Do(LIST + " TeamSelect " + Unit("Sindy"));
			Assert.Equal("Sindy", p.Label("TownScene/m_infoPanel/m_nameLabel"));
			Assert.Equal("3 (Max : 20)", p.Label("TownScene/m_infoPanel/m_levelLabel"));
			p.Do("TownScene/m_infoPanel/m_cardInfo OnClick");
			Assert.Contains("texture Sindy_1", p.Screen("TownScene/m_bigImagePanel"));
			p.Do("TownScene/m_infoPanel/m_mainStatusInfo EnterDetailStatusPanel");
			Assert.Contains("Max HP", p.Screen("TownScene/m_infoPanel/m_mainStatusInfo/m_statDetailPanel"));
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				again.Do("TownScene TeamEnter");
				Assert.Equal("Medel,Sindy,Adel", Rows(again));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Job 14: a level costs the table's unit exp in soul and 2.5 times that in gold.
	[Fact]
	public void LevelUpPaysSoulAndGold()
	{
		using (Play p = Town())
		{
			Join("Sindy");
			Give("Gold", 55, "Soul", 22);
			OpenTeammate(p, "Sindy", "StrengthenEnter");
			Assert.Equal("22", p.Label(STRENGTHEN + "/m_requireSoulLabel"));
			Assert.Equal("55", p.Label(STRENGTHEN + "/m_requireGoldLabel"));
			Assert.Equal("on", p.Button(STRENGTHEN + "/m_levelUpButton"));

			p.Do(STRENGTHEN + " LevelUp");

			Assert.Equal(2, Mate("Sindy").level);
			Assert.Equal(2, Team.LoadUnitData(Unit("Sindy")).level);
			Assert.Equal(0, Inven.gold);
			Assert.Equal(0, Inven.soul);
			Assert.Equal("2", p.Label(STRENGTHEN + "/m_prevLevelLabel"));
			// the next level (48 soul, 120 gold) is more than is left
			Assert.Equal("48", p.Label(STRENGTHEN + "/m_requireSoulLabel"));
			Assert.Equal("120", p.Label(STRENGTHEN + "/m_requireGoldLabel"));
			Assert.Equal("off", p.Button(STRENGTHEN + "/m_levelUpButton"));
			Assert.True(Shown(STRENGTHEN + "/m_lackAssetsLabel"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// A teammate can't pass the player's best level (3 on a new save) nor grade x 10 + 10.
	[Fact]
	public void LevelUpStopsAtThePlayersBestLevelAndAtTheGradeCap()
	{
		using (Play p = Town())
		{
			Join("Sindy", 1, 3);
			Give("Gold", 100000, "Soul", 100000);
			OpenTeammate(p, "Sindy", "StrengthenEnter");
			Assert.Equal("off", p.Button(STRENGTHEN + "/m_levelUpButton"));
			Assert.Equal("3", p.Label(STRENGTHEN + "/m_limitPlayerLevelLabel"));
			p.Do(TEAM + " StrengthenExit");

			UserInfo.Instance.playerData.maxPlayerLevel = 70;
			p.Do(TEAM + " StrengthenEnter");
			Assert.Equal("on", p.Button(STRENGTHEN + "/m_levelUpButton"));
			Assert.False(Shown(STRENGTHEN + "/m_limitPlayerLevelLabel"));
			for (int level = 3; level < 20; level++)
				p.Do(STRENGTHEN + " LevelUp");

			// levels 3 to 19 from the table: 8670 soul, 21675 gold
			Assert.Equal(100000 - 8670, Inven.soul);
			Assert.Equal(100000 - 21675, Inven.gold);
			Assert.Equal(20, Mate("Sindy").level);
			Assert.Equal("off", p.Button(STRENGTHEN + "/m_levelUpButton"));
			Assert.False(Shown(STRENGTHEN + "/m_nextPanel"));
			Team.LevelUp(Unit("Sindy"));
			Assert.Equal(20, Mate("Sindy").level);
			Assert.Equal("20 (Max : 20)", p.Label("TownScene/m_infoPanel/m_levelLabel"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 15: a unit not yet in the team joins for gold and materials; short of them, the panel refuses.
	[Fact]
	public void RecruitByCombinationPaysGoldAndMaterialsAndRefusesWhenShort()
	{
		using (Play p = Town())
		{
			Give("Gold", 9999, "Doomfa_3", 10, "BlackRune", 5);
			p.Do("TownScene TeamEnter");
			// Doomfa is met in no talk, so no list row hands his index on: the teammate panel takes it directly
			p.Do(TEAM + " TeamSelect " + Unit("Doomfa"));
			p.Do(TEAM + " CombinationEnter");
			Assert.Equal("10000", p.Label(COMBINATION + "/m_requireGoldLabel"));
			Assert.Equal("SoulStone3 x10, IconBlackRune x5", Needs(p, COMBINATION + "/m_materialGrid"));
			Assert.Equal("off", p.Button(COMBINATION + "/m_combinationDoButton"));
			Assert.True(Shown(COMBINATION + "/m_lackAssetsLabel"));
			p.Do(TEAM + " CombinationExit");

			Give("Gold", 1);
			p.Do(TEAM + " CombinationEnter");
			Assert.Equal("on", p.Button(COMBINATION + "/m_combinationDoButton"));
			int combinations = UserInfo.Instance.playerData.numCombination;

			p.Do(COMBINATION + " CombinationDo");

			Assert.Equal(2, Mate("Doomfa").grade);
			Assert.Contains(Unit("Doomfa"), Team.LoadUnitList());
			Assert.Equal(0, Inven.gold);
			Assert.Equal(0, Num("Doomfa_3"));
			Assert.Equal(0, Num("BlackRune"));
			Assert.Equal(combinations + 1, UserInfo.Instance.playerData.numCombination);
			Assert.Equal("Doomfa", Rows(p));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 16: evolution raises the grade for gold, soul stones of the unit's max grade and runes.
	[Fact]
	public void EvolveUnitRaisesTheGrade()
	{
		using (Play p = Town())
		{
			Join("Sindy");
			Give("Gold", 30000, "Sindy_3", 5, "BlackRune", 5);
			OpenTeammate(p, "Sindy", "EvolutionEnter");
			Assert.Equal("30000", p.Label(EVOLUTION + "/m_requireGoldLabel"));
			Assert.Equal("SoulStone3 x5, IconBlackRune x5", Needs(p, EVOLUTION + "/m_materialGrid"));
			Assert.Equal("on", p.Button(EVOLUTION + "/m_evolutionDoButton"));
			int evolutions = UserInfo.Instance.playerData.numEvolution;

			p.Do(EVOLUTION + " EvolutionDo");

			Assert.Equal(2, Mate("Sindy").grade);
			Assert.Equal(2, Team.LoadUnitData(Unit("Sindy")).grade);
			Assert.Equal(evolutions + 1, UserInfo.Instance.playerData.numEvolution);
			Assert.Equal(0, Inven.gold);
			Assert.Equal(0, Num("Sindy_3"));
			Assert.Equal(0, Num("BlackRune"));
			Assert.False(Shown(EVOLUTION));
			Assert.Equal("1 (Max : 30)", p.Label("TownScene/m_infoPanel/m_levelLabel"));

			// the next grade asks more than is left
			p.Do(LIST + " TeamSelect " + Unit("Sindy"));
			p.Do(TEAM + " EvolutionEnter");
			Assert.Equal("150000", p.Label(EVOLUTION + "/m_requireGoldLabel"));
			Assert.Equal("off", p.Button(EVOLUTION + "/m_evolutionDoButton"));
			Assert.True(Shown(EVOLUTION + "/m_lackAssetsLabel"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Grade g asks gold by grade, g x 5 stones of the max grade, and runes from Black up to the g-th colour; none past the max grade;
	// the player's own class evolves only at its max level.
	[Fact]
	public void EvolutionCostGrowsWithTheGradeAndStopsAtTheMaxGrade()
	{
		using (Play p = Town())
		{
			Join("Sindy", 1, 1, 5);
			Give("Gold", 10000000, "Sindy_5", 100, "BlackRune", 100, "BlueRune", 100, "GreenRune", 100, "RedRune", 100, "GoldRune", 100);
			string[] gold = { "30000", "150000", "500000", "1000000", "5000000" };
			string[] needs =
			{
				"SoulStone5 x5, IconBlackRune x5",
				"SoulStone5 x10, IconBlueRune x5, IconBlackRune x10",
				"SoulStone5 x15, IconGreenRune x5, IconBlueRune x10, IconBlackRune x15",
				"SoulStone5 x20, IconRedRune x5, IconGreenRune x10, IconBlueRune x15, IconBlackRune x20",
				"SoulStone5 x25, IconGoldRune x5, IconRedRune x10, IconGreenRune x15, IconBlueRune x20, IconBlackRune x25",
			};
			p.Do("TownScene TeamEnter");
			for (int grade = 1; grade <= 5; grade++)
			{
				p.Do(LIST + " TeamSelect " + Unit("Sindy"));
				p.Do(TEAM + " EvolutionEnter");
				Assert.Equal(gold[grade - 1], p.Label(EVOLUTION + "/m_requireGoldLabel"));
				Assert.Equal(needs[grade - 1], Needs(p, EVOLUTION + "/m_materialGrid"));
				Assert.Equal(grade < 5 ? "on" : "off", p.Button(EVOLUTION + "/m_evolutionDoButton"));
				p.Do(EVOLUTION + " EvolutionExit");
				Team.DoEvolution(Unit("Sindy"));
			}
			Assert.Equal(5, Mate("Sindy").grade);

			p.Do("TownScene TeamExit");
			p.Do("TownScene PlayerEnter");
			p.Do(PLAYER + " PlayerEvolutionEnter");
			Assert.Equal("Reach the maximum level to evolve.", Popup());
			Assert.False(Shown(EVOLUTION));
			UnitSaveData player = Team.GetPlayerUnitSaveData();
			for (int level = 1; level < 20; level++)
				Team.LevelUp(player.unitIndex);
			p.Do(PLAYER + " PlayerEvolutionEnter");
			Assert.True(Shown(EVOLUTION));
			Assert.Equal("SoulStone3 x5, IconBlackRune x5", Needs(p, EVOLUTION + "/m_materialGrid"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 17: rebirth raises the max grade by one for gold, stones of the next grade, runes and rebirth stones; equipped runes go.
	[Fact]
	public void RebirthRaisesTheMaxGradeAndIsKeptAcrossARestart()
	{
		using (Play p = Town())
		{
			Join("Sindy", 3, 40);
			int rune = UserInfo.Instance.enhanceRuneData.AddEnhanceRune(Item("EnhanceRune1"), EnhanceStatusIndex.PhysicalDefence, EnhanceStatusIndex.None, ItemGrade.Normal, 1);
			Team.Equip(Unit("Sindy"), 0, UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(rune));
			Give("Gold", 1500000, "Sindy_4", 10, "RedRune", 10, "GreenRune", 10, "RebirthStone", 5);
			p.Do("TownScene TeamEnter");
			p.Do(LIST + " TeamSelect " + Unit("Sindy"));
			Assert.True(Shown(LIST + "/m_rebirthButton"));
			Assert.False(Shown(LIST + "/m_evolutionButton"));
			p.Do(TEAM + " RebirthEnter");
			Assert.Equal("1500000", p.Label(REBIRTH + "/m_requireGoldLabel"));
			Assert.Equal("SoulStone4 x10, IconRedRune x10, IconGreenRune x10, IconRebirthStone x5", Needs(p, REBIRTH + "/m_materialGrid"));
			Assert.Equal("on", p.Button(REBIRTH + "/m_rebirthDoButton"));
			p.Do(REBIRTH + " RebirthDo");
			Assert.True(Shown(REBIRTH + "/m_confirmPanel/m_runeWarningLabel"));

			p.Do(REBIRTH + "/m_confirmPanel RebirthConfirmOK");

			Assert.Equal(4, Mate("Sindy").maxGrade);
			Assert.Equal(3, Mate("Sindy").grade);
			Assert.Equal(0, Team.GetEquipNum(Unit("Sindy")));
			Assert.Equal(0, Inven.gold);
			foreach (string item in new[] { "Sindy_4", "RedRune", "GreenRune", "RebirthStone" })
				Assert.Equal(0, Num(item));
			p.Do(LIST + " TeamSelect " + Unit("Sindy"));
			Assert.True(Shown(LIST + "/m_evolutionButton"));
			Assert.False(Shown(LIST + "/m_rebirthButton"));
			Assert.Empty(Engine.Exceptions);

			using (Play again = p.Restart())
			{
				Assert.Equal(4, Mate("Sindy").maxGrade);
				Assert.Equal(0, Team.GetEquipNum(Unit("Sindy")));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Rebirth is offered at the max grade and max level below the unit's potential grade; at grade 4 it costs more.
	[Fact]
	public void RebirthNeedsTheMaxGradeAndLevelBelowThePotential()
	{
		using (Play p = Town())
		{
			Join("Sindy", 4, 50);
			Join("Adel", 3, 39);
			Join("Medel", 5, 60);
			Join("Doomfa", 2, 30);
			p.Do("TownScene TeamEnter");
			foreach (string name in new[] { "Adel", "Medel", "Doomfa" })
			{
				p.Do(LIST + " TeamSelect " + Unit(name));
				Assert.False(Shown(LIST + "/m_rebirthButton"), name);
			}
			p.Do(LIST + " TeamSelect " + Unit("Sindy"));
			Assert.True(Shown(LIST + "/m_rebirthButton"));
			p.Do(TEAM + " RebirthEnter");
			Assert.Equal("3000000", p.Label(REBIRTH + "/m_requireGoldLabel"));
			Assert.Equal("SoulStone5 x10, IconGoldRune x10, IconRedRune x10, IconHighRebirthStone x5", Needs(p, REBIRTH + "/m_materialGrid"));
			Assert.Equal("off", p.Button(REBIRTH + "/m_rebirthDoButton"));
			Assert.True(Shown(REBIRTH + "/m_lackAssetsLabel"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 18: runes go into the grade's slots; each after the first costs as many soul stones as runes already worn;
	// taking one off returns it, except a Highest one, which only an EnhanceCancelPotion saves.
	[Fact]
	public void EquipAndRemoveRunes()
	{
		using (Play p = Town())
		{
			Join("Sindy", 3);
			UserInfo.Instance.enhanceRuneData.AddEnhanceRune(Item("EnhanceRune3"), EnhanceStatusIndex.MagicalDefence, EnhanceStatusIndex.None, ItemGrade.Highest, 2);
			UserInfo.Instance.enhanceRuneData.AddEnhanceRune(Item("EnhanceRune1"), EnhanceStatusIndex.PhysicalDefence, EnhanceStatusIndex.None, ItemGrade.Normal, 1);
			Give("Sindy_3", 1, "EnhanceCancelPotion", 1);
			EnhanceRuneData runes = UserInfo.Instance.enhanceRuneData;
			int sindy = Unit("Sindy");
			OpenTeammate(p, "Sindy", "EnhanceEnter");
			Assert.True(Shown(ENHANCE + "/m_equipList1"));
			Assert.False(Shown(ENHANCE + "/m_equipList2"));

			// the first rune is free; the bag lists the best grade first
			p.Do(ENHANCE + "/m_equipList0 EnhanceEquip");
			Assert.False(Shown(EQUIP + "/m_material"));
			p.Do(EQUIP + "/m_enhanceRuneGrid/EnhanceRuneIcon EnhanceRuneIconClick");
			Assert.Equal("on", p.Button(EQUIP + "/m_equipButton"));
			p.Do(EQUIP + " EquipComplete");
			Assert.Equal(ItemGrade.Highest, Team.LoadEquipData(sindy)._equipData[0]._itemGrade);
			Assert.Equal(1, runes.GetTotalNum());
			Assert.Equal("Magic Defense", p.Label(ENHANCE + "/m_equipList0/m_currIcon/m_nameLabel"));

			// the second costs one Sindy_3
			p.Do(ENHANCE + "/m_equipList1 EnhanceEquip");
			Assert.Equal("1", p.Label(EQUIP + "/m_material"));
			p.Do(EQUIP + "/m_enhanceRuneGrid/EnhanceRuneIcon EnhanceRuneIconClick");
			p.Do(EQUIP + " EquipComplete");
			Assert.Equal(2, Team.GetEquipNum(sindy));
			Assert.Equal(0, runes.GetTotalNum());
			Assert.Equal(0, Num("Sindy_3"));

			// a Normal rune comes back to the bag; equipping it again needs a stone there isn't
			p.Do(ENHANCE + "/m_equipList1 EnhanceRemove");
			p.Do(DELETE + " OKButton");
			Assert.Null(Team.LoadEquipData(sindy)._equipData[1]);
			Assert.Equal(1, runes.GetTotalNum());
			p.Do(ENHANCE + "/m_equipList1 EnhanceEquip");
			p.Do(EQUIP + "/m_enhanceRuneGrid/EnhanceRuneIcon EnhanceRuneIconClick");
			Assert.Equal("off", p.Button(EQUIP + "/m_equipButton"));
			p.Do(EQUIP + " EquipCancel");

			// the Highest one is kept with the potion...
			p.Do(ENHANCE + "/m_equipList0 EnhanceRemove");
			p.Do(DELETE + "/m_useCancelPotionToggle OnClick");
			p.Do(DELETE + " ClickToggle");
			Assert.True(Shown(DELETE + "/m_usePotionConfirmLabel"));
			p.Do(DELETE + " OKButton");
			Assert.Equal(0, Team.GetEquipNum(sindy));
			Assert.Equal(2, runes.GetTotalNum());
			Assert.Equal(0, Num("EnhanceCancelPotion"));

			// ...and lost without it
			p.Do(ENHANCE + "/m_equipList0 EnhanceEquip");
			p.Do(EQUIP + "/m_enhanceRuneGrid/EnhanceRuneIcon EnhanceRuneIconClick");
			p.Do(EQUIP + " EquipComplete");
			p.Do(ENHANCE + "/m_equipList0 EnhanceRemove");
			Assert.False(Shown(DELETE + "/m_useCancelPotionToggle"));
			p.Do(DELETE + " OKButton");
			Assert.Equal(0, Team.GetEquipNum(sindy));
			Assert.Equal(1, runes.GetTotalNum());
			Assert.Equal(3, Team.LoadUnitData(sindy)._numEnhance);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Rune slots by grade 1-6: 1, 1, 2, 2, 3, 3; the third rune costs two stones of the max grade.
	[Fact]
	public void RuneSlotsFollowTheGrade()
	{
		using (Play p = Town())
		{
			UnitSaveData player = Team.GetPlayerUnitSaveData();
			while (player.maxGrade < 6)
				Team.DoRebirth(player.unitIndex);
			p.Do("TownScene PlayerEnter");
			int[] slots = { 1, 1, 2, 2, 3, 3 };
			for (int grade = 1; grade <= 6; grade++)
			{
				p.Do(PLAYER + " PlayerEnhanceEnter");
				Assert.Equal(slots[grade - 1], Regex.Matches(p.Screen(ENHANCE), "\n  m_equipList\\d").Count);
				p.Do(ENHANCE + " EnhanceExit");
				Team.DoEvolution(player.unitIndex);
			}

			EnhanceRuneData runes = UserInfo.Instance.enhanceRuneData;
			for (int i = 0; i < 2; i++)
				Team.Equip(player.unitIndex, i, runes.GetEnhanceRuneSaveData(runes.AddEnhanceRune(Item("EnhanceRune1"), EnhanceStatusIndex.PhysicalDefence, EnhanceStatusIndex.None, ItemGrade.Normal, 1)));
			p.Do(PLAYER + " PlayerEnhanceEnter");
			p.Do(ENHANCE + "/m_equipList2 EnhanceEquip");
			Assert.Equal("2", p.Label(EQUIP + "/m_material"));
			Assert.Contains("SoulStone6", p.Screen(EQUIP + "/m_material"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 19: a skill book teaches a skill into an empty select slot; strengthening costs gold and skill stones; removing empties the slot.
	[Fact]
	public void LearnStrengthenAndRemoveASkill()
	{
		using (Play p = Town())
		{
			Join("Sindy");
			Give("BookRangerActive5", 1, "Gold", 5000, "SkillStone", 3);
			int sindy = Unit("Sindy");
			OpenTeammate(p, "Sindy", "SkillEnter");
			p.Do(SKILL + " SkillSelect");
			p.Do(SKILL + " ClickActiveNotHave Select1");
			Assert.Equal("Crippling Arrow", p.Label(LEARN + "/m_buySkillLIstGrid/LearnSkillList/m_skillNameLabel"));
			p.Do(LEARN + "/m_buySkillLIstGrid/LearnSkillList SkillLearn");
			p.Do("TownScene/m_learnSkillConfirmPanel YesButton");

			SkillSaveData skill = Team.LoadUnitData(sindy).skillListInfo[(int)SkillSlotIndex.Select1];
			Assert.Equal(Util.ChangeFromSkillNameToSkillIndex("RangerActive5"), skill._skillIndex);
			Assert.Equal(0, Num("BookRangerActive5"));
			Assert.False(Shown(LEARN));
			Assert.Contains("Crippling Arrow", p.Screen(SKILL + "/m_selectSkillListGrid"));

			// level 1 -> 2 at max grade 3: 2500 x 2 gold, 3 stones
			Assert.Equal("5000", p.Label(SKILL + "/m_goldIcon"));
			Assert.Equal("3", p.Label(SKILL + "/m_skillStoneIcon"));
			Assert.Equal("on", p.Button(SKILL + "/m_strengthenButton"));
			p.Do(SKILL + " SkillDoStrengthen");
			p.Do("TownScene/m_skillStrengthenConfirmPanel YesButton");
			Assert.Equal(2, Team.LoadUnitData(sindy).skillListInfo[(int)SkillSlotIndex.Select1]._level);
			Assert.Equal(0, Inven.gold);
			Assert.Equal(0, Inven.skillStone);
			Assert.Equal("10000", p.Label(SKILL + "/m_goldIcon"));
			Assert.Equal("off", p.Button(SKILL + "/m_strengthenButton"));

			p.Do(SKILL + " SkillDoRemove");
			p.Do("TownScene/m_removeSkillConfirmPanel YesButton");
			Assert.Null(Team.LoadUnitData(sindy).skillListInfo[(int)SkillSlotIndex.Select1]);
			Assert.DoesNotContain("Crippling Arrow", p.Screen(SKILL + "/m_selectSkillListGrid"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Select slots by grade 1-5: 1, 1, 2, 2, 3; only the class's and common books are offered, a known skill is marked;
	// strengthening costs by max grade and ends at the skill's last level; grade skills can't be removed.
	[Fact]
	public void SkillSlotsAndLearningLimits()
	{
		using (Play p = Town())
		{
			Join("Sindy", 1, 1, 5);
			Give("BookRangerActive5", 2, "BookCommonActive1", 1, "BookDefenderActive1", 1, "Gold", 1000000, "SkillStone", 1000);
			int[] slots = { 1, 1, 2, 2, 3 };
			p.Do("TownScene TeamEnter");
			for (int grade = 1; grade <= 5; grade++)
			{
				p.Do(LIST + " TeamSelect " + Unit("Sindy"));
				p.Do(TEAM + " SkillEnter");
				p.Do(SKILL + " SkillSelect");
				Assert.Equal(slots[grade - 1], Regex.Matches(p.Screen(SKILL + "/m_selectSkillListGrid"), "\n  SkillList").Count);
				p.Do(SKILL + " SkillExit");
				if (grade < 5)
					Team.DoEvolution(Unit("Sindy"));
			}

			p.Do(LIST + " TeamSelect " + Unit("Sindy"));
			p.Do(TEAM + " SkillEnter");
			p.Do(SKILL + " SkillSelect");
			p.Do(SKILL + " ClickActiveNotHave Select1");
			Assert.Equal("Crippling Arrow,First Aid", Matches(p.Screen(LEARN), "m_skillNameLabel\n\\s*m_text \\[label \"(.*?)\"\\]"));
			Assert.DoesNotContain("m_alreadyLearnSprite", p.Screen(LEARN));
			p.Do(LEARN + "/m_buySkillLIstGrid/LearnSkillList SkillLearn");
			p.Do("TownScene/m_learnSkillConfirmPanel YesButton");
			p.Do(SKILL + " ClickActiveNotHave Select2");
			string[] rows = Regex.Split(p.Screen(LEARN), "\n\\s*LearnSkillList");
			Assert.Contains("Crippling Arrow", rows[1]);
			Assert.Contains("m_alreadyLearnSprite", rows[1]);
			Assert.DoesNotContain("m_alreadyLearnSprite", rows[2]);
			p.Do(LEARN + " SkillLearnPanelExit");

			// max grade 5: 10000 x 2^level gold, 10 x level stones; the last level (3) offers no more
			p.Do(SKILL + " ClickSelectSkillList Select1");
			Assert.Equal("20000", p.Label(SKILL + "/m_goldIcon"));
			Assert.Equal("10", p.Label(SKILL + "/m_skillStoneIcon"));
			Assert.True(Shown(SKILL + "/m_removeButton"));
			for (int level = 1; level < 3; level++)
			{
				p.Do(SKILL + " SkillDoStrengthen");
				p.Do("TownScene/m_skillStrengthenConfirmPanel YesButton");
			}
			Assert.Equal(1000000 - 20000 - 40000, Inven.gold);
			Assert.Equal(1000 - 10 - 20, Inven.skillStone);
			Assert.Equal(3, Mate("Sindy").skillListInfo[(int)SkillSlotIndex.Select1]._level);
			Assert.False(Shown(SKILL + "/m_strengthenButton"));

			p.Do(SKILL + " SkillBelong");
			p.Do(SKILL + " ClickBelongSkillList Belong1");
			Assert.False(Shown(SKILL + "/m_removeButton"));
			Assert.Equal("on", p.Button(SKILL + "/m_strengthenButton"));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
