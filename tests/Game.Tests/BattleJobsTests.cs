using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 48-59: a battle from the player on a stage's map (BattleScene), from the party's placement to the town that records it.
// The dice (grades, evade, critical, block, AI ties) are seeded, so each battle plays the same on each run.
public class BattleJobsTests
{
	static BattleScene Scene { get { return BattleScene.Instance; } }

	// The save as the town leaves it when a stage starts (class chosen, stage and difficulty picked), then the player's
	// `load BattleScene`; runs until the party's placement waits.
	static Play Battle(string stage, int seed = 1)
	{
		Play p = new Play();
		UnityEngine.Random.InitState(seed);
		UserInfo.Instance.FirstSettingAfterPlay();
		UserInfo.Instance.teamData.SavePlayerUnitIndex(Play.Unit("PlayerDefender"));
		ChanceManager.Instance.m_difficult = StageDifficult.Normal;
		UserInfo.Instance.stageData.stageScript = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex(stage));
		p.Do("load BattleScene");
		Until(p, () => Scene.IsCurrState(GameState.Disposition));
		// the first battle's tutorial steps are job 59's (FromTown)
		Scene.m_battleFlowManager.completeQuest = true;
		return p;
	}

	// The first start: English, then the first quest's class choice (the Knight) links to the tutorial battle (BattleBasic5).
	static Play FromTown(int seed)
	{
		Play p = Play.Town();
		UnityEngine.Random.InitState(seed);
		p.Do("TownScene/m_selectButtonPanel SelectButton1");
		Until(p, () => Scene != null && Scene.IsCurrState(GameState.Disposition));
		return p;
	}

	// Places the party (on the tapped gen tile, else where AutoDisposition puts it), closes the end-condition panel with a tap
	// and runs to the first turn of the player's unit (in the first battle, past the tutorial's forced move: job 59).
	static Unit Start(Play p, string tile = "Tile_5_2")
	{
		p.Do(tile != null ? "tap TileArray/" + tile : "BattleScene/m_dispositionPanel AutoDisposition");
		p.Do("BattleScene/m_dispositionPanel CompleteDisposition");
		p.Do("tap TileArray/Tile_0_0");
		Unit unit = PlayerTurn(p);
		if (unit != null && Scene.m_inputManager.enableClickTile != null)
		{
			p.Do("tap TileArray/" + Scene.m_inputManager.enableClickTile.name);
			p.Do("tap TileArray/Tile_0_0");
			unit = PlayerTurn(p);
		}
		return unit;
	}

	// Runs frames until the player's unit waits for a command (null once the battle is over).
	static Unit PlayerTurn(Play p)
	{
		Until(p, () => Over() || Scene.IsCurrState(GameState.Play) && Scene.turnUnit != null && Scene.turnUnit.GetTeamIndex() == TeamIndex.PLAYER
			&& Scene.turnUnit.IsCurrState(UnitState.IDLE) && !Scene.turnUnit.IsActiveAI());
		return Over() ? null : Scene.turnUnit;
	}

	static bool Over()
	{
		return Scene.IsCurrState(GameState.ResultReady) || Scene.IsCurrState(GameState.Result) || Scene.IsCurrState(GameState.Reward);
	}

	static void Until(Play p, Func<bool> done, int frames = 6000)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			p.Do("frames 1");
		}
		Assert.True(done());
	}

	// Runs frames, ending each turn of the player's unit, until the condition holds.
	static void Pass(Play p, Func<bool> done)
	{
		Until(p, () =>
		{
			if (!done() && Scene.IsCurrState(GameState.Play) && Scene.turnUnit != null && Scene.turnUnit.GetTeamIndex() == TeamIndex.PLAYER
				&& Scene.turnUnit.IsCurrState(UnitState.IDLE) && !Scene.turnUnit.IsActiveAI())
			{
				p.Do("BattleScene ClickTurnEnd");
			}
			return done();
		}, 20000);
	}

	static Unit Unit(string indexName)
	{
		return ObjectManager.Instance.GetUnitList().Find(u => u.unitStatus != null && u.unitStatus._unitScript._unitIndexName == indexName);
	}

	static string TileOf(Unit u)
	{
		return "TileArray/" + u.GetCurrTile().name;
	}

	static int Distance(Tile a, Tile b)
	{
		return Mathf.Abs(a.verticalIndex - b.verticalIndex) + Mathf.Abs(a.horizonIndex - b.horizonIndex);
	}

	// One turn as a user plays it from the screen: the nearest enemy (one that fights before a dummy) within the skill's reach
	// is tapped twice (move + attack), else the unit walks to the [move] tile nearest to it, or ends the turn.
	static void PlayTurn(Play p, Unit unit)
	{
		Unit target = null;
		foreach (Unit u in ObjectManager.Instance.GetUnitList())
		{
			if (!unit.IsSameTeam(u) && !u.IsCurrState(UnitState.DEAD) && (target == null || target.IsDummy() && !u.IsDummy()
				|| target.IsDummy() == u.IsDummy() && Distance(unit.GetCurrTile(), u.GetCurrTile()) < Distance(unit.GetCurrTile(), target.GetCurrTile())))
			{
				target = u;
			}
		}
		if (target.GetCurrTile().m_showSkill)
		{
			p.Do("tap " + TileOf(target));
			p.Do("tap " + TileOf(target));
			return;
		}
		Tile best = unit.GetCurrTile();
		foreach (Tile t in TileManager.Instance.GetTiles())
		{
			if (t.m_showMove && t.GetUseUnit() == null && Distance(t, target.GetCurrTile()) < Distance(best, target.GetCurrTile()))
			{
				best = t;
			}
		}
		p.Do(best == unit.GetCurrTile() ? "BattleScene ClickTurnEnd" : "tap TileArray/" + best.name);
	}

	// Result (the animations' end is the player's ExitResult), reward box OK, the town.
	static void BackToTown(Play p)
	{
		Until(p, () => Scene.IsCurrState(GameState.Result) && Scene.m_resultPanel.IsCompleteAppearEffect());
		p.Do("BattleScene/m_resultPanel ExitResult");
		Until(p, () => Scene.IsCurrState(GameState.Reward));
		p.Do("m_rewardPanel RewardMessageBoxOK");
		Until(p, () => Application.loadedLevelName == "TownScene" && Scene == null);
	}

	// Jobs 48-58 from the town on an empty save: the tutorial's battle is placed and played by taps turn by turn (the wolf
	// struck when in reach, else walked toward) until won; the reward box gives the trophies and the town records the stage.
	[Fact]
	public void FirstBattleFromTownIsWonByTapsAndTheTownRecordsItsRewards()
	{
		using (Play p = FromTown(1))
		{
			int stage = UserInfo.Instance.stageData.stageScript._stageIndex;
			int gold = UserInfo.Instance.invenData.gold;
			for (Unit knight = Start(p); knight != null; knight = PlayerTurn(p))
			{
				PlayTurn(p, knight);
			}
			Assert.False(UserInfo.Instance.stageData.lose);
			RewardAssets trophy = Scene.m_gameInfoPanel.GetThrophyAsset();
			int trophyGold = trophy.gold, soul = trophy.soul;
			BackToTown(p);
			Assert.True(UserInfo.Instance.stageData.IsCompleteStage(stage));
			Assert.Equal(gold + trophyGold, UserInfo.Instance.invenData.gold);
			UnitSaveData player = UserInfo.Instance.teamData.GetPlayerUnitSaveData();
			Assert.True(soul > 0 && (player.level == 1 && player.exp == soul || player.level > 1));
			Assert.Equal(1, UserInfo.Instance.playerData.numVictory);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 57: the option panel pauses; giving up is a lost battle the town counts, the stage stays open.
	[Fact]
	public void GivingUpFromTheOptionPanelLosesAndTheTownCountsIt()
	{
		using (Play p = FromTown(1))
		{
			int stage = UserInfo.Instance.stageData.stageScript._stageIndex;
			Start(p);
			p.Do("BattleScene GameOptionEnter");
			Assert.True(Scene.pauseGame);
			int turn = Scene.totalTurn;
			p.Do("frames 60");
			Assert.Equal(turn, Scene.totalTurn);
			p.Do("BattleScene/m_optionPanel GameEnd");
			p.Do("BattleScene/m_confirmBattleEndPanel ContinueBattle");
			Assert.True(Scene.IsCurrState(GameState.Play) && !Scene.pauseGame);
			p.Do("BattleScene GameOptionEnter");
			p.Do("BattleScene/m_optionPanel GameEnd");
			p.Do("BattleScene/m_confirmBattleEndPanel EndBattle");
			Assert.True(UserInfo.Instance.stageData.lose);
			BackToTown(p);
			Assert.False(UserInfo.Instance.stageData.IsCompleteStage(stage));
			Assert.Equal(1, UserInfo.Instance.playerData.numLose);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 48: only the player gen tiles take the party; an icon's cancel takes the unit back; AutoDisposition fills the rest.
	[Fact]
	public void PartyIsPlacedOnGenTilesCancelledAndAutoPlaced()
	{
		using (Play p = Battle("BattleBasic5"))
		{
			p.Do("tap TileArray/Tile_3_3");
			Assert.Null(Unit("PlayerDefender"));
			p.Do("tap TileArray/Tile_5_2");
			Assert.Equal("Tile_5_2", Unit("PlayerDefender").GetCurrTile().name);
			Assert.True(Scene.m_dispositionPanel.m_completeDispositionButton.IsEnable());
			p.Do("BattleScene/m_dispositionPanel/m_entryGrid/DispositionList CancelDisposition");
			Assert.Null(Unit("PlayerDefender"));
			Assert.False(Scene.m_dispositionPanel.m_completeDispositionButton.IsEnable());
			p.Do("BattleScene/m_dispositionPanel AutoDisposition");
			Assert.True(Unit("PlayerDefender").GetCurrTile().enableDisposition);
			p.Do("BattleScene/m_dispositionPanel CompleteDisposition");
			Until(p, () => Scene.IsCurrState(GameState.ShowEndCondition));
			Assert.Equal(1, ObjectManager.Instance.GetNumPlayerTeam());
			p.Do("tap TileArray/Tile_0_0");
			Until(p, () => Scene.IsCurrState(GameState.Play));
			Assert.Equal(3, Scene.m_turnListManager.m_grid.transform.childCount);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 49 and 53: a skill is chosen by its slot, a [move] tile is walked to with one tap, an enemy in reach is hit with two
	// (the damage lands on the direction's attack tag); turn end without acting rests (MP +10% of max).
	[Fact]
	public void PlayerTurnChoosesSkillMovesAttacksAndEnds()
	{
		using (Play p = Battle("BattleBasic5"))
		{
			Unit knight = Start(p);
			Unit wolf = Unit("Wolf");
			p.Do("BattleScene/m_battleInfo ClickSkillButton Recovery");
			Assert.Equal(SkillSlotIndex.Recovery, knight.unitStatus._currSkillSlotIndex);
			Assert.Contains("Tile_5_2 [move target", p.Screen("TileArray"));
			p.Do("BattleScene/m_battleInfo ClickSkillButton Attack");
			Assert.Equal(SkillSlotIndex.Attack, knight.unitStatus._currSkillSlotIndex);
			p.Do("tap TileArray/Tile_4_2");
			Until(p, () => Scene.turnUnit != knight);
			Assert.Equal("Tile_4_2", knight.GetCurrTile().name);

			while ((knight = PlayerTurn(p)) != null && !wolf.GetCurrTile().m_showSkill)
			{
				p.Do("BattleScene ClickTurnEnd");
			}
			SkillInfo slash = knight.unitStatus.GetSkillInfoByCurrUse();
			int damage = slash.CalcSkill(wolf);
			float hp = wolf.unitStatus._currHp;
			p.Do("tap " + TileOf(wolf));
			Assert.Equal(hp, wolf.unitStatus._currHp);
			p.Do("tap " + TileOf(wolf));
			Until(p, () => SkillManager.Instance.IsPlaying());
			Until(p, () => wolf.unitStatus._currHp != hp || !SkillManager.Instance.IsPlaying());
			bool onTag = SkillManager.Instance.IsPlaying();
			DamageType type = wolf._damageType;
			Assert.True(onTag || type == DamageType.Evade);
			int dealt = (int)(hp - wolf.unitStatus._currHp);
			Assert.Equal(type == DamageType.Evade ? 0 : type == DamageType.Block ? damage / 2 : type == DamageType.None ? damage : dealt, dealt);
			Assert.True(type != DamageType.Critical || dealt > damage);

			knight = PlayerTurn(p);
			knight.unitStatus._currMp = 0;
			p.Do("BattleScene ClickTurnEnd");
			Assert.NotEqual(knight, Scene.turnUnit);
			Assert.Equal(knight.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint) * 0.1f, knight.unitStatus._currMp);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 50: the turn list selects a unit for the target panel; its stats and skills open in the detail panels.
	[Fact]
	public void UnitsAreInspectedFromTheTurnList()
	{
		using (Play p = Battle("BattleBasic5"))
		{
			Start(p);
			Unit wolf = Unit("Wolf");
			Transform grid = Scene.m_turnListManager.m_grid.transform;
			string button = null;
			for (int i = 0; i < grid.childCount; i++)
			{
				if (grid.GetChild(i).GetComponent<TurnListButton>().unit == wolf)
				{
					button = grid.GetChild(i).name;
				}
			}
			p.Do("BattleScene/m_turnListManager/m_grid/" + button + " BattleTurnListClick");
			string target = p.Screen("BattleScene/m_battleInfo/m_targetPanel");
			Assert.Contains(wolf.GetName(), target);
			Assert.Contains(string.Format("{0} / {1}", Util.Lower(wolf.unitStatus._currHp), Util.Lower(wolf.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint))), target);
			p.Do("BattleScene/m_battleInfo/m_targetPanel BattleTargetDetailStatInfoEnter");
			Assert.Contains("[label \"" + Util.Lower(wolf.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint)) + "\"]", p.Screen("BattleScene/m_battleInfo/m_statDetailPanel"));
			p.Do("BattleScene/m_battleInfo BattleDetailSkillInfoEnter");
			Assert.Contains(ScriptManager.Instance.GetSkillScript(1)._skillName, p.Screen("BattleScene/m_battleInfo/m_detailSkillPanel"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 51: auto battle needs the stage perfect-cleared; then the player's units are played by their class AI.
	[Fact]
	public void AutoBattleNeedsPerfectClearThenTheAiPlaysThePlayer()
	{
		using (Play p = Battle("BattleBasic5"))
		{
			Unit knight = Start(p);
			p.Do("BattleScene/m_autoBattleButton OnClick");
			p.Do("BattleScene BattleAuto");
			Assert.False(Scene.IsAutoBattle());
			Assert.NotNull(GameObject.Find("BattleScene/m_notUsePanel/m_limitPerfectLabel"));

			UserInfo.Instance.stageData.CompleteStage(UserInfo.Instance.stageData.stageScript._stageIndex, StageDifficult.Normal, 0, 3, false);
			p.Do("BattleScene/m_autoBattleButton OnClick");
			p.Do("BattleScene BattleAuto");
			Assert.True(Scene.IsAutoBattle());
			Until(p, () => knight.IsActiveAI());
			Assert.IsType<DefenderAI>(knight.GetAi());
			int turn = Scene.totalTurn;
			Until(p, () => Scene.totalTurn >= turn + 4 || Over());
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 52: enemy turns are played by the AI each AiType of the data names (the unit's own, or the battle file's).
	[Fact]
	public void EnemyTurnsArePlayedByEachAiTypeTheDataUses()
	{
		string[] types = { "AttackerAI", "DefenderAI", "HealerAI", "HoldAI", "KingScorpionAI", "MagicianAI", "RangerAI", "StructureAI",
			"WolfAI", "AlertAI", "PatrolAlertAI", "SightAI", "SleepAI" };
		using (Play p = Battle("BattleBasic5"))
		{
			Start(p);
			Unit wolf = Unit("Wolf");
			foreach (string type in types)
			{
				wolf.ChangeAI((AiType)Enum.Parse(typeof(AiType), type));
				Assert.Equal(type, wolf.GetAi().GetType().Name);
				Pass(p, () => Scene.turnUnit == wolf);
				Until(p, () => Scene.turnUnit != wolf || Over());
			}
			Assert.Empty(Engine.Exceptions);
		}
	}

	// An NPC (Stage3's Medel) fights on the player's side by its own AI.
	[Fact]
	public void NpcTakesItsTurnsByItsAi()
	{
		using (Play p = Battle("Stage3"))
		{
			Start(p, null);
			Unit medel = Unit("Medel");
			Assert.Equal(TeamIndex.NPC, medel.GetTeamIndex());
			Assert.True(medel.IsActiveAI());
			Pass(p, () => Scene.turnUnit == medel);
			Until(p, () => Scene.turnUnit != medel);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// AI target choice: the priest's healer AI heals the ally with the lowest HP (Stage4's shaman).
	[Fact]
	public void HealerAiHealsItsMostHurtAlly()
	{
		using (Play p = Battle("Stage4"))
		{
			Unit knight = Start(p, null);
			Unit shaman = Unit("OrcShaman"), priest = Unit("OrcPriest");
			shaman.SetDamage((int)(shaman.unitStatus._currHp * 0.6f), knight);
			Pass(p, () => SkillManager.Instance.IsPlaying() && SkillManager.Instance.m_attacker == priest);
			Assert.Equal(shaman.name + shaman.id, SkillManager.Instance.m_defender.name + SkillManager.Instance.m_defender.id);
			Assert.Equal(SkillActionType.RecoveryHp, priest.unitStatus.GetSkillInfoByCurrUse().GetSkillScript()._skillActionType);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Path and range: the move tiles are those within Move steps not held by a unit (enemies block), the skill range reaches
	// one step (the basic attack) beyond them, and the enemies in it are the targets.
	[Fact]
	public void MoveAndSkillRangeFollowTheUnitsMoveAndTheSkillsRange()
	{
		using (Play p = Battle("BattleBasic5"))
		{
			p.Do("tap TileArray/Tile_5_2");
			Unit knight = Unit("PlayerDefender");
			PathFinding path = TileManager.Instance.pathFinding;
			SkillInfo slash = knight.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Attack);
			int move = knight.unitStatus.GetMoveSize();
			Assert.Equal(3, move);
			path.SettingTile(knight, knight.GetCurrTile(), move, slash.GetSkillLevelData()._rangeSize, slash);
			foreach (Tile t in TileManager.Instance.GetTiles())
			{
				int d = Distance(t, knight.GetCurrTile());
				Assert.Equal(d <= move, path.GetEnableMoveTileList().Contains(t));
				Assert.Equal(d <= move + 1, path.GetSkillRangeTileList().Contains(t));
			}
			Assert.Empty(path.GetEnableSkillTileList());

			Tile near = TileManager.Instance.GetTile(1, 3);
			path.SettingTile(knight, near, move, slash.GetSkillLevelData()._rangeSize, slash);
			Assert.DoesNotContain(Unit("Wolf").GetCurrTile(), path.GetEnableMoveTileList());
			Assert.Contains(Unit("Wolf").GetCurrTile(), path.GetEnableSkillTileList());
			Assert.Contains(Unit("Scarecrow").GetCurrTile(), path.GetEnableSkillTileList());
			Assert.DoesNotContain(TileManager.Instance.GetTile(0, 4), path.GetEnableMoveTileList().FindAll(t => Distance(t, near) > move));
		}
	}

	// Turn order: the unit with the fewest turns left goes next, all others count down by as much, and the one that went starts
	// again from its TurnSpeed (followed until two units would tie).
	[Fact]
	public void TurnsGoToTheUnitWithTheLowestTurnCount()
	{
		using (Play p = Battle("BattleBasic5"))
		{
			Unit knight = Start(p);
			List<Unit> units = ObjectManager.Instance.GetUnitList();
			Dictionary<Unit, float> count = new Dictionary<Unit, float>();
			foreach (Unit u in units)
			{
				count[u] = u.unitStatus._currTurnSpeed;
			}
			for (int turn = Scene.totalTurn; turn < 10; turn++)
			{
				Unit next = null;
				bool tie = false;
				foreach (Unit u in units)
				{
					tie = next != null && count[u] == count[next] || tie && count[u] > count[next];
					next = next == null || count[u] < count[next] ? u : next;
				}
				if (tie)
				{
					break;
				}
				float elapsed = count[next];
				foreach (Unit u in units)
				{
					count[u] -= elapsed;
				}
				count[next] = next.unitStatus.GetStatusValue(StatusIndex.TurnSpeed);
				if (Scene.turnUnit == knight)
				{
					p.Do("BattleScene ClickTurnEnd");
				}
				Until(p, () => Scene.totalTurn == turn + 1);
				Assert.Equal(next, Scene.turnUnit);
			}
			Assert.True(Scene.totalTurn >= 6);
		}
	}

	// Job 54: buffs. Iron Wall (no duplicate) raises defence once however often it lands and ends after its turns; Howl stacks.
	[Fact]
	public void BuffsRefreshOrStackAndExpireAfterTheirTurns()
	{
		using (Play p = Battle("BattleBasic5"))
		{
			Unit knight = Start(p);
			float def = knight.unitStatus.GetStatusValue(StatusIndex.PhysicalDefence);
			p.Do("BattleScene/m_battleInfo ClickSkillButton Belong1");
			p.Do("tap TileArray/Tile_5_2");
			Until(p, () => knight.unitStatus.GetBuffList().Exists(b => b._castSkillIndex == 13) && Scene.turnUnit != knight);
			Assert.Equal(def + 20, knight.unitStatus.GetStatusValue(StatusIndex.PhysicalDefence));
			BuffEffectBase wall = knight.unitStatus.GetBuffList().Find(b => b._castSkillIndex == 13).GetBuffEffectList()[0];
			Assert.Equal(2, wall.GetKeepTurn());
			SkillInfo ironWall = knight.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Belong1);
			knight.unitStatus.AddBuff(ironWall.GetSkillLevelData()._buffList, knight, true, 13, ironWall.GetSkillName());
			Assert.Equal(def + 20, knight.unitStatus.GetStatusValue(StatusIndex.PhysicalDefence));

			PlayerTurn(p);
			foreach (Transform b in Scene.m_turnListManager.m_grid.transform)
			{
				if (b.GetComponent<TurnListButton>().unit == knight)
				{
					p.Do("BattleScene/m_turnListManager/m_grid/" + b.name + " BattleTurnListClick");
				}
			}
			p.Do("BattleScene/m_battleInfo/m_targetPanel/m_buffList/BuffInfo ClickBuffInfo");
			Assert.Contains(ironWall.GetSkillName(), p.Screen("BattleScene/m_battleInfo/m_targetPanel/m_buffList"));
			Assert.Contains(wall.ExplainBuff(), p.Screen("NoRemoveManager/PopupInfo"));
			Pass(p, () => !knight.unitStatus.GetBuffList().Exists(b => b._castSkillIndex == 13));
			Assert.Equal(def, knight.unitStatus.GetStatusValue(StatusIndex.PhysicalDefence));

			SkillInfo howl = Unit("Wolf").unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Belong1);
			float atk = knight.unitStatus.GetStatusValue(StatusIndex.PhysicalAttack);
			knight.unitStatus.AddBuff(howl.GetSkillLevelData()._buffList, knight, true, howl.GetSkillScript()._skillIndex, howl.GetSkillName());
			knight.unitStatus.AddBuff(howl.GetSkillLevelData()._buffList, knight, true, howl.GetSkillScript()._skillIndex, howl.GetSkillName());
			Assert.Equal(atk + 2 * howl.GetSkillLevelData()._buffList[0]._value, knight.unitStatus.GetStatusValue(StatusIndex.PhysicalAttack));

			// a kill stack past its maximum (+15 a kill, at most 50) adds only what the maximum leaves, and its end takes it all back
			SkillScript rage = ScriptManager.Instance.GetSkillScript(21);
			float addDamage = knight.unitStatus.GetStatusValue(StatusIndex.AddDamage);
			knight.unitStatus.AddBuff(rage._skillLevelData[1]._buffList, knight, true, 21, rage._skillName);
			for (int i = 0; i < 4; ++i)
			{
				FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.KillStart, knight.id);
			}
			Assert.Equal(addDamage + 50, knight.unitStatus.GetStatusValue(StatusIndex.AddDamage));
			Pass(p, () => !knight.unitStatus.GetBuffList().Exists(b => b._castSkillIndex == 21));
			Assert.Equal(addDamage, knight.unitStatus.GetStatusValue(StatusIndex.AddDamage));
		}
	}

	// Falls (jobs 52 and 56): a unit left with one HP or less, but above none, fights on; one that falls leaves the turn list.
	[Fact]
	public void AUnitFallsOnlyAtNoHpAndLeavesTheTurnList()
	{
		using (Play p = Battle("BattleBasic5"))
		{
			Unit knight = Start(p);
			Unit wolf = Unit("Wolf");
			wolf.SetDamage(Mathf.CeilToInt(wolf.unitStatus._currHp) - 1, knight);
			Assert.False(wolf.IsCurrState(UnitState.DEAD));
			Unit("Scarecrow").SetDamage(99999, knight);
			Until(p, () => Scene.m_turnListManager.m_grid.transform.childCount == 2, 300);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 55: Stage5's wolves come every four turns on a random enemy gen tile; the watchtower is a structure (Nexus).
	[Fact]
	public void WavesSpawnOnTheirTurns()
	{
		using (Play p = Battle("Stage5"))
		{
			Start(p, null);
			Assert.True(Unit("Watchtower").IsNexus());
			Pass(p, () => Scene.totalTurn >= 9);
			List<Unit> wolves = ObjectManager.Instance.GetUnitList().FindAll(u => u.unitStatus != null && u.unitStatus._unitScript._unitIndexName == "Wolf");
			Assert.Equal(2, wolves.Count);
			Assert.False(wolves[1]._statusSwitch._throphy);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Job 56: each end condition: the battle file's (Stage4: kill the shaman), the defaults (all enemies / all allies dead) and
	// those a quest adds (a unit dead, a total turn reached).
	[Theory]
	[InlineData("Stage4", "", "", true)]
	[InlineData("BattleBasic5", "", "", true)]
	[InlineData("BattleBasic5", "", "", false)]
	[InlineData("BattleBasic5", "UnitDead", "PlayerDefender", false)]
	[InlineData("BattleBasic5", "ReachTotalTurn", "5", false)]
	public void EachEndConditionEndsTheBattle(string stage, string lose, string param, bool victory)
	{
		using (Play p = Battle(stage))
		{
			Unit knight = Start(p, stage == "Stage4" ? null : "Tile_5_2");
			if (lose != "")
			{
				GameEndCondition condition = Util.CreateGameEndConditionClass((GameEndConditionType)Enum.Parse(typeof(GameEndConditionType), lose));
				condition.Init(param, null, null);
				Scene.AddLoseCondition(condition);
			}
			if (lose == "ReachTotalTurn")
			{
				Pass(p, Over);
				Assert.Equal(5, Scene.totalTurn);
			}
			else
			{
				List<Unit> dead = !victory ? new List<Unit> { knight } : stage == "Stage4" ? new List<Unit> { Unit("OrcShaman") }
					: ObjectManager.Instance.GetUnitList().FindAll(u => u != knight);
				foreach (Unit u in dead)
				{
					u.SetDamage(99999, victory ? knight : Unit("Wolf"));
				}
				Until(p, Over);
			}
			Assert.Equal(!victory, UserInfo.Instance.stageData.lose);
			if (stage == "Stage4")
			{
				Assert.False(Unit("OrcGuard").IsCurrState(UnitState.DEAD));
			}
		}
	}

	// Score and stars: score = attack/defence + kill/dead (+200 an enemy felled at one blow, +100 else, -200 a unit lost)
	// + turn (-3 a turn); three stars with nobody lost, two with one.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ScoreAndStarsFollowTheBattle(bool victory)
	{
		using (Play p = Battle("BattleBasic5"))
		{
			Unit knight = Start(p);
			StageData data = UserInfo.Instance.stageData;
			int kill = data.killDeadScore;
			foreach (Unit u in ObjectManager.Instance.GetUnitList().ToArray())
			{
				if (victory && u != knight)
				{
					kill += u._statusSwitch._oneKill ? 200 : 100;
				}
			}
			if (victory)
			{
				p.Do("BattleScene AllKill");
			}
			else
			{
				knight.SetDamage(99999, Unit("Wolf"));
				kill -= 200;
			}
			Until(p, () => Scene.IsCurrState(GameState.Result) && Scene.m_resultPanel.IsCompleteAppearEffect());
			Assert.Equal(kill, data.killDeadScore);
			Assert.Equal(-3 * Scene.totalTurn, data.turnScore);
			Assert.Equal(data.attackDefenceScore + kill + data.turnScore, data.score);
			Assert.Equal(victory ? 3 : 2, data.numStar);
			Assert.Equal(data.score.ToString(), Scene.m_resultPanel.m_currScoreLabel.GetText());
		}
	}

	// Job 59: the first battle's tutorial (BattleBasic5's quest) at the party's first turn: only the tile to tap takes a tap
	// (MoveTile), an end condition is added and shown, the event the town quest waits for is sent, the control comes back.
	[Fact]
	public void TutorialForcesTheFirstMoveAndAddsAnEndCondition()
	{
		using (Play p = FromTown(1))
		{
			p.Do("tap TileArray/Tile_5_2");
			p.Do("BattleScene/m_dispositionPanel CompleteDisposition");
			p.Do("tap TileArray/Tile_0_0");
			Unit knight = PlayerTurn(p);
			Assert.True(Scene.isControllLimit);
			Assert.Equal("Tile_4_2", Scene.m_inputManager.enableClickTile.name);
			p.Do("tap TileArray/Tile_3_2");
			Assert.Equal("Tile_5_2", knight.GetCurrTile().name);
			p.Do("tap TileArray/Tile_4_2");
			Until(p, () => Scene.m_endConditionPanel.IsCompleteAppearEffect());
			Assert.Contains("Ends after turn 30", p.Screen("BattleScene/m_endConditionPanel/m_loseGrid"));
			Assert.False(QuestManager.Instance.excuteQuestList[Util.ChangeFromQuestNameToQuestIndex("Unit2")].IsSatisFyCondition());
			p.Do("tap TileArray/Tile_0_0");
			Until(p, () => !Scene.isControllLimit && knight.GetCurrTile().name == "Tile_4_2");
			Assert.Null(Scene.m_inputManager.enableClickTile);
			Assert.IsType<ReachTotalTurn>(Scene.m_loseConditionList[1]);
			// the town quest "Doomfa the Mercenary" waits for the StartGame event the tutorial sends
			Assert.True(QuestManager.Instance.excuteQuestList[Util.ChangeFromQuestNameToQuestIndex("Unit2")].IsSatisFyCondition());
			Assert.Empty(Engine.Exceptions);
		}
	}
}
