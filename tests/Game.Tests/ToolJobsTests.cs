using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

// Jobs 66-71: the editor tools run from the player (LoginScene's managers, then the tool scene); each saves under
// GAME_ASSETS_DIR (Application.dataPath) and the game's own loader reads the saved file back.
public class ToolJobsTests
{
	// A tool scene run on a copy of the game's Resources in a folder of its own, its saves (GAME_ASSETS_DIR) going there.
	sealed class ToolRun : IDisposable
	{
		public readonly Play Play;
		readonly string m_root, m_source;

		public ToolRun(string scene)
		{
			m_source = Engine.SourceRoot;
			m_root = Path.Combine(Path.GetTempPath(), "tool-test-" + Guid.NewGuid().ToString("N"));
			string from = Path.Combine(m_source, "Assets/Resources");
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(m_root, "Assets/Resources", Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			Engine.SourceRoot = m_root;
			Environment.SetEnvironmentVariable("GAME_ASSETS_DIR", Path.Combine(m_root, "Assets"));
			Play = new Play(scene);
		}

		public string Do(string command)
		{
			return Play.Do(command);
		}

		public void Dispose()
		{
			Play.Dispose();
			Environment.SetEnvironmentVariable("GAME_ASSETS_DIR", null);
			Engine.SourceRoot = m_source;
			Directory.Delete(m_root, true);
		}
	}

	static void DoAll(ToolRun run, params string[] commands)
	{
		foreach (string command in commands)
		{
			Assert.Equal("", run.Do(command));
		}
	}

	[Fact]
	public void UnitToolEditsCopiesRemovesAndSavesUnitScriptList()
	{
		using (ToolRun run = new ToolRun("UTScene"))
		{
			DoAll(run,
				"UTScene LoadButton",
				"UTScene/m_loadPanel/m_buttolList/Darin OnClick",
				"type UTScene/m_unitInfo/m_aiTypeList HealerAI",
				"type UTScene/m_unitInfo/m_genderList Woman",
				"UTScene/m_unitInfo SaveData",
				"type UTScene/m_skillInfo/m_currGradeList 2",
				"UTScene/m_skillInfo ChangeGrade",
				// the first empty slot of grade 2 (LeaderSkill) gets a skill; ChangeGrade keeps it
				"UTScene/m_skillInfo/0 OnClick",
				"UTScene/m_skillInfo/m_selectPanel/m_buttolList/MagicianActive3 OnClick",
				"UTScene/m_skillInfo ChangeGrade",
				"UTScene CopyButton",
				"type UTScene/m_addPanel/m_unitIndexNameInput DarinCopy",
				"UTScene/m_addPanel OKButton",
				"UTScene LoadButton",
				"UTScene/m_loadPanel/m_buttolList/Scarecrow OnClick",
				"UTScene RemoveButton",
				"UTScene SaveButton");
			Assert.Empty(Engine.Exceptions);
			int count = ScriptManager.Instance.GetUnitScriptList().Count;
			int copyIndex = UTScene.Instance.GetUnitData("DarinCopy")._unitIndex;
			Assert.False(ScriptManager.Instance.GetUnitScriptList().ContainsKey(copyIndex));

			// the game started again reads the saved list
			using (run.Play.Restart())
			{
				int skill = ScriptManager.Instance.GetSkillScriptBySkillIndexName("MagicianActive3")._skillIndex;
				Assert.Equal(count, ScriptManager.Instance.GetUnitScriptList().Count);
				Assert.Null(ScriptManager.Instance.GetUnitScriptByUnitIndexName("Scarecrow"));
				foreach (string name in new[] { "Darin", "DarinCopy" })
				{
					UnitScript unit = ScriptManager.Instance.GetUnitScriptByUnitIndexName(name);
					Assert.Equal(AiType.HealerAI, unit._aiType);
					Assert.Equal(Gender.Woman, unit._gender);
					Assert.Equal(skill, unit._gradeScript[1]._skillIndex[(int)SkillSlotIndex.LeaderSkill]);
				}
				Assert.Equal(copyIndex, ScriptManager.Instance.GetUnitScriptByUnitIndexName("DarinCopy")._unitIndex);
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	[Fact]
	public void ItemToolEditsAddsRemovesAndSavesItemScriptList()
	{
		using (ToolRun run = new ToolRun("ITScene"))
		{
			DoAll(run,
				"ITScene LoadButton",
				"ITScene/m_loadPanel/m_buttolList/BlackRune OnClick",
				"type ITScene/m_itemInfo/m_priceList 777",
				"ITScene/m_itemInfo/m_enableSellToggle OnClick",
				"ITScene/m_itemInfo SaveData",
				"ITScene AddButton",
				"type ITScene/m_addPanel/m_indexNameInput NewRune",
				"ITScene/m_addPanel OKButton",
				"type ITScene/m_itemInfo/m_itemTypeList Rune",
				"type ITScene/m_itemInfo/m_dropTypeList Grade1",
				"type ITScene/m_itemInfo/m_priceList 50",
				"ITScene/m_itemInfo SaveData",
				"ITScene LoadButton",
				"ITScene/m_loadPanel/m_buttolList/VipTicket OnClick",
				"ITScene RemoveButton",
				"ITScene SaveButton");
			Assert.Empty(Engine.Exceptions);

			int count = ScriptManager.Instance.GetItemScriptList().Count;
			using (run.Play.Restart())
			{
				ScriptManager scripts = ScriptManager.Instance;
				Assert.Equal(count, scripts.GetItemScriptList().Count);
				Assert.Equal(777, scripts.GetItemScriptByIndexName("BlackRune")._price);
				Assert.False(scripts.GetItemScriptByIndexName("BlackRune")._enableSell);
				ItemScript added = scripts.GetItemScriptByIndexName("NewRune");
				Assert.Equal(ItemType.Rune, added._itemType);
				Assert.Equal(ItemDropType.Grade1, added._dropType);
				Assert.Equal(50, added._price);
				Assert.Contains(added, scripts.GetItemListByType(ItemType.Rune));
				Assert.Null(scripts.GetItemScriptByIndexName("VipTicket"));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	[Fact]
	public void SkillDirectionToolEditsPlaysAndSavesADirection()
	{
		const string C = "SDToolControllerPanel";
		using (ToolRun run = new ToolRun("SDToolScene"))
		{
			DoAll(run,
				"SDToolScene Load",
				"SDToolScene/m_loadFilePanel/m_grid/Slash OnClick",
				"type " + C + "/m_effectSlider 0.5",
				C + " AddEffect",
				C + "/m_effectSettingPanel EffectSelect",
				C + "/m_effectSettingPanel/m_effectListGrid/Cast01 OnClick",
				C + "/m_effectSettingPanel SelectAttacker",
				C + " AddSound",
				C + "/m_soundSettingPanel ShowSoundList",
				C + "/m_soundSettingPanel/m_soundListGrid/Bow OnClick",
				C + "/m_soundSettingPanel SelectSound",
				C + " EndSound",
				C + " AddEvent",
				C + "/m_eventSettingPanel SelectDefenderEvent",
				C + "/m_eventSettingPanel/m_eventListGrid/KnockBack OnClick",
				C + " EndEvent",
				C + " AddLTrail",
				// the first event (AttackTag at 0.4) moves to 0.7, the first sound (Slash) goes
				"type " + C + "/m_effectSlider 0.7",
				C + "/m_eventSlider/EventSlider ClickEdit",
				C + "/m_soundSlider/EventSlider ClickDelete");
			Assert.Single(GameObject.Find(C + "/m_soundSlider").GetComponentsInChildren<DirectionInfo>());

			// played on the two units: the timeline runs, then stops
			DoAll(run, C + " PlayButton", "frames 10");
			Assert.True(SDToolControllerPanel.Instance.m_play);
			Assert.InRange(SDToolControllerPanel.Instance.m_effectSlider.value, 0.1f, 1f);
			DoAll(run, C + " PlayButton", "SDToolScene Save");
			Assert.False(SDToolControllerPanel.Instance.m_play);
			Assert.Empty(Engine.Exceptions);

			// a battle's skill direction reads the saved timeline
			List<string> saved = new List<string>();
			using (Play game = run.Play.Restart())
			{
				game.Do("load BattleScene");
				List<Unit> units = ObjectManager.Instance.GetUnitList();
				SkillManager.Instance.SetSkill(units[0], units[1]);
				SkillDirectionManager.Instance.SetDirection("Slash");
				foreach (DirectionBasic d in SkillDirectionManager.Instance.m_directionList)
				{
					saved.Add(string.Format("{0} {1}{2}", d.GetValue(), d.GetDirectionIndex(), d is EffectDirection e ? " " + e.m_effectName + " " + e.m_attachIndex
						: d is SoundDirection s ? " " + s.m_soundName : d is EventDirection v ? " " + v.m_attackerEventName + "/" + v.m_defenderEventName : ""));
				}
				Assert.Empty(Engine.Exceptions);
			}
			Assert.Equal(new[] { "0.1 RTrail", "0.4 Effect Hit01 Defender", "0.7 Event AttackTag/", "0.5 Effect Cast01 Attacker", "0.5 Sound Bow",
				"0.5 Event /KnockBack", "0.5 LTrail" }, saved);
		}
	}

	// Job 68: a JumpAttack timeline plays to its end (Play first ends its marks, the jump's too before it ever started).
	[Fact]
	public void SkillDirectionToolPlaysAJumpAttack()
	{
		using (Play p = new Play("SDToolScene"))
		{
			p.Do("SDToolScene Load");
			p.Do("SDToolScene/m_loadFilePanel/m_grid/AttackerActive4 OnClick");
			p.Do("SDToolControllerPanel PlayButton");
			Assert.True(SDToolControllerPanel.Instance.m_play);
			p.Do("frames 60");
			Assert.False(SDToolControllerPanel.Instance.m_play);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void AchievementToolEditsStepsAndRewardsAndSavesAchiveScriptList()
	{
		const string Row = "AchiveToolScene/m_achiveInfo/m_achiveGrid/AchiveListObject";
		using (ToolRun run = new ToolRun("AchiveToolScene"))
		{
			DoAll(run,
				"type AchiveToolScene/m_achiveInfo/m_achiveIndexList StoryClear",
				"AchiveToolScene/m_achiveInfo ChangeAchive",
				"AchiveToolScene AddButton",
				"type " + Row + "/m_numInput 2",
				"type " + Row + "/m_goldInput 5000",
				"type " + Row + "/m_soulInput 10",
				Row + " ShowItemList",
				"AchiveToolScene/m_achiveItemLoadPanel/m_buttolList/BlackRune OnClick",
				"type " + Row + "/m_numItemInput 3",
				Row + " AddClearItem",
				Row + " ShowQuestList",
				"AchiveToolScene/m_achiveQuestLoadPanel/m_buttolList/3 OnClick",
				"AchiveToolScene SaveButton");
			Assert.Empty(Engine.Exceptions);

			using (run.Play.Restart())
			{
				List<AchiveList> steps = ScriptManager.Instance.GetAchiveScript(AchiveIndex.StoryClear)._listAchive;
				Assert.Equal(3, steps.Count);
				Assert.Equal(2, steps[0]._num);
				Assert.Equal(3, steps[0]._questIndex);
				Assert.Equal(5000, steps[0]._clearReward.GetItemNum(Item("Gold")));
				Assert.Equal(10, steps[0]._clearReward.GetItemNum(Item("Soul")));
				Assert.Equal(3, steps[0]._clearReward.GetItemNum(Item("BlackRune")));
				Assert.Equal(6, steps[1]._num);
				Assert.Equal(0, steps[2]._num);
				Assert.Equal(2, ScriptManager.Instance.GetAchiveScript(AchiveIndex.TutorialClear)._listAchive.Count);
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	[Fact]
	public void BattleMapToolChangesTilesAndObjectsAndSavesAMap()
	{
		const string Tiles = "BattleMapTool/m_tileListObject/";
		using (ToolRun run = new ToolRun("BattleMapTool"))
		{
			DoAll(run,
				"BattleMapTool LoadButton",
				"BattleMapTool/m_loadPanel/m_buttonList/Stage4 OnClick",
				// a second tap on the chosen tile opens its menu
				"tap " + Tiles + "Tile_2_3",
				"tap " + Tiles + "Tile_2_3",
				"BattleMapTool/m_tilePopUpMenu AddLevel",
				"BattleMapTool/m_tileButtonGrid/Water01 ButtonClick",
				"tap " + Tiles + "Tile_2_4",
				"BattleMapTool/m_tileButtonGrid/Water01 ButtonClick",
				"tap " + Tiles + "Tile_3_4",
				"tap " + Tiles + "Wall01",
				"tap " + Tiles + "Wall01",
				"BattleMapTool/m_objectPopUpMenu RotateObject",
				"BattleMapTool SaveButton");
			Assert.Empty(Engine.Exceptions);

			// the Stage4 battle lays out the saved map
			using (Play game = run.Play.Restart())
			{
				UserInfo.Instance.FirstSettingAfterPlay();
				UserInfo.Instance.stageData.stageScript = ScriptManager.Instance.GetStageScriptByIndexName("Stage4");
				game.Do("load BattleScene");
				TileManager map = TileManager.Instance;
				Assert.Equal(MapTerrain.Water01, map.GetTile(2, 3).terrain);
				Assert.Equal(1, map.GetTile(2, 3).level);
				Assert.Equal(MapTerrain.Water01, map.GetTile(2, 4).terrain);
				Assert.Equal(0, map.GetTile(2, 4).level);
				Assert.Equal(MapTerrain.Brick01, map.GetTile(3, 4).terrain);
				Assert.Equal(1, map.GetTile(3, 2).level);
				Assert.Equal(map.GetTile(8, 3), map.GetPlayerGenList()[0]);
				Assert.Equal(90f, GameObject.Find("Wall01").transform.eulerAngles.z, 3);
				Assert.Empty(Engine.Exceptions);
			}
		}
	}

	// Without a loaded direction, a map name or a unit name the tools save and add nothing.
	[Fact]
	public void ToolsSaveAndAddNothingWithoutAName()
	{
		using (ToolRun run = new ToolRun("SDToolScene"))
		{
			DateTime before = LastWrite();
			DoAll(run, "SDToolScene Save", "load BattleMapTool", "BattleMapTool NewButton", "BattleMapTool SaveButton", "load UTScene",
				"UTScene AddButton", "UTScene/m_addPanel OKButton");
			Assert.Equal(before, LastWrite());
			Assert.Equal(ScriptManager.Instance.GetUnitScriptList().Count, UTScene.Instance.GetUnitdataList().Count);
			Assert.Empty(Engine.Exceptions);
		}
	}

	static DateTime LastWrite()
	{
		DateTime last = DateTime.MinValue;
		foreach (string file in Directory.GetFiles(Application.dataPath, "*", SearchOption.AllDirectories))
		{
			DateTime t = File.GetLastWriteTimeUtc(file);
			last = t > last ? t : last;
		}
		return last;
	}

	[Fact]
	public void StageToolSurelyDropListShowsAddsRemovesAndGivesBackTheStagesList()
	{
		using (ToolRun run = new ToolRun("StageToolSurelyItemInfo"))
		{
			StageToolSurelyItemInfo panel = GameObject.Find("StageToolSurelyItemInfo").GetComponent<StageToolSurelyItemInfo>();
			List<ItemDropType> list = ScriptManager.Instance.GetStageScriptByIndexName("Stage1")._stageReward[(int)StageDifficult.Impossible]._surelyDropItemList;
			Assert.Equal(new[] { ItemDropType.Grade3 }, list);
			panel.ShowData(list);
			DoAll(run,
				"type StageToolSurelyItemInfo/m_dropTypeList HighSoulStone",
				"StageToolSurelyItemInfo AddSurelyDropItem",
				"StageToolSurelyItemInfo/m_itemGrid/DungeonDropInfo RemoveItemData");
			Assert.Contains("HighSoulStone 100%", run.Play.Screen("StageToolSurelyItemInfo/m_itemGrid"));

			List<ItemDropType> edited = new List<ItemDropType>();
			panel.SetData(edited);
			Assert.Equal(new[] { ItemDropType.HighSoulStone }, edited);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
