/*
 * Tracks every live battle unit and hands out pooled unit objects and integer IDs for them. A unit
 * spawned through AddUnit takes a pooled object (structure units come from a separate pool) and a
 * free ID, goes into the live list, joins the turn list and is announced with a Gen event.
 * RemoveObject reverses this: it frees the tile, returns the ID, deactivates the object and puts
 * it back in its pool. Team counters rise on spawn and fall on DeadEnd events, and drive the
 * all-player-dead and all-enemy-dead messages. CreateUnitPool should run before spawning so most
 * units come from prebuilt inactive objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectManager : FFMonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has awoken.
    /// </summary>
    static ObjectManager instance;
    /// <summary>
    /// Player count is not raised by AddUnit; it changes only through AddNumPlayerTeam and falls on
    /// DeadEnd events.
    /// </summary>
    public int m_numPlayerTeam = 0;
    public int m_numNpcTeam = 0;
    public int m_numEnemyTeam = 0;

    /// <summary>
    /// Exclusive upper bound for IDs: Awake fills the free list with 1 through 499, so 499 IDs
    /// exist at once and 0 is never issued.
    /// </summary>
    int m_maxId = 500;
    List<Unit> m_unitList = new List<Unit>();
    /// <summary>
    /// Free IDs. Issued from the front and returned to the back, so a freed ID is reused only after
    /// every ID already waiting ahead of it.
    /// </summary>
    List<int> m_idList = new List<int>();
    /// <summary>
    /// Scratch list for random unit selection in AddUnit(GenInfo, Tile); it is cleared after each
    /// pick and holds nothing between calls.
    /// </summary>
    List<UnitScript> m_randomGenList = new List<UnitScript>();
    
    //******** insPool
    List<Unit>          m_unitPool          = new List<Unit>();
    /// <summary>
    /// Objects currently checked out from either the unit pool or the nexus pool;
    /// ReturnUnitInstance uses it to reject objects that were never handed out.
    /// </summary>
    List<Unit>          m_useUnitPool       = new List<Unit>();
    /// <summary>
    /// Inactive structure objects built from the "Nexus" prefab, kept apart from ordinary unit
    /// objects.
    /// </summary>
    List<Unit>          m_nexusPool         = new List<Unit>();
    
    public static ObjectManager Instance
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
        // Starts at 1, so the first units spawned get IDs 1, 2, 3 in order.
        for (int i = 1; i < m_maxId; i++)
        {
            m_idList.Add(i);
        }
    }

    //Battle on Frame
    public void UpdateFrame()
    {
        // Indexes by count on each pass, so units added during the loop are also updated in this
        // frame.
        for (int i = 0; i < m_unitList.Count; i++)
        {
            m_unitList[i].UpdateFrame();
        }
    }

    public void AfterUpdateFrame()
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            m_unitList[i].AfterUpdateFrame();
        }
    }

    /// <summary>
    /// When any of the three categories is set, the fixed unit index in info is ignored and a unit
    /// is drawn at random from the combined script lists of all three categories; otherwise
    /// info._unitIndex is used directly.
    /// </summary>
    public Unit AddUnit(GenInfo info, Tile genTile)
    {
        int newUnitIndex = info._unitIndex;
        if (UnitCategory1.None != info._unitcategory1 ||
             UnitCategory1.None != info._unitcategory2 ||
                 UnitCategory1.None != info._unitcategory3)
        {
            List<UnitScript> list = ScriptManager.Instance.GetUnitScriptListByCategory(info._unitcategory1);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // A script listed under more than one of the categories is added once per
                    // category, which raises its chance of being picked.
                    m_randomGenList.Add(list[i]);
                }
            }
            list = ScriptManager.Instance.GetUnitScriptListByCategory(info._unitcategory2);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    m_randomGenList.Add(list[i]);
                }
            }
            list = ScriptManager.Instance.GetUnitScriptListByCategory(info._unitcategory3);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    m_randomGenList.Add(list[i]);
                }
            }
            // The int overload of Random.Range excludes its upper bound. For example, with 2
            // scripts in one category and 3 in another the pool holds 5 entries, and the result is
            // 0 to 4.
            int random = UnityEngine.Random.Range(0, m_randomGenList.Count);
            if (random >= m_randomGenList.Count)
            {
                UnityEngine.Debug.Log("Random이 이상하다. 반드시 확인 필요!!");
                random = m_randomGenList.Count - 1;
            }
            newUnitIndex = m_randomGenList[random]._unitIndex;
            m_randomGenList.Clear();
        }
        // Grade, level, team and AI come from info no matter which unit index was chosen above.
        Unit unit = AddUnit(newUnitIndex, genTile, info._grade, info._level, info._teamIndex, info._aiKind);
        unit.autoPlayer = info._auto;
        unit._statusSwitch._throphy = info._throphy;
        return unit;
    }

    /// <summary>
    /// Spawns one unit on genTile, then registers it with the turn list and broadcasts a Gen event
    /// carrying its new ID, team and unit index.
    /// </summary>
    public Unit AddUnit(int unitIndex, Tile genTile, int grade, int level, TeamIndex teamIndex, AiType changeAiType)
    {
        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);
        Unit unit = null;
        // Structure units need the Nexus prefab, so they are drawn from the nexus pool instead of
        // the ordinary unit pool.
        if (unitScript._unitType == UnitType.Structure)
        {
            unit = GetNexusInstance();
        }
        else
        {
            unit = GetUnitInstance();
        }
        unit.Init(unitIndex, genTile, grade, level, teamIndex);
        // The ID is assigned after Init, so anything Init does runs before the unit has its ID.
        unit.id = Instance.idGenerate;
        m_unitList.Add(unit);
        // AiType.Default keeps whatever AI Init set up; any other value replaces it.
        if (changeAiType != AiType.Default)
        {
            unit.ChangeAI(changeAiType);
        }
        
        BattleScene.Instance.m_turnListManager.AddUnit(unit);
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.Gen, unit.id, teamIndex, unitIndex);
        // NPC spawns raise the NPC count and every other non-player team raises the enemy count.
        // Player spawns are counted separately through AddNumPlayerTeam.
        if (unit.GetTeamIndex() != TeamIndex.PLAYER)
        {
            if (unit.GetTeamIndex() == TeamIndex.NPC)
            {
                m_numNpcTeam += 1;
            }
            else// ENEMY, ENEMYNPC
            {
                m_numEnemyTeam += 1;
            }
        }
        return unit;
    }

    //All Release
    public void RemoveObject(Unit unit)
    {
        if (unit.GetCurrTile())
        {
            unit.GetCurrTile().UseTile(null, false);
        }
        unit.Release();
        idReturn = unit.id;
        unit.gameObject.SetActive(false);
        ReturnUnitInstance(unit);
        m_unitList.Remove(unit);
    }

    /// <summary>
    /// Returns the live list itself, not a copy, so callers see later additions and removals.
    /// </summary>
    public List<Unit> GetUnitList()
    {
        return m_unitList;
    }

    //unit
    public void EndBattle()
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            m_unitList[i].EndBattle();
        }
    }

    /// <summary>
    /// Appends every unit not on the owner's team to list without clearing it first and without
    /// checking unit state, so dead units can be included.
    /// </summary>
    public void CollectTargetList(Unit owner, List<Unit> list)
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (owner.IsSameTeam(m_unitList[i]))
            {
                continue;
            }
            list.Add(m_unitList[i]);
        }
    }

    /// <summary>
    /// Getter with a side effect: each read removes and returns the first free ID.
    /// </summary>
    public int idGenerate
    {
        get
        {
            int outId = m_idList[0];
            m_idList.RemoveAt(0);
            return outId;
        }
    }

    /// <summary>
    /// Write-only. Returning an ID that is already free logs a message and changes nothing, so the
    /// same ID never sits in the free list twice.
    /// </summary>
    public int idReturn
    {
        set
        {
            if (m_idList.Contains(value))
            {
                UnityEngine.Debug.Log("이미 있는 아이디를 반납합니다. 확인 필요!!");
                return;
            }
            m_idList.Add(value);
        }
    }

    //unit
    public void AllKill()
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (Util.IsPlayerTeam(m_unitList[i].GetTeamIndex()) == true)
            {
                continue;
            }
            m_unitList[i].SetDamage(99999, BattleScene.Instance.turnUnit, false);
        }
    }

    //unit
    public void AllDead()
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (Util.IsEnemyTeam(m_unitList[i].GetTeamIndex()) == true)
            {
                continue;
            }
            m_unitList[i].SetState(UnitState.DEAD);
        }
    }

    /// <summary>
    /// True when every unit is in ACTION_END or CASTING; an empty list also gives true. A single
    /// unit in any other state gives false.
    /// </summary>
    public bool CheckAllUnitActionEnd()
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (m_unitList[i].IsCurrState(UnitState.ACTION_END) == false &&
                 m_unitList[i].IsCurrState(UnitState.CASTING) == false)
            {
                return false;
            }
        }
        return true;
    }

    public void EndTurn()
    {
    }

    /// <summary>
    /// Copies the scene's auto-battle flag to every unit except those marked autoPlayer. If the
    /// current turn unit has just been switched to auto, its AI turn is started so it acts at once.
    /// </summary>
    public void SetAutoBattle()
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (m_unitList[i].autoPlayer == true)
            {
                continue;
            }
            m_unitList[i].autoBattle = BattleScene.Instance.IsAutoBattle();
            if (BattleScene.Instance.turnUnit == null)
            {
                continue;
            }
            if (m_unitList[i].autoBattle == false)
            {
                continue;
            }
            if (m_unitList[i].id != BattleScene.Instance.turnUnit.id)
            {
                continue;
            }
            m_unitList[i].GetAi().StartTurn();
        }
    }

    /// <summary>
    /// Counts living units built from the script with this unit index; dead units are skipped.
    /// </summary>
    public int GetNumUnit(int index)
    {
        int num = 0;
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (m_unitList[i].IsCurrState(UnitState.DEAD) == true)
            {
                continue;
            }
            if (m_unitList[i].unitStatus._unitScript._unitIndex != index)
            {
                continue;
            }
            num += 1;
        }
        return num;
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        // CheckDead must run first so the team counts are already lowered when CheckUnit tests
        // them for zero.
        CheckDead(msg, paramList);
        CheckUnit(msg, paramList);
    }

    void CheckDead(ActionEventMessage msg, params object[] paramList)
    {
        if (msg != ActionEventMessage.DeadEnd)
        {
            return;
        }
        // Expects the DeadEnd parameters to carry the dead unit's team as a boxed int at position
        // 1.
        TeamIndex deadTeam = (TeamIndex)(int)paramList[1];

        //팀별 수 갱신.
        if (deadTeam == TeamIndex.PLAYER)
        {
            m_numPlayerTeam -= 1;
        }
        if (deadTeam == TeamIndex.NPC)
        {
            m_numNpcTeam -= 1;
        }
        else if (deadTeam == TeamIndex.ENEMY || deadTeam == TeamIndex.ENEMYNPC)
        {
            m_numEnemyTeam -= 1;
        }
    }

    /// <summary>
    /// On each DeadEnd, checks the player side (player plus NPC) first. If both sides reach zero
    /// together, only AllPlayerTeamDead is sent.
    /// </summary>
    void CheckUnit(ActionEventMessage msg, params object[] paramList)
    {
        if (msg != ActionEventMessage.DeadEnd)
        {
            return;
        }

        //PlayerTeam이 various할 경우 달라질 수 있다.
        if (m_numPlayerTeam + m_numNpcTeam <= 0)
        {
            FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AllPlayerTeamDead);
        }
        else if (m_numEnemyTeam <= 0)
        {
            FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AllEnemyTeamDead);
        }
    }

    //******************** insPool
    public void CreateUnitPool()
    {
        // The pool size follows the number of spawn entries but never drops below 30; for example,
        // 12 entries build 30 objects and 45 entries build 45. Three nexus objects are always
        // prebuilt.
        int maxPool = GenManager.Instance.GetNumGen();
        if (maxPool <= 30)
        {
            maxPool = 30;
        }
        BattleScene battleScene = BattleScene.Instance;
        for (int i = 0; i < maxPool; i++)
        {
            GameObject obj = ResourceManager.Instance.ClonePrefab("Unit");
            obj.transform.parent = battleScene.m_unitObjectArray.transform;
            m_unitPool.Add(obj.GetComponent<Unit>());
            // Pooled objects stay inactive until GetUnitInstance or GetNexusInstance activates
            // them.
            obj.SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            GameObject obj = ResourceManager.Instance.ClonePrefab("Nexus");
            obj.transform.parent = battleScene.m_unitObjectArray.transform;
            m_nexusPool.Add(obj.GetComponent<Unit>());
            obj.SetActive(false);
        }
    }

    public Unit GetUnitInstance()
    {
        // When the pool is empty, one more object is cloned on demand. Unlike the prebuilt ones,
        // it is not parented under the scene's unit container.
        if (m_unitPool.Count == 0)
        {
            GameObject obj = ResourceManager.Instance.ClonePrefab("Unit");
            m_unitPool.Add(obj.GetComponent<Unit>());
        }
        // Takes from the front and moves the object to the in-use list before activating it, so
        // ReturnUnitInstance will accept it later.
        Unit rtnUnit = m_unitPool[0];
        m_useUnitPool.Add(rtnUnit);
        m_unitPool.RemoveAt(0);
        rtnUnit.gameObject.SetActive(true);
        return rtnUnit;
    }

    public Unit GetNexusInstance()
    {
        if (m_nexusPool.Count == 0)
        {
            GameObject obj = ResourceManager.Instance.ClonePrefab("Nexus");
            m_nexusPool.Add(obj.GetComponent<Unit>());
        }
        Unit rtnNexus = m_nexusPool[0];
        m_useUnitPool.Add(rtnNexus);
        m_nexusPool.RemoveAt(0);
        rtnNexus.gameObject.SetActive(true);
        return rtnNexus;
    }

    /// <summary>
    /// Sends an object back to the free pool that matches its kind: nexus objects to the nexus
    /// pool, all others to the unit pool. It does not deactivate the object; RemoveObject does that
    /// first.
    /// </summary>
    public void ReturnUnitInstance(Unit returnUnit)
    {
        if (m_useUnitPool.Contains(returnUnit) == false)
        {
            UnityEngine.Debug.LogError(string.Format("사용하지 않은 유닛을 반납한다. {0}", returnUnit.name));
            return;
        }
        m_useUnitPool.Remove(returnUnit);
        if (returnUnit.IsNexus() == true)
        {
            m_nexusPool.Add(returnUnit);
        }
        else
        {
            m_unitPool.Add(returnUnit);
        }
    }

    //*********** AlertAI, SightAI, SleepAI 체크
    public bool IsEnableAlertAI()
    {
        int numUnit = 0;
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (m_unitList[i].IsCurrState(UnitState.DEAD) == true)
            {
                continue;
            }
            if (m_unitList[i].GetTeamIndex() == TeamIndex.PLAYER)
            {
                continue;
            }
            if (m_unitList[i].GetAi().IsAlertAI() == true)
            {
                continue;
            }
            if (m_unitList[i].GetAi().IsMarchAI() == true)
            {
                continue;
            }
            numUnit += 1;
        }
        if (numUnit > 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same test as IsEnableAlertAI, except the accepted AI kinds are alert, sight and patrol;
    /// march does not count here.
    /// </summary>
    public bool IsEnableSightAI()
    {
        int numUnit = 0;
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (m_unitList[i].IsCurrState(UnitState.DEAD) == true)
            {
                continue;
            }
            if (m_unitList[i].GetTeamIndex() == TeamIndex.PLAYER)
            {
                continue;
            }
            if (m_unitList[i].GetAi().IsAlertAI() == true)
            {
                continue;
            }
            if (m_unitList[i].GetAi().IsSightAI() == true)
            {
                continue;
            }
            if (m_unitList[i].GetAi().IsPatrolAI() == true)
            {
                continue;
            }
            numUnit += 1;
        }
        if (numUnit > 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Like IsEnableSightAI but also accepts sleep AI, so it is the widest of the three tests.
    /// </summary>
    public bool IsEnableSleepAI()
    {
        int numUnit = 0;
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (m_unitList[i].IsCurrState(UnitState.DEAD) == true)
            {
                continue;
            }
            if (m_unitList[i].GetTeamIndex() == TeamIndex.PLAYER)
            {
                continue;
            }
            if (m_unitList[i].GetAi().IsAlertAI() == true)
            {
                continue;
            }
            if (m_unitList[i].GetAi().IsSightAI() == true)
            {
                continue;
            }
            if (m_unitList[i].GetAi().IsPatrolAI() == true)
            {
                continue;
            }
            if (m_unitList[i].GetAi().IsSleepAI() == true)
            {
                continue;
            }
            numUnit += 1;
        }
        if (numUnit > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True as soon as one living unit whose team is not ENEMY is not restrained. ENEMYNPC units
    /// are included in this test.
    /// </summary>
    public bool IsEnableRestraint()
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (m_unitList[i].IsCurrState(UnitState.DEAD) == true)
            {
                continue;
            }
            //Resctraint는 "PLAYER, NPC" 한번에 처리
            if (m_unitList[i].GetTeamIndex() == TeamIndex.ENEMY)
            {
                continue;
            }
            if (m_unitList[i].IsRestraint() == true)
            {
                continue;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Refreshes each unit's status bar once, so bars reflect the state set up before the game
    /// starts.
    /// </summary>
    public void StartGame()
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            m_unitList[i].m_statusBar.Refresh();
        }
    }

    public void AddNumPlayerTeam(int num)
    {
        m_numPlayerTeam += num;
    }

    /// <summary>
    /// Counts NPCs together with players, matching the player-side total that CheckUnit uses.
    /// </summary>
    public int GetNumPlayerTeam()
    {
        return m_numPlayerTeam + m_numNpcTeam;
    }
    public int GetNumEvemyTeam()
    {
        return m_numEnemyTeam;
    }
}
