/*
 * Plays the game unattended as a test bot. Outside loading and battle, Update counts down one
 * second and then evolves and levels units, fills the battle entry with fixed units and skill
 * setups, and launches the next stage whose clear reward is still unclaimed. Stages are worked
 * through one difficulty at a time, so every stage and dungeon is cleared on Normal before any is
 * tried on the next difficulty. StartStage hands control to the loading screen and battle scene,
 * whose presence pauses Update. When nothing is left to clear, the component mails a summary of
 * item use and stage entries and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;

public class AutoTestManager : FFMonoBehaviour
{
    static AutoTestManager instance = null;

    /// <summary>
    /// Countdown in seconds before the next round of automated steps; Update sets it back to 1
    /// whenever a battle scene is present.
    /// </summary>
    float m_elapsedTime = 1.0f;
    /// <summary>
    /// Eight entry slots in which 0 marks an empty slot; AddEntry fills the first 0, and StartStage
    /// saves the whole array as entry list 0 before every battle.
    /// </summary>
    int[] m_entryList = new int[8];

    /// <summary>
    /// Holds every unit index seen so far in team data; ProcessLevelUp adds newly seen units and
    /// never removes any.
    /// </summary>
    List<int> m_unitList = new List<int>();

    /// <summary>
    /// Start of the period reported by SetLog, which moves it to the moment each log is written.
    /// </summary>
    System.DateTime m_startTime = new System.DateTime();
    public static AutoTestManager Instance
    {
        get
        {
            return instance;
        }
    }
    public override void Awake()
    {
        base.Awake();

        instance = this;

        // Taken in Awake so that the first mailed log covers the run from the creation of this
        // component.
        m_startTime = System.DateTime.Now;
    }

    void Start()
    {
        // Copies the saved entry into the eight fixed slots; a shorter saved list leaves the
        // remaining slots at 0, which leaves them free for AddEntry.
        int[] entryList = UserInfo.Instance.stageData.LoadEntryList();

        for (int i = 0; i < entryList.Length; ++i)
        {
            m_entryList[i] = entryList[i];
        }
    }

    void Update()
    {
        // Nothing runs while a loading screen exists, so a stage started by StartStage is not
        // started again during its load.
        if (Loading.Instance)
        {
            return;
        }
        
        if( BattleScene.Instance )
        {
            // Because of this reset, the bot waits a full second after a battle ends before it
            // acts again.
            m_elapsedTime = 1.0f;

            return;
        }

        // Once the timer is below zero it is not reset here, so the three steps repeat every frame
        // until a loading screen or battle appears.
        m_elapsedTime -= Time.deltaTime;
        if (m_elapsedTime < 0.0f)
        {
            // An active quest in town blocks all automated steps until it is no longer started.
            if (TownScene.Instance != null && QuestManager.Instance.IsStartQuest())
            {
                return;
            }

            // The order matters: units are evolved and levelled and the entry is filled before
            // ProcessStage launches a battle with that entry.
            ProcessLevelUp();
            ProcessEntry();
            ProcessStage();
        }
    }
    

    /// <summary>
    /// Starts at most one quest per call, namely the first executing quest that passes the
    /// direct-reward check and whose conditions are met.
    /// </summary>
    void ProcessQuestPanel()
    {
        if (TownScene.Instance == null)
        {
            return;
        }

        foreach(var iter in QuestManager.Instance.excuteQuestList)
        {
            // A direct-reward quest is only considered once it is complete; any other quest goes
            // straight to the condition check.
            if (iter.Value.questScript._directProcess)
            {
                ///즉시 보상퀘스트는 비체크 
                if (!iter.Value.completeQuest)
                {
                    continue;
                }
            }

            if (!iter.Value.CheckSatisFyConditionYet())
            {
                continue;
            }

            iter.Value.StartQuest();
            break;
        }
    }

    void ProcessLevelUp()
    {
        // Every teammate is raised to the highest level the player has reached.
        int playerLevel = UserInfo.Instance.playerData.maxPlayerLevel;

        UnitSaveData playerUnitSaveData = UserInfo.Instance.teamData.GetPlayerUnitSaveData();
        // Each grade has a level threshold (grade 1 at 20, grade 2 at 30, grade 3 at 40, grade 4
        // at 50). The else-if chain evolves the player unit at most once per call, so climbing
        // several grades takes several calls.
        if (playerUnitSaveData.grade == 4 && 50 <= playerUnitSaveData.level)
        {
            UserInfo.Instance.teamData.DoEvolution(playerUnitSaveData.unitIndex);
        }
        else if (playerUnitSaveData.grade == 3 && 40 <= playerUnitSaveData.level)
        {
            UserInfo.Instance.teamData.DoEvolution(playerUnitSaveData.unitIndex);
        }
        else if (playerUnitSaveData.grade == 2 && 30 <= playerUnitSaveData.level)
        {
            UserInfo.Instance.teamData.DoEvolution(playerUnitSaveData.unitIndex);

        }
        else if (playerUnitSaveData.grade == 1 && 20 <= playerUnitSaveData.level)
        {
            UserInfo.Instance.teamData.DoEvolution(playerUnitSaveData.unitIndex);
        }

        // Adds units that joined since earlier calls, so the loop below also covers units gained
        // during the run.
        foreach (var iter in UserInfo.Instance.teamData.m_unitList)
        {
            if (m_unitList.Contains(iter.Key))
            {
                continue;
            }

            m_unitList.Add(iter.Key);
        }

        for (int i = 0; i < m_unitList.Count; ++i )
        {
            UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitList[i]);

            // Teammates use the same thresholds as the player but only for grades 1 to 3, and each
            // teammate also evolves at most once per call.
            if (unitData.grade == 3 && 40 <= unitData.level)
            {
                UserInfo.Instance.teamData.DoEvolution(unitData.unitIndex);
            }
            else if (unitData.grade == 2 && 30 <= unitData.level)
            {
                UserInfo.Instance.teamData.DoEvolution(unitData.unitIndex);

            }
            else if (unitData.grade == 1 && 20 <= unitData.level)
            {
                UserInfo.Instance.teamData.DoEvolution(unitData.unitIndex);
            }

            // Levels run upward from the unit's current level to the player level, one step at a
            // time; a unit already at the player level is left alone.
            int currLevel = unitData.level;
            if (playerLevel == currLevel)
            {
                continue;
            }

            // Each step pays for the level being left: gold drops by 4 × that level's _unitExp and
            // soul by 1 ×. Example: a unit at level 10 with the player at 12 is charged the table
            // entries for 10 and 11, and two UnitLevelUp events are sent, carrying 10 and 11.
            for (; playerLevel != currLevel; ++currLevel )
            {
                LevelExpTable levelExpTable = ScriptManager.Instance.GetLevelExpTable(currLevel);
                UserInfo.Instance.invenData.gold -= levelExpTable._unitExp * 4;
                UserInfo.Instance.invenData.soul -= levelExpTable._unitExp;
                UserInfo.Instance.teamData.LevelUp(unitData.unitIndex);

                object[] param = new object[2];

                param[0] = unitData.unitIndex;
                param[1] = currLevel;
                // The event carries the unit index and the level the unit had before this step.
                FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.UnitLevelUp, param);
            }
        }
    }
    /// <summary>
    /// Handles each named unit in a fixed order. A unit that AddEntry newly places in the entry
    /// gets two chosen skills in Select1 and Select2, then four strengthenings on each of
    /// Select1–Select2 and Belong1–Belong5. Units that are not owned, or are already in the entry,
    /// are skipped, so each setup runs only once per unit over the whole run.
    /// </summary>
    void ProcessEntry()
    {
        int unitIndex = 0;

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("Medel");
        if( AddEntry(unitIndex))
        {
            // Skills are learned before the strengthen loops, so the strengthening applies to
            // these skills; the Belong slots are strengthened without learning anything into them.
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select1, Util.ChangeFromSkillNameToSkillIndex("DefenderActive1"));
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select2, Util.ChangeFromSkillNameToSkillIndex("DefenderActive4"));
            // Four strengthen calls per slot; each slot has its own loop.
            for ( int i = 0; i < 4; ++i )
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select2);
            }

            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong1);
            }
			for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong2);
            }

            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong3);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong4);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong5);
            }

            // The player unit's three active skills are learned and strengthened here, inside
            // Medel's branch, so this happens only on the call that first adds Medel to the entry.
            unitIndex = UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex;
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select1, Util.ChangeFromSkillNameToSkillIndex("AttackerActive1"));
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select2, Util.ChangeFromSkillNameToSkillIndex("AttackerActive2"));
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select3, Util.ChangeFromSkillNameToSkillIndex("AttackerActive5"));
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select2);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select3);
            }

            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong2);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong3);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong4);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong5);
            }
        }

        // The remaining units follow the same pattern of two learned skills and four
        // strengthenings on Select1–Select2 and Belong1–Belong5; Darin and Sara get the same two
        // skills.
        unitIndex = Util.ChangeFromUnitNameToUnitIndex("Doomfa");
        if (AddEntry(unitIndex))
        {
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select1, Util.ChangeFromSkillNameToSkillIndex("AttackerActive1"));
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select2, Util.ChangeFromSkillNameToSkillIndex("AttackerActive5"));
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select2);
            }

            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong2);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong3);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong4);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong5);
            }
        }

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("Mars");
        if (AddEntry(unitIndex))
        {
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select1, Util.ChangeFromSkillNameToSkillIndex("StartPassive22"));
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select2, Util.ChangeFromSkillNameToSkillIndex("StartPassive17"));
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select2);
            }

            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong2);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong3);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong4);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong5);
            }
        }

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("Adel");
        if (AddEntry(unitIndex))
        {
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select1, Util.ChangeFromSkillNameToSkillIndex("HealerActive5"));
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select2, Util.ChangeFromSkillNameToSkillIndex("HealerActive3"));
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select2);
            }

            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong2);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong3);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong4);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong5);
            }
        }

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("Sindy");
        if (AddEntry(unitIndex))
        {
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select1, Util.ChangeFromSkillNameToSkillIndex("RangerActive5"));
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select2, Util.ChangeFromSkillNameToSkillIndex("RangerActive6"));
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select2);
            }

            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong2);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong3);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong4);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong5);
            }
        }

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("Darin");
        if (AddEntry(unitIndex))
        {
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select1, Util.ChangeFromSkillNameToSkillIndex("MagicianActive5"));
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select2, Util.ChangeFromSkillNameToSkillIndex("MagicianActive7"));
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select2);
            }

            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong2);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong3);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong4);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong5);
            }
        }

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("Sara");
        if (AddEntry(unitIndex))
        {
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select1, Util.ChangeFromSkillNameToSkillIndex("MagicianActive5"));
            UserInfo.Instance.teamData.LearnSkill(unitIndex, SkillSlotIndex.Select2, Util.ChangeFromSkillNameToSkillIndex("MagicianActive7"));
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Select2);
            }

            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong1);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong2);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong3);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong4);
            }
            for (int i = 0; i < 4; ++i)
            {
                UserInfo.Instance.teamData.StrengthenSkill(unitIndex, SkillSlotIndex.Belong5);
            }
        }
    }

    /// <summary>
    /// Chooses the next battle. For each difficulty from Normal upward, story stages and then six
    /// dungeons are checked in a fixed order. The first one with no completion record, or with its
    /// clear reward unclaimed at that difficulty, is started, and the method returns at once.
    /// </summary>
    void ProcessStage()
    {
        // The loop stops before value 5, which covers the five _difficultData entries that SetLog
        // reports as Normal to Ohmygod.
        for (StageDifficult i = StageDifficult.Normal; (int)i < 5; ++i)
        {
            int stageIndex = 0;
            CompleteStageSaveData completeStageData = null;
            // Tries Stage1 to Stage39 in order, skipping 25, 36 and 38. Example: if Stage1–Stage3
            // have their Normal rewards claimed and Stage4 has no record, Stage4 starts on Normal.
            for (int j = 1; j < 40; ++j)
            {
                if( j == 25 || j == 36 || j == 38)
                {
                    continue;
                }
                stageIndex = Util.ChangeFromStageNameToStageIndex(string.Format("Stage{0}", j));
                completeStageData = UserInfo.Instance.stageData.GetCompleteStageInfo(stageIndex);
                // A null record is treated like an unclaimed reward, and the stage starts at the
                // current difficulty.
                if (completeStageData == null)
                {
                    StartStage(stageIndex, i);
                    return;
                }

                if (completeStageData._difficultData[(int)i]._recieveClearReward == false )
                {
                    StartStage(stageIndex, i);
                    return;
                }
            }

            ///황금던전
            stageIndex = Util.ChangeFromStageNameToStageIndex(string.Format("GoldDungeon") );
            // Once every story stage at a difficulty is done, each dungeon is checked the same way
            // before the loop moves on to the next difficulty.
            completeStageData = UserInfo.Instance.stageData.GetCompleteStageInfo(stageIndex);
            if (completeStageData == null)
            {
                StartStage(stageIndex, i);
                return;
            }

            if (completeStageData._difficultData[(int)i]._recieveClearReward == false)
            {
                StartStage(stageIndex, i);
                return;
            }

            ///아이템 던전
            stageIndex = Util.ChangeFromStageNameToStageIndex( string.Format("ItemDungeon") );
            completeStageData = UserInfo.Instance.stageData.GetCompleteStageInfo(stageIndex);
            if (completeStageData == null)
            {
                StartStage(stageIndex, i);
                return;
            }

            if (completeStageData._difficultData[(int)i]._recieveClearReward == false)
            {
                StartStage(stageIndex, i);
                return;
            }

            ///영혼 던전
            stageIndex = Util.ChangeFromStageNameToStageIndex( string.Format("SoulDungeon") );
            completeStageData = UserInfo.Instance.stageData.GetCompleteStageInfo(stageIndex);
            if (completeStageData == null)
            {
                StartStage(stageIndex, i);
                return;
            }

            if (completeStageData._difficultData[(int)i]._recieveClearReward == false)
            {
                StartStage(stageIndex, i);
                return;
            }

            ///미스트 아지트
            stageIndex = Util.ChangeFromStageNameToStageIndex( string.Format("MystHideout") );
            completeStageData = UserInfo.Instance.stageData.GetCompleteStageInfo(stageIndex);
            if (completeStageData == null)
            {
                StartStage(stageIndex, i);
                return;
            }

            if (completeStageData._difficultData[(int)i]._recieveClearReward == false)
            {
                StartStage(stageIndex, i);
                return;
            }

            ///미스트 본부
            stageIndex = Util.ChangeFromStageNameToStageIndex(string.Format("MystOffice"));
            completeStageData = UserInfo.Instance.stageData.GetCompleteStageInfo(stageIndex);
            if (completeStageData == null)
            {
                StartStage(stageIndex, i);
                return;
            }

            if (completeStageData._difficultData[(int)i]._recieveClearReward == false)
            {
                StartStage(stageIndex, i);
                return;
            }

            ///미스트 통신사령부
            stageIndex = Util.ChangeFromStageNameToStageIndex(string.Format("MystHeadOffice"));
            completeStageData = UserInfo.Instance.stageData.GetCompleteStageInfo(stageIndex);
            if (completeStageData == null)
            {
                StartStage(stageIndex, i);
                return;
            }

            if (completeStageData._difficultData[(int)i]._recieveClearReward == false)
            {
                StartStage(stageIndex, i);
                return;
            }
        }

        // Reached only when every listed stage and dungeon has its clear reward at all five
        // difficulties; disabling the component stops Update, so the bot halts after mailing the
        // log.
        SetLog();
        enabled = false;
    }

    /// <summary>
    /// Prepares the shared stage data and then opens the loading screen that leads into the battle
    /// scene.
    /// </summary>
    void StartStage(int stageIndex, StageDifficult difficult )
    {
        ///<TeamData>
        UserInfo.Instance.stageData.SaveEntryList(0, m_entryList);

        ///<StageData>
        UserInfo.Instance.stageData.stageScript = ScriptManager.Instance.GetStageScript(stageIndex);
        // lose is cleared so that the new battle does not start with a defeat flag left over from
        // the previous one.
        UserInfo.Instance.stageData.lose = false;

        ///난이도설정
        ChanceManager.Instance.SetDungeonDifficult(difficult);

        ///<PlayerData>
        UserInfo.Instance.playerData.numBattle++;
        // numBattle and the EnterStage record supply the battle total and the per-difficulty
        // counts that SetLog mails.
        UserInfo.Instance.playerData.EnterStage(stageIndex, difficult);

        ///배틀 씬
        ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
        // The Loading prefab is cloned first so that Loading.Instance exists here; while it
        // exists, Update also stays paused.
        Loading.Instance.loadingScene = "BattleScene";
    }
    //-------------------------
    public void SetLog()
    {
        // When there is no used-item list, no log is built and nothing is mailed.
        List<int> indexList = UserInfo.Instance.playerData.GetUseItemList();
        if (indexList == null)
        {
            return;
        }

        string log = string.Empty;

        ///<시간>
        log += string.Format("StartTime = {0}, {1}시 {2}분 {3}초\n", m_startTime.Date, m_startTime.Hour, m_startTime.Minute, m_startTime.Second);
        // The start time moves to now, so this value is printed as EndTime and the next log starts
        // from it.
        m_startTime = System.DateTime.Now;

        log += string.Format("EndTime = {0}, {1}시 {2}분 {3}초\n", m_startTime.Date, m_startTime.Hour, m_startTime.Minute, m_startTime.Second);

        ///<아이템 사용정보>
        log += string.Format("ItemInfo\n\n");
        for (int i = 0; i < indexList.Count; i++)
        {
            ItemScript itemScript = ScriptManager.Instance.GetItemScript(indexList[i]);
            int numUse = UserInfo.Instance.playerData.GetUseItem(indexList[i]);
            int gain = UserInfo.Instance.playerData.GetGainItem(indexList[i]);

            // The remaining count is 0 when the item has no inventory entry.
            int numNow = 0;
            InvenSaveData invenData = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(indexList[i]);
            if (invenData != null)
            {
                numNow = invenData.num;
            }

            log += string.Format("Item={0}, Gain={1}, Use={2}, remain={3}\n", itemScript._itemName, gain, numUse, numNow);
        }



        ///<스테이지 정보>
        log += string.Format("StageInfo\n\n");
        log += string.Format("Battle = total {0}, victory={1}, lose={2}\n\n", UserInfo.Instance.playerData.numBattle,
                                                                           UserInfo.Instance.playerData.numVictory,
                                                                           UserInfo.Instance.playerData.numLose);
        List<int> stageList = UserInfo.Instance.playerData.LoadEnterStageList();
        for (int i = 0; i < stageList.Count; ++i)
        {
            StageScript stageScript = ScriptManager.Instance.GetStageScript(stageList[i]);
            // Indices 0 to 4 are read, one count per difficulty, so each returned array must hold
            // at least five entries.
            int[] difficultData = UserInfo.Instance.playerData.LoadEnterStage(stageList[i]);
            log += string.Format("Stage Name={0}, Normal={1}, Hard={2}, Hell={3}, Impossible={4}, Ohmygod={5}\n",
                                    stageScript._stageName,
                                    difficultData[0],
                                    difficultData[1],
                                    difficultData[2],
                                    difficultData[3],
                                    difficultData[4]);
        }

        var mail = new System.Net.Mail.MailMessage();
        mail.From = new System.Net.Mail.MailAddress("autotest@mail.example");
        mail.To.Add("autotest@mail.example");
        mail.Subject = "DebugLog";
        mail.Body = ( log );

        // The log is sent over SMTP on port 587 with SSL enabled.
        var SmtpServer = new System.Net.Mail.SmtpClient("smtp.gmail.com");
        SmtpServer.Port = 587;
        SmtpServer.Credentials = new System.Net.NetworkCredential("autotest@mail.example", "YOUR_SMTP_PASSWORD") as ICredentialsByHost;
        SmtpServer.EnableSsl = true;
        // Setting this callback on ServicePointManager affects the whole process; it accepts a
        // server certificate only when there are no SSL policy errors. Send is synchronous, so the
        // frame waits until the mail is handed over or an exception is thrown.
        ServicePointManager.ServerCertificateValidationCallback = delegate(System.Object s, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
        SmtpServer.Send(mail);
    }


    /// <summary>
    /// Returns false when the unit is not in team data or is already in the entry; otherwise it
    /// writes the unit into the first slot holding 0.
    /// </summary>
    public bool AddEntry(int unitIndex)
    {
        UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
        if (unitSaveData == null)
        {
            return false;
        }

        for (int i = 0; i < m_entryList.Length; ++i)
        {
            if (m_entryList[i] == unitIndex)
            {
                return false;
            }
        }

        for (int i = 0; i < m_entryList.Length; ++i)
        {
            if (m_entryList[i] != 0)
            {
                continue;
            }

            m_entryList[i] = unitIndex;
            break;
        }
        return true;
    }
}
