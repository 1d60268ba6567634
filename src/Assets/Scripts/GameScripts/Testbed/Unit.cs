/*
 * Drives one battle unit on a tile grid. Awake builds its status bar, state machine and visual
 * shader. Init then sets stats, grade, team, weapons and AI from a unit script and places the unit
 * on its spawn tile. Player taps go through Click and ClickSkill, and AI choices through
 * ActiveActionByAI; each fills _moveTile and _skillTile, then ActiveAction picks MOVE, CASTING or
 * ATTACK. Damage runs through SetDamage into the status, the AI, the kill events and the DEAD
 * state. Other objects are kept in step through broadcast messages received in
 * OccurEventActionMessage.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public partial class Unit : FFMonoBehaviour
{
    /// <summary>
    /// Does nothing; all setup happens in Awake and Init.
    /// </summary>
    public Unit()
    {
    }

    /// <summary>
    /// Runs before Init. It clones the status bar prefab, creates the state machine bound to this
    /// unit, caches the root and model transforms, and adds a VisualShader when the object has
    /// none. m_model must already be assigned, because its transform is read here and handed to the
    /// shader to tint.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // 상태바 미리 생성
        var statusObj = ResourceManager.Instance.ClonePrefab("StatusBar", Vector3.zero);
        m_statusBar = statusObj.GetComponent<StatusBar>();
        
        // Until this exists, SetState does nothing and IsCurrState and IsPrevState return false.
        m_stateMachineManager = new StateMachineManager();
        m_stateMachineManager.Init(this);

        m_myTransform = transform;
        m_modelTransform = m_model.transform;
        m_visualShader = gameObject.GetComponent<VisualShader>();
        if (null == m_visualShader)
        {
            m_visualShader = gameObject.AddComponent<VisualShader>();
        }

        m_visualShader.SetOwner(m_modelTransform);
    }

    /// <summary>
    /// Order matters here. The unit script is read first because SetTeamIndex uses its weapon ids
    /// and name. The team is set before Util.CalcStatus reads m_teamIndex. The status exists before
    /// IsGigantic reads it. A grade of 0 asks this method to choose one from the stage type and
    /// difficulty. The AI is built from the script's type but left disabled; only the autoPlayer or
    /// autoBattle setters, or a later ChangeAI, switch it on.
    /// </summary>
    public void Init(int unitIndex, Tile genTile, int grade, int level, TeamIndex teamIndex)
    {
        m_unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);

        // Debug.Break pauses the player in the editor if either weapon slot is already filled when
        // Init starts.
        if (null != m_lWeapon)
        {
            Debug.Break();
        }

        if (m_rWeapon)
        {
            Debug.Break();
        }

        SetTeamIndex(teamIndex);
        m_name = m_unitScript._unitName;
        m_statusSwitch._oneKill = true;
        m_startTile = genTile;

        // Computed even when a grade is passed in, because Util.CalcStatus also takes rand.
        int rand = ChanceManager.Instance.CalcRandomLevel(teamIndex, level);

        // 등급 임시 설정
        if (grade == 0)
        {
            // Masu stages map difficulty straight to a grade, from Normal 2 up to OhMyGod 6. Any
            // other difficulty leaves grade at 0.
            if (UserInfo.Instance.stageData.stageScript._type == StageType.Masu)
            {
                switch (ChanceManager.Instance.m_difficult)
                {
                    case StageDifficult.Normal:
                        grade = 2;
                        break;
                    case StageDifficult.Hard:
                        grade = 3;
                        break;
                    case StageDifficult.Hell:
                        grade = 4;
                        break;
                    case StageDifficult.Impossible:
                        grade = 5;
                        break;
                    case StageDifficult.OhMyGod:
                        grade = 6;
                        break;
                }
            }
            else
            {
                // Other stages compare rand against rising thresholds, so low rolls give lower
                // grades. Example on Hard: rand 35 passes 20 and 30, meets 40 and gives grade 3,
                // while rand 41 gives 4. On Hell, rand 45 gives 4. A difficulty with no case keeps
                // grade 0.
                switch (ChanceManager.Instance.m_difficult)
                {
                    case StageDifficult.Normal:
                        {
                            if (rand <= 20)
                            {
                                grade = 1;
                            }
                            else if (rand <= 30)
                            {
                                grade = 2;
                            }
                            else
                            {
                                grade = 3;
                            }
                        }
                        break;

                    case StageDifficult.Hard:
                        {
                            if (rand <= 20)
                            {
                                grade = 1;
                            }
                            else if (rand <= 30)
                            {
                                grade = 2;
                            }
                            else if (rand <= 40)
                            {
                                grade = 3;
                            }
                            else
                            {
                                grade = 4;
                            }
                        }
                        break;

                    case StageDifficult.Hell:
                        {
                            if (rand <= 40)
                            {
                                grade = 3;
                            }
                            else if (rand <= 50)
                            {
                                grade = 4;
                            }
                            else
                            {
                                grade = 5;
                            }
                        }
                        break;

                    case StageDifficult.Impossible:
                        {
                            if (rand <= 50)
                            {
                                grade = 4;
                            }
                            else if (rand <= 60)
                            {
                                grade = 5;
                            }
                            else
                            {
                                grade = 6;
                            }
                        }
                        break;
                    case StageDifficult.OhMyGod:
                        {
                            if (rand <= 70)
                            {
                                grade = 5;
                            }
                            else
                            {
                                grade = 6;
                            }
                        }
                        break;
                }
            }
        }

        // Built only after team and grade are final.
        m_status = Util.CalcStatus(this, m_teamIndex, unitIndex, rand, grade);
        // ChangeAI enables the new AI, and it is switched off again right after, so a freshly
        // placed unit does not act on its own.
        ChangeAI(m_unitScript._aiType);
        if (null != m_currAI)
        {
            m_currAI.enableAI = false;
        }

        // The unit records its tile and the tile records the unit, then the root transform moves
        // onto the tile's position.
        SetCurrTile(genTile);
        genTile.UseTile(this);
        pos = genTile.pos;

        // structure는 Grid정보에 저장안함
        if (UnitType.Structure != m_unitScript._unitType)
        {
            ResourceManager.Instance.MappingUnit(this);
        }

        // The unit starts in ACTION_END and only becomes IDLE when StartTurn runs.
        this.SetState(UnitState.ACTION_END);

        // Only the model is scaled by three; the root transform, the tile and the status bar owner
        // stay as they are.
        if (IsGigantic())
        {
            m_modelTransform.localScale = new Vector3(3, 3, 3);
        }

        m_statusBar.SetOwner(this);
    }

    /// <summary>
    /// Release hides the bar and frees the status first; the bar's own Release then runs before the
    /// base teardown.
    /// </summary>
    public override void OnDestroy()
    {
        Release();

        // 상태바 정보
        if (m_statusBar != null)
        {
            m_statusBar.Release();
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Hides the bar, releases the status and clears it so UpdateFrame and OccurEventActionMessage
    /// skip it. It then resets the tint and destroys both weapon objects.
    /// </summary>
    public void Release()
    {
        // 상태바 정보
        if (m_statusBar != null)
        {
            m_statusBar.SetActive(false);
        }

        if (m_status != null)
        {
            m_status.Release();
            m_status = null;
        }

        ReSetVisualShader();
        Destroy(m_lWeapon);
        Destroy(m_rWeapon);
    }

    /// <summary>
    /// Unity's fixed-step hook; it feeds only the state machine.
    /// </summary>
    private void FixedUpdate()
    {
        if (m_stateMachineManager != null)
        {
            m_stateMachineManager.FixedUpdate();
        }
    }

    /// <summary>
    /// Not a Unity message, so it runs only when other code calls it. The order is state machine,
    /// then AI, then status. While m_clickTile holds a first tap, the finger panel is re-shown at
    /// that tile every frame until ConfirmOK, ConfirmCancel or ResetTargetTile clears it.
    /// </summary>
    public void UpdateFrame()
    {
        if (m_stateMachineManager != null)
        {
            m_stateMachineManager.UpdateFrame();
        }

        // AI
        if (null != m_currAI)
        {
            m_currAI.UpdateFrame();
        }

        // Status
        if (m_status != null)
        {
            m_status.UpdateFrame();
        }

        if (null != m_clickTile)
        {
            BattleScene.Instance.fingerPanel.ShowPanel(true, m_clickTile.pos);
        }
    }

    /// <summary>
    /// Second per-frame pass, meant to follow UpdateFrame; only the state machine takes part.
    /// </summary>
    public void AfterUpdateFrame()
    {
        if (m_stateMachineManager != null)
        {
            m_stateMachineManager.AfterUpdateFrame();
        }
    }

    /// <summary>
    /// ai 바꾸기
    /// </summary>
    public void ChangeAI(AiType kind)
    {
        // alert일때 넥서스는 행동 안함
        if (BattleScene.Instance && BattleScene.Instance.occurAlert && kind == AiType.NexusMarchAI)
        {
            // During an alert, a request for NexusMarchAI is dropped and the current AI, with its
            // enabled flag, stays as it was.
            return;
        }

        // DestroyImmediate removes the old component at once rather than at frame end, so only the
        // new AI remains on the object.
        if (null != m_currAI)
        {
            DestroyImmediate(m_currAI);
        }

        switch (kind)
        {
            case AiType.DefenderAI:
                m_currAI = gameObject.AddComponent<DefenderAI>();
                break;
            case AiType.HealerAI:
                m_currAI = gameObject.AddComponent<HealerAI>();
                break;
            case AiType.MagicianAI:
                m_currAI = gameObject.AddComponent<MagicianAI>();
                break;
            case AiType.AttackerAI:
                m_currAI = gameObject.AddComponent<AttackerAI>();
                break;
            case AiType.RangerAI:
                m_currAI = gameObject.AddComponent<RangerAI>();
                break;
            case AiType.CatapultAI:
                m_currAI = gameObject.AddComponent<CatapultAI>();
                break;
            case AiType.StructureAI:
                m_currAI = gameObject.AddComponent<StructureAI>();
                break;
            case AiType.NexusMarchAI:
                m_currAI = gameObject.AddComponent<NexusMarchAI>();
                break;
            case AiType.AlertAI:
                m_currAI = gameObject.AddComponent<AlertAI>();
                break;
            case AiType.SleepAI:
                m_currAI = gameObject.AddComponent<SleepAI>();
                break;
            case AiType.HoldAI:
                m_currAI = gameObject.AddComponent<HoldAI>();
                break;
            case AiType.SightAI:
                m_currAI = gameObject.AddComponent<SightAI>();
                break;
            case AiType.PatrolAlertAI:
                m_currAI = gameObject.AddComponent<PatrolAlertAI>();
                break;
            case AiType.PatrolSightAI:
                m_currAI = gameObject.AddComponent<PatrolSightAI>();
                break;
            case AiType.DrakeAI:
                m_currAI = gameObject.AddComponent<DrakeAI>();
                break;
            case AiType.BoneDrakeAI:
                m_currAI = gameObject.AddComponent<BoneDrakeAI>();
                break;
            case AiType.KentaurosAI:
                m_currAI = gameObject.AddComponent<KentaurosAI>();
                break;
            case AiType.Kentauros_bAI:
                m_currAI = gameObject.AddComponent<Kentauros_bAI>();
                break;
            case AiType.Kentauros_rAI:
                m_currAI = gameObject.AddComponent<Kentauros_rAI>();
                break;
            case AiType.WereBearAI:
                m_currAI = gameObject.AddComponent<WereBearAI>();
                break;
            case AiType.KingScorpionAI:
                m_currAI = gameObject.AddComponent<KingScorpionAI>();
                break;
            case AiType.KingScorpion_sAI:
                m_currAI = gameObject.AddComponent<KingScorpion_sAI>();
                break;
            case AiType.WolfAI:
                m_currAI = gameObject.AddComponent<WolfAI>();
                break;
            // An unknown kind is logged and returns before SetOwner. The old AI is already
            // destroyed, and Unity's overloaded null comparison makes m_currAI test as null in
            // later checks.
            default:
                Debug.Log(string.Format("없는 타입 {0}", kind));
                return;
        }

        // Every newly added AI starts enabled; callers such as Init switch it off afterwards when
        // needed.
        m_currAI.SetOwner(this);
        m_currAI.enableAI = true;
    }

    /// <summary>
    /// Builds a fresh component of the script's AI type, undoing any ChangeAI made since Init.
    /// </summary>
    public void ResetAI()
    {
        ChangeAI(m_unitScript._aiType);
    }

    /// <summary>
    /// Stores the flag and copies it onto the current AI's enableAI. autoBattle writes the same
    /// enableAI, so whichever setter runs last decides.
    /// </summary>
    public bool autoPlayer
    {
        get
        {
            return m_autoPlayer;
        }

        set
        {
            m_autoPlayer = value;
            if (null != m_currAI)
            {
                m_currAI.enableAI = value;
            }
        }
    }

    /// <summary>
    /// Same as autoPlayer: the stored flag is copied onto enableAI and overrides whatever
    /// autoPlayer set.
    /// </summary>
    public bool autoBattle
    {
        get
        {
            return m_autoBattle;
        }

        set
        {
            m_autoBattle = value;
            if (null != m_currAI)
            {
                if (m_autoBattle)
                {
                    m_currAI.enableAI = true;
                }
                else
                {
                    m_currAI.enableAI = false;
                }
            }
        }
    }

    /// <summary>
    /// True only when an AI exists and is enabled. StartTurn, SetDamage and ConfirmCancel use it to
    /// choose between AI control and manual input.
    /// </summary>
    public bool IsActiveAI()
    {
        if (null == m_currAI)
        {
            return false;
        }

        return m_currAI.enableAI;
    }

    /// <summary>
    /// A dead unit ignores further hits. Otherwise the hit is reported to the info panel, applied
    /// to the status and shown on the bar. Only positive damage can change state or kill. The
    /// DAMAGE state needs applyDamageState and no cast in progress.
    /// </summary>
    public void SetDamage(int damage, Unit attacker, bool applyDamageState = false)
    {
        if (IsCurrState(UnitState.DEAD))
        {
            return;
        }

        BattleScene.Instance.m_gameInfoPanel.SetDamage(attacker, this, damage);
        m_status.SetDamage(damage);

        m_statusBar.Refresh();

        // 카메라 쉐이킹
        if (null != BattleCamera.Instance && null != attacker && attacker.unitStatus != null && damage > 0)
        {
            int cameraShakingPower = attacker.unitStatus.GetSkillInfoByCurrUse().GetSkillLevelData()._cameraShakingPower;
            float cameraShakingTime = attacker.unitStatus.GetSkillInfoByCurrUse().GetSkillLevelData()._cameraShakingTime;

            if (cameraShakingPower == 0)
            {
                cameraShakingPower = 1;
            }

            if (cameraShakingTime == 0f)
            {
                cameraShakingTime = 0.2f;
            }

            BattleCamera.Instance.SetCameraShaking(cameraShakingPower, cameraShakingTime);
        }

        // ChangeHP carries this unit's id and is broadcast for every call past the DEAD check,
        // whatever the amount.
        object[] paramList  = new object[1];
        paramList[0] = id;
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ChangeHP, paramList);

        if (damage > 0)
        {
            if (IsCurrState(UnitState.DEAD) == false)
            {
                // If the attacker is confused, its IsSameTeam returns false, so even an ally's hit
                // counts here. Same-team hits skip the hit reaction and the AI response but can
                // still kill below.
                if(attacker && attacker.IsSameTeam(this) == false)
                {
                    if (applyDamageState && IsCurrState(UnitState.CASTING) == false)
                    {
                        SetState(UnitState.DAMAGE);
                    }

                    if (IsActiveAI())
                    {
                        m_currAI.SetDamage(damage, attacker);
                    }
                }

                // CheckDead may instead restore 1 HP and report alive. With no attacker, the kill
                // is credited to the scene's turnUnit and its id is sent.
                if (CheckDead())
                {
                    object[] param = new object[1];
                    if (attacker != null)
                    {
                        BattleScene.Instance.m_gameInfoPanel.KillUnit(attacker, this);
                        param[0] = attacker.id;
                    }
                    else
                    {
                        BattleScene.Instance.m_gameInfoPanel.KillUnit(BattleScene.Instance.turnUnit, this);
                        param[0] = BattleScene.Instance.turnUnit.id;
                    }

                    // FirstKillStart fires once per attacker until EndTurn clears _duplicateKill.
                    // KillStart fires on every kill; both carry the killer's id.
                    if (attacker && !attacker.m_statusSwitch._duplicateKill)
                    {
                        attacker.m_statusSwitch._duplicateKill = true;
                        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.FirstKillStart, param);
                    }

                    FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.KillStart, param);
                    SetState(UnitState.DEAD);
                    PlayDeadSound();
                }
            }
        }
    }

    /// <summary>
    /// HP above 0 means alive. At 0 or below, an available death evade sets HP to exactly 1,
    /// broadcasts DeadEvade with this id and reports alive. Example: HP 5 taking 8 drops to -3, and
    /// with evade it becomes 1. This has side effects, so each call can use up an evade.
    /// </summary>
    public bool CheckDead()
    {
        if (unitStatus._currHp> 0.0f)
        {
            return false;
        }

        // 데드 이베이드 적용시
        if (unitStatus.IsEnableEvadeDeath())
        {
            unitStatus._currHp = 1.0f;

            object[] param = new object[1];
            param[0] = id;

            FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.DeadEvade, param);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Null before Init and after Release.
    /// </summary>
    public UnitStatus unitStatus
    {
        get
        {
            return m_status;
        }
    }

    /// <summary>
    /// Records the current tile as the start tile used as the path-finding origin, and resets the
    /// skill slot to Attack. A unit already CASTING keeps that state so its cast carries over; any
    /// other unit becomes IDLE.
    /// </summary>
    public void StartTurn()
    {
        m_startTile =  GetCurrTile();

        m_status._currSkillSlotIndex = SkillSlotIndex.Attack;
        SetCameraZoom();

        if (false == IsCurrState(UnitState.CASTING))
        {
            SetState(UnitState.IDLE);
        }

        m_stateMachineManager.StartTurn();

        //1차 행동불능 체크
        if (false == IsEnableAction())
        {
            // A unit that cannot act goes straight to ACTION_END, with no range shown and no AI
            // turn.
            SetState(UnitState.ACTION_END);
        }
        else
        {
            BattleScene.Instance.SetAutoBattle();

            // Without an active AI, the move and attack range is laid out from the start tile for
            // the player. Otherwise the AI's StartTurn takes over.
            if (false == IsActiveAI())
            {
                SkillInfo activeSkillInfo = unitStatus.GetSkillInfoByCurrUse();
                TileManager.Instance.pathFinding.SettingTile(this, GetStartTile(), unitStatus.GetMoveSize(), activeSkillInfo.GetSkillLevelData()._rangeSize, activeSkillInfo);
            }
            else
            {
                m_currAI.StartTurn();
            }
        }

        // Runs whether or not the unit could act, and so does the yellow tint that follows.
        m_status.StartTurn();

        SetVisualShader(Color.yellow);
    }

    /// <summary>
    /// Hides the line effect, ends the AI's turn, resets the tint, clears pending targets and the
    /// path trail, and ends the status turn. It then clears the per-turn switches in
    /// m_statusSwitch.
    /// </summary>
    public void EndTurn()
    {
        LineEffect lineEffect = BattleScene.Instance.GetLineEffect();

        if (null != lineEffect)
        {
            lineEffect.Show(false, null);
        }

        if (null != m_currAI)
        {
            m_currAI.EndTurn();
        }

        ReSetVisualShader();//그림자 갱신

        // 턴시작시 기입한 타일 초기화
        ResetTargetTile();
        if (m_status != null)
        {
            m_status.EndTurn();
        }

        // 배틀 진행용 변수 초기화
        m_statusSwitch._addAttack = 0;
        m_statusSwitch._reAction = 0;
        m_statusSwitch._rest = false;
        m_statusSwitch._notAttack = false;
        m_statusSwitch._notMove = false;
        _skillTile = null;

        // 스테이지 당 1회 제한
        m_statusSwitch._duplicateAttack = false;
        m_statusSwitch._duplicateDamage = false;
        // Clearing this lets SetDamage send FirstKillStart again for this unit's next kill.
        m_statusSwitch._duplicateKill = false;
    }

    /// <summary>
    /// Grants one more action in the same turn. It frees attack and move, counts the extra action
    /// in _reAction, ends the AI's turn, sets ACTION_END and re-enables the turn-end button. The
    /// scene is then asked to ProcessStartTurn. The status and the other switches are left
    /// untouched.
    /// </summary>
    public void Reaction()
    {
        m_statusSwitch._notAttack = false;
        m_statusSwitch._notMove = false;
        ++m_statusSwitch._reAction;

        if (null != m_currAI)
        {
            m_currAI.EndTurn();
        }

        this.SetState(UnitState.ACTION_END);

        ReSetVisualShader();//그림자 갱신

        BattleScene.Instance.GetTurnEndButton().SetEnable(true);

        BattleInfoPanel.Instance.RefreshSkillInfo();
        BattleScene.Instance.ProcessStartTurn();
    }

    /// <summary>
    /// 배틀 종료
    /// </summary>
    public void EndBattle()
    {
        // Only the AI is switched off; state, tiles and status stay as they are.
        if (null != m_currAI)
        {
            m_currAI.enableAI = false;
        }
    }

    /// <summary>
    /// Stores the reference only; the tile's own record is set separately through UseTile.
    /// </summary>
    public void SetCurrTile(Tile tile)
    {
        m_currTile = tile;
    }

    /// <summary>
    /// Does nothing before Awake has created the state machine.
    /// </summary>
    public void SetState(UnitState state)
    {
        if (null == m_stateMachineManager)
        {
            return;
        }

        m_stateMachineManager.SetState(state);
    }

    public bool IsCurrState(UnitState state)
    {
        if (null == m_stateMachineManager)
        {
            return false;
        }
        return m_stateMachineManager.IsCurrState(state);
    }

    public bool IsPrevState(UnitState state)
    {
        if (null == m_stateMachineManager)
        {
            return false;
        }
        return m_stateMachineManager.IsPrevState(state);
    }

    /// <summary>
    /// StartAttackTag reads this and sends no tag events when it is Evade.
    /// </summary>
    public DamageType _damageType { get; set; }

    /// <summary>
    /// Passes the target, which may be null, to SkillManager when one exists. Unless the hit was
    /// evaded, it then broadcasts CounterAttackTag while in COUNTER, or AttackTag otherwise, with
    /// this unit's id.
    /// </summary>
    public void StartAttackTag(Unit target = null)
    {
        if (SkillManager.Instance)
        {
            SkillManager.Instance.SetAttackTag(target);
        }

        if (_damageType != DamageType.Evade)
        {
            if (IsCurrState(UnitState.COUNTER))
            {
                object[] paramList = new object[1];
                paramList[0] = id;
                FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CounterAttackTag, paramList);
            }
            else
            {
                object[] paramList = new object[1];
                paramList[0] = id;
                FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AttackTag, paramList);
            }
        }
    }
    
    public void OnSound(string soundName)
    {
        SoundManager.Instance.PlayActionSound(soundName);
    }

    /// <summary>
    /// These two touch only the right-hand trail; SetTrail and ResetTrail handle both hands and
    /// weapon visibility.
    /// </summary>
    public void OnWeaponTrail()
    {
        if(m_rTrail)
            m_rTrail.Emit = true;
    }

    public void OffWeaponTrail()
    {
        if (m_rTrail)
            m_rTrail.Emit = false;
    }

    /// <summary>
    /// 스킬사용완료, 스킬사용
    /// </summary>
    public void ActiveAction()
    {
        // 출발지와 도착지가 다를때만 이동처리
        if ((null != _moveTile) 
            && (_moveTile != m_currTile) )
        {
            // MOVE is chosen only when a destination is set and differs from the current tile.
            SetState(UnitState.MOVE);
        }
        else
        {
            // Acting in place gives CASTING when the chosen skill's _connectionTurn, copied in
            // ClickSkill, is nonzero, and ATTACK otherwise.
            if (0 != m_statusSwitch._connectionTurn)
            {
                SetState(UnitState.CASTING);
            }
            else
            {
                SetState(UnitState.ATTACK);
            }
        }
    }

    /// <summary>
    /// Both tiles are set to the current tile so the unit neither moves nor aims elsewhere. It then
    /// goes straight to ATTACK, bypassing ActiveAction.
    /// </summary>
    public void UseRecoverySkill()
    {
        _moveTile = this.m_currTile;
        _skillTile = this.m_currTile;

        m_status._currSkillSlotIndex = SkillSlotIndex.Recovery;
        SetState(UnitState.ATTACK);
    }

    /// <summary>
    /// An AI that stays put with no skill target ends the turn through the scene's turn-end path.
    /// </summary>
    public void ActiveActionByAI(Tile targetMoveTile, Tile targetSkillTile, SkillSlotIndex useSkillSlotIndex)
    {
        if ((targetMoveTile == m_currTile) && (targetSkillTile == null))
        {
            BattleScene.Instance.ClickTurnEnd();
        }
        else
        {
            _moveTile = targetMoveTile;
            _skillTile = targetSkillTile;

            // A skill aimed at the pre-move tile is moved to the move tile, so a self-centred
            // skill follows the unit. Example: standing on A, moving to B, skill tile A becomes B.
            if (_skillTile == m_currTile)
            {
                _skillTile = _moveTile;
            }

            m_status._currSkillSlotIndex = useSkillSlotIndex;
            ClickSkill(m_status.GetSkillInfoByCurrUse());
            
            SetCameraZoom();

            // The target panel is filled only when a unit stands on the skill tile.
            if (_skillTile != null && _skillTile.GetUseUnit() != null)
            {
                BattleInfoPanel.Instance.SetSkillTarget(_skillTile.GetUseUnit(), m_status.GetSkillInfoByCurrUse());
            }

            // 출발지와 도착지가 다르면 더 갈수 있어서 바닥 색을 바꺼줌
            TileManager.Instance.pathFinding.ShowAITrail(this, m_currTile, _moveTile, _skillTile, m_status.GetSkillInfoByCurrUse());

            // With the tiles set, ActiveAction picks MOVE whenever the move tile differs from the
            // current tile.
            ActiveAction();
        }
    }

    public Tile GetCurrTile()
    {
        return m_currTile;
    }

    /// <summary>
    /// Turns m_transform about the Y axis by angle degrees, relative to its current heading.
    /// </summary>
    public void SetRotate(int angle)
    {
        m_transform.Rotate(new Vector3(0, angle));
    }
    public void SetRotate(Vector3 targetPos)
    {
        // The target's height is flattened to the unit's own, so LookAt turns the unit only
        // horizontally.
        targetPos.y = m_transform.position.y;
        m_transform.LookAt(targetPos);
    }
    
    public void SetLeader(bool isLeader)
    {
        m_isLeader = isLeader;
    }

    public bool IsLeader()
    {
        return m_isLeader;
    }

    /// <summary>
    /// Set by Init and then by every StartTurn; range display measures from it.
    /// </summary>
    public Tile GetStartTile()
    {
        return m_startTile;
    }

    /// <summary>
    /// Tap handling for the turn unit; a null tile is ignored.
    /// </summary>
    public void Click(Tile targetTile)
    {
        if (null == targetTile)
        {
            return;
        }

        // 용병 선택시 이전 스킬 즉시 발동을 막음
        if (false == TileManager.Instance.pathFinding.ShowTrail(this, m_currTile, targetTile, m_status.GetSkillInfoByCurrUse()))
        {
            // 이전 정보 보여줌
            Unit targetedUnit = targetTile.GetUseUnit();
            // When ShowTrail returns false, the tap only inspects. A tile holding a unit selects
            // it in the camera and info panel and drops any pending first tap; an empty tile
            // cancels everything.
            if (null != targetedUnit)
            {
                BattleCamera.Instance.SelectObject(targetedUnit);
                BattleInfoPanel.Instance.SetTarget(targetedUnit);
                m_clickTile = null;
                BattleScene.Instance.fingerPanel.ShowPanel(false, Vector3.zero);
            }
            else
            {
                ConfirmCancel();
            }

            return;
        }

        // ClickTile carries the tile's vertical and horizontal indices. Then both target tiles are
        // read back from path finding.
        object[] paramList = new object[2];
        paramList[0] = targetTile.verticalIndex;
        paramList[1] = targetTile.horizonIndex;
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ClickTile, paramList);

        // 타겟 지점 업데이트
        _moveTile = TileManager.Instance.pathFinding.GetMovingTile();
        _skillTile = TileManager.Instance.pathFinding.GetAttackTile();

        SkillInfo skillInfo = m_status.GetSkillInfoByCurrUse();
        // For skills usable by tapping a tile, a second tap on the same tile confirms. A first tap
        // only sets m_clickTile, which makes UpdateFrame show the finger panel there.
        if (skillInfo.IsEnableClickTile())
        {
            BattleInfoPanel.Instance.SetSkillTarget(this, skillInfo);

            // 두번 누르면 컨폼 이벤트 처리(회오리 참)
            if (m_clickTile == targetTile)
            {
                ConfirmOK();
            }
            // 한번 누르면 가이더만 출력
            else
            {
                m_clickTile = targetTile;
            }
            return;
        }

        // 스킬이 없거나 무조건 사용해야하는 스킬이면 타겟2번 찍기 할 필요없이 파인더 끔
        // 스킬이 있으면 2번 찍기, 범위 스킬이 장판이나 듀라스 스킬이면 바로 사용
        if (null == _skillTile
            || m_clickTile == targetTile)
        {
            // With no skill tile, the tap is a plain move: the target panel is cleared and the
            // action confirms at once. A repeated tap on the same tile also confirms.
            if (null == _skillTile)
            {
                BattleInfoPanel.Instance.SetSkillTarget(null, null);
            }

            ConfirmOK();
        }
        else
        {
            // A first tap on a skill target only remembers the tile and shows the target unit, if
            // any.
            m_clickTile = targetTile;
            BattleInfoPanel.Instance.SetSkillTarget(targetTile.GetUseUnit(), skillInfo);
        }
    }

    /// <summary>
    /// Clears the pending tap and hides the finger panel, then runs ActiveAction with the stored
    /// tiles.
    /// </summary>
    public void ConfirmOK()
    {
        m_clickTile = null;
        BattleScene.Instance.fingerPanel.ShowPanel(false, Vector3.zero);
        BattleScene.Instance.GetTurnEndButton().SetEnable(false);            // 턴 종료 버튼 비활성 시킴

        ActiveAction();
    }

    /// <summary>
    /// Returns the camera to the scene's turn unit and clears the pending tap, panel, target and
    /// path trail. Turn end is re-enabled only when that unit is not AI-controlled.
    /// </summary>
    public void ConfirmCancel()
    {
        if (BattleScene.Instance.turnUnit)
            BattleCamera.Instance.SelectObject(BattleScene.Instance.turnUnit);

        m_clickTile = null;
        BattleScene.Instance.fingerPanel.ShowPanel(false, Vector3.zero);
        BattleInfoPanel.Instance.SetTarget(null);
        TileManager.Instance.pathFinding.ResetTrail();

        if (BattleScene.Instance.turnUnit && false == BattleScene.Instance.turnUnit.IsActiveAI())
        {
            // 자동일 경우 턴종료 버튼 활성화 시키지 않음
            BattleScene.Instance.GetTurnEndButton().SetEnable(true);        // 턴 종료 버튼 활성 시킴
        }
    }

    /// <summary>
    /// Picking the slot already in use does nothing.
    /// </summary>
    public void ClickSkill(SkillInfo skillInfo)
    {
        if (m_status._currSkillSlotIndex == skillInfo.GetSlotIndex())
        {
            return;
        }

        // A different slot clears pending input and redraws the range from the start tile with
        // this skill's range.
        m_status._currSkillSlotIndex = skillInfo.GetSlotIndex();
        ConfirmCancel();

        TileManager.Instance.pathFinding.SettingTile(this, GetStartTile(), unitStatus.GetMoveSize(), skillInfo.GetSkillLevelData()._rangeSize, skillInfo);
        // 카메라 무빙 : 이동범위 + 사정거리
        SetCameraZoom();

        // 스킬별로 마법진 보이게 처리
        m_statusSwitch._connectionTurn = skillInfo.GetSkillLevelData()._connectionTurn;

        // 시전자 주변 처럼 이동 필요없는 스킬 처리할 틈세주기
        if(skillInfo.IsEnableClickTile())
            Click(GetCurrTile());
    }

    /// <summary>
    /// The zoom value is -(move size + longest range) * 5. Example: move 4 and longest range 2 give
    /// -30, so greater reach gives a more negative value.
    /// </summary>
    public void SetCameraZoom()
    {
        // 카메라 무빙 : 이동범위 + 사정거리
        BattleCamera.Instance.SetEffectCameraZoom(true, -((unitStatus.GetMoveSize() + unitStatus.GetRangeSize().GetLongestSize()) * 5));
    }

    /// <summary>
    /// Clears the pending tap, the skill tile, the finger panel, the target panel and the path
    /// trail; _moveTile is left as it is.
    /// </summary>
    public void ResetTargetTile()
    {
        m_clickTile = null;
        _skillTile = null;
        BattleScene.Instance.fingerPanel.ShowPanel(false, Vector3.zero);
        BattleInfoPanel.Instance.SetSkillTarget(null, null);
        TileManager.Instance.pathFinding.ResetTrail();
    }

    public TeamIndex GetTeamIndex()
    {
        return m_teamIndex;
    }

    /// <summary>
    /// ENEMY units get the red trail material and every other team the blue one. Both weapons are
    /// then rebuilt from prefabs named by the script's numeric ids, where 0 means no weapon.
    /// m_unitScript must already be set, since its ids and name are read here.
    /// </summary>
    public void SetTeamIndex(TeamIndex teamIndex)
    {
        m_teamIndex = teamIndex;

        string materialName = string.Empty;

        if (m_teamIndex == TeamIndex.ENEMY)
        {
            materialName = "Materials/TrailRed";
        }
        else
        {
            materialName = "Materials/TrailBlue00";
        }

        // Destroy takes effect at frame end, so the hand first drops the old weapon at once.
        // DetachChildren also detaches any other child of the hand.
        if (m_lWeapon)
        {
            m_lHand.transform.DetachChildren();
            Destroy(m_lWeapon);
        }

        if (m_unitScript._left != 0)
        {
            m_lHand.transform.localScale = Vector3.one;
            m_lWeapon = ResourceManager.Instance.ClonePrefab(string.Format("{0}", m_unitScript._left));
            m_lWeapon.transform.parent = m_lHand.transform;
            m_lWeapon.transform.localPosition = Vector3.zero;
            m_lWeapon.transform.localRotation = Quaternion.identity;
            // Weapons start hidden at the hand's origin with their trail off; SetTrail shows them
            // when needed.
            m_lWeapon.SetActive(false);

            // The left weapon reuses a MeleeWeaponTrail already on the prefab when there is one;
            // the right one always gets a newly added component.
            m_lTrail = m_lWeapon.GetComponent<MeleeWeaponTrail>();
            if (null == m_lTrail)
            {
                m_lTrail = m_lWeapon.AddComponent<MeleeWeaponTrail>();
            }

            Destroy(m_lTrail.trailObject);
            // The trail spans the weapon's child transforms found by name, weapon_dummy as the tip
            // and weapon_dummy2 as the base, and each trail point lives for 0.3 seconds.
            m_lTrail.Tip = Util.GetTransformByName(m_lWeapon.transform, "weapon_dummy");
            m_lTrail.Base = Util.GetTransformByName(m_lWeapon.transform, "weapon_dummy2");

            m_lTrail.material = Resources.Load(materialName) as Material;
            m_lTrail.LifeTime = 0.3f;
            m_lTrail.Emit = false;

            // 무기가 있을경우 무기 발광 설정도 미리 해둠
            m_lTrail.SetTrail(string.Format("{0}`s left", m_unitScript._unitName));
        }

        if (m_rWeapon != null)
        {
            m_rHand.transform.DetachChildren();
            Destroy(m_rWeapon);
        }

        if (m_unitScript._right != 0)
        {
            m_rHand.transform.localScale = Vector3.one;
            m_rWeapon = ResourceManager.Instance.ClonePrefab(string.Format("{0}", m_unitScript._right));
            m_rWeapon.transform.parent = m_rHand.transform;
            m_rWeapon.transform.localPosition = Vector3.zero;
            m_rWeapon.transform.localRotation = Quaternion.identity;
            m_rWeapon.SetActive(false);

            m_rTrail = m_rWeapon.AddComponent<MeleeWeaponTrail>();
            Destroy(m_rTrail.trailObject);
            m_rTrail.Tip = Util.GetTransformByName(m_rWeapon.transform, "weapon_dummy");
            m_rTrail.Base = Util.GetTransformByName(m_rWeapon.transform, "weapon_dummy2");
            m_rTrail.material = Resources.Load(materialName) as Material;
            m_rTrail.LifeTime = 0.3f;
            m_rTrail.Emit = false;
            m_rTrail.SetTrail(string.Format("{0}`s Right", m_unitScript._unitName));
        }
    }

    public string GetName()
    {
        return m_name;
    }

    public BaseAI GetAi()
    {
        return m_currAI;
    }

    /// <summary>
    /// Reads and writes the cached root transform; modelPos reads the model child, which can sit
    /// elsewhere.
    /// </summary>
    public Vector3 pos
    {
        get
        {
            return m_myTransform.position;
        }
        set { m_myTransform.position = value; }
    }
    public Vector3 modelPos
    {
        get
        {
            return m_modelTransform.position;
        }
    }

    public int id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    /// <summary>
    /// Shares m_name with GetName, which Init fills from the unit script.
    /// </summary>
    public string unitName
    {
        get { return m_name; }
        set { m_name = value; }
    }

    /// <summary>
    /// Returns false when the unit is dead, asleep, blocked by its status, or held by at least one
    /// restraining unit.
    /// </summary>
    public bool IsEnableAction()
    {
        if (IsCurrState(UnitState.DEAD))
        {
            return false;
        }

        if (m_statusSwitch._sleep)
        {
            return false;
        }

        if (m_status.IsEnableAction() == false)
        {
            return false;
        }

        // 행동 불능
        if (0 != m_restraintList.Count)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns false for a nexus, a unit mid-cast, a status that forbids countering, or any unit
    /// IsEnableAction rejects.
    /// </summary>
    public bool IsEnableCounter()
    {
        if (IsNexus())
        {
            return false;
        }

        if (IsCurrState(UnitState.CASTING))
        {
            return false;
        }

        if (m_status.IsEnableCounter() == false)
        {
            return false;
        }

        if (IsEnableAction() == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 자막변경용 속박 걸렸는지 확인 예) 이동 불능, 행동 불능, 달달함
    /// </summary>
    public bool IsRestraint()
    {
        // Dead units never report restraint; otherwise the status decides.
        if (IsCurrState(UnitState.DEAD))
        {
            return false;
        }

        // 자막 변경용 상태
        if (!unitStatus.IsRestraint())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// StartTurn tints yellow; EndTurn, Reaction and Release reset the tint.
    /// </summary>
    public void SetVisualShader(Color color)
    {
        m_visualShader.SetVisual(color);
    }

    public void ReSetVisualShader()
    {
        m_visualShader.ResetVisual();
    }

    public Transform _modelTransform
    {
        get
        {
            return m_modelTransform;
        }
    }

    public UnitStatusSwitch _statusSwitch
    {
        get
        {
            return m_statusSwitch;
        }
    }

    /// <summary>
    /// true 왼쪽 false 오른쪽
    /// </summary>
    public void SetTrail(bool lHand)
    {
        // true shows the left weapon and starts its trail, false does the same for the right; the
        // other hand is left untouched.
        if (lHand)
        {
            if (m_lWeapon != null)
            {
                m_lWeapon.SetActive(true);
            }

            if (m_lTrail != null)
            {
                m_lTrail.Emit = true;
            }
        }
        else
        {
            if (m_rWeapon != null)
            {
                m_rWeapon.SetActive(true);
            }

            if (m_rTrail != null)
            {
                m_rTrail.Emit = true;
            }
        }
    }

    /// <summary>
    /// Each hand is moved back to local zero and its weapon hidden, then both trails stop. Every
    /// step checks that its object exists.
    /// </summary>
    public void ResetTrail()
    {
        if (m_lWeapon)
        {
            m_lHand.transform.localPosition = Vector3.zero;
            m_lWeapon.SetActive(false);
        }

        if (m_rWeapon)
        {
            m_rHand.transform.localPosition = Vector3.zero;
            m_rWeapon.SetActive(false);
        }

        if (m_lTrail)
        {
            m_lTrail.Emit = false;
        }

        if (m_rTrail)
        {
            m_rTrail.Emit = false;
        }
    }

    /// <summary>
    /// One clip per gender; any gender not listed plays nothing.
    /// </summary>
    public void PlayDamageSound()
    {
        if (m_unitScript._gender == Gender.Man)
        {
            SoundManager.Instance.PlayActionSound("ManDam");
        }
        else if (m_unitScript._gender == Gender.Woman)
        {
            SoundManager.Instance.PlayActionSound("WomanDam");
        }
        else if (m_unitScript._gender == Gender.Dog)
        {
            SoundManager.Instance.PlayActionSound("DogDam");
        }
        else if (m_unitScript._gender == Gender.Monster)
        {
            SoundManager.Instance.PlayActionSound("MonsterDam");
        }
    }

    /// <summary>
    /// Uses the same gender mapping as PlayDamageSound, with the death clips.
    /// </summary>
    public void PlayDeadSound()
    {
        if (m_unitScript._gender == Gender.Man)
        {
            SoundManager.Instance.PlayActionSound("ManDead");
        }
        else if (m_unitScript._gender == Gender.Woman)
        {
            SoundManager.Instance.PlayActionSound("WomanDead");
        }
        else if (m_unitScript._gender == Gender.Dog)
        {
            SoundManager.Instance.PlayActionSound("DogDead");
        }
        else if (m_unitScript._gender == Gender.Monster)
        {
            SoundManager.Instance.PlayActionSound("MonsterDead");
        }
    }
    
    public GameObject PlayEffect(string effectName)
    {
        // A null or empty name returns null without cloning anything.
        if (null == effectName || effectName == string.Empty)
        {
            return null;
        }

        GameObject effectObj = ResourceManager.Instance.ClonePrefab(effectName);
        // The effect is parented to m_transform at its local origin so it moves with the unit; the
        // caller gets the object back.
        effectObj.transform.parent = m_transform;
        effectObj.transform.localPosition = Vector3.zero;
        return effectObj;
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        // The state machine and then the status see every message before this unit's own handling.
        if (m_stateMachineManager != null)
        {
            m_stateMachineManager.OccurEventActionMessage(msg, paramList);
        }

        if (m_status != null)
        {
            m_status.OccurEventActionMessage(msg, paramList);
        }

        switch (msg)
        {
            case ActionEventMessage.DeadEnd:
                {
                    // DeadEnd carries the dead unit's id, and only the first matching restrainer
                    // is removed. Example: a list of ids [7, 9, 7] after DeadEnd 7 becomes [9, 7],
                    // so the unit stays unable to act.
                    int id = (int)paramList[0];
                    for (int restraintIndex = 0; restraintIndex < m_restraintList.Count; restraintIndex++)
                    {
                        if (m_restraintList[restraintIndex].id != id)
                        {
                            continue;
                        }

                        m_restraintList.RemoveAt(restraintIndex);
                        break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Adds without a duplicate check, so each entry needs its own DeadEnd to clear.
    /// </summary>
    public void SetRestraint(Unit defender)
    {
        m_restraintList.Add(defender);
    }

    /// <summary>
    /// 넥서스인지 리턴
    /// </summary>
    public virtual bool IsNexus()
    {
        // Base units are never a nexus; subclasses can override this, and IsEnableCounter relies
        // on it.
        return false;
    }

    public bool IsGigantic()
    {
        // Uses the status's own unit script; without a status the unit is not gigantic.
        if (null == unitStatus)
        {
            return false;
        }

        if (unitStatus._unitScript._category1 == UnitCategory1.GiganticMonster)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 파티원안에 넣을때 허용여부에 따라서
    /// 바로 처리해야하는
    /// 아무 행동 안하는 유닛인지 리턴
    /// </summary>
    public bool IsDummy()
    {
        // A unit with no status counts as a dummy, as does the Dummy category or an AI that
        // reports itself as a dummy.
        if (null == unitStatus)
        {
            return true;
        }

        if (unitStatus._unitScript._category1 == UnitCategory1.Dummy)
        {
            return true;
        }

        if (null != m_currAI && m_currAI.IsDummyAI())
        {
            return true;
        }

        return false;
    }

    public bool IsMasuMonster()
    {
        // Gigantic monsters count as Masu monsters, and so does the MasuMonster category.
        if (null == unitStatus)
        {
            return false;
        }

        if (true == IsGigantic())
        {
            return true;
        }

        if (unitStatus._unitScript._category1 == UnitCategory1.MasuMonster)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 같은 팀이면 true 리턴
    /// </summary>
    public bool IsSameTeam(Unit target)
    {
        // 혼란시 모든 공격 가능
        if (m_statusSwitch._confusion)
        {
            // A confused unit treats every target, itself included, as not on its team.
            return false;
        }

        // ENEMY and ENEMYNPC each match only their own team. Any other team matches every target
        // except those two, so two NONE units count as the same team.
        if (m_teamIndex == TeamIndex.ENEMY)
        {
            if (target.GetTeamIndex() == TeamIndex.ENEMY)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (m_teamIndex == TeamIndex.ENEMYNPC)
        {
            if (target.GetTeamIndex() == TeamIndex.ENEMYNPC)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (target.GetTeamIndex() == TeamIndex.ENEMY)
            {
                return false;
            }

            if (target.GetTeamIndex() == TeamIndex.ENEMYNPC)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Has no effect unless the unit is casting; a cast is cut off by moving to ACTION_END.
    /// </summary>
    public void CancelCasting()
    {
        if (!IsCurrState(UnitState.CASTING))
        {
            return;
        }

        SetState(UnitState.ACTION_END);
    }

    #region 멤버 변수
    /// <summary>
    /// Per-unit battle flags. EndTurn and Reaction clear some of them, and SetDamage and
    /// ActiveAction read others.
    /// </summary>
    private UnitStatusSwitch m_statusSwitch = new UnitStatusSwitch();
    /// <summary>
    /// Cached root transform behind pos. m_transform is a separate assigned reference used for
    /// rotation and effect parenting.
    /// </summary>
    private Transform m_myTransform = null;

    /// <summary>
    /// Must be assigned before Awake, which reads its transform.
    /// </summary>
    public GameObject m_model;
    Transform m_modelTransform;

    public Transform m_transform;
    private TeamIndex m_teamIndex = TeamIndex.NONE;

    public GameObject m_lHand;
    public GameObject m_rHand;
    public GameObject m_lWeapon;
    public GameObject m_rWeapon;
    private UnitStatus m_status;
    /// <summary>
    /// Sent as this unit's id in broadcast messages and matched against DeadEnd ids.
    /// </summary>
    private int m_id = 0;

    private BaseAI m_currAI = null;
    private string m_name;

    private Tile m_startTile;
    /// <summary>
    /// The first tap of a two-tap confirm; null when no tap is pending.
    /// </summary>
    private Tile m_clickTile;
    public MeleeWeaponTrail m_rTrail;
    public MeleeWeaponTrail m_lTrail;

    private bool m_isLeader = false;

    private Tile m_currTile = null;

    /// <summary>
    /// Units currently restraining this one; a non-empty list blocks IsEnableAction.
    /// </summary>
    private List<Unit> m_restraintList = new List<Unit>();

    /// <summary>
    /// Protected so subclasses can reach the state machine.
    /// </summary>
    protected StateMachineManager m_stateMachineManager = null;

    // 상태바
    public StatusBar m_statusBar = null;

    private UnitScript m_unitScript = null;

    private bool m_autoPlayer = false;
    private bool m_autoBattle = false;

    private VisualShader m_visualShader = null;
    #endregion

    #region 자동 생성 프로퍼티

    /// <summary>
    /// Target pair filled by Click, ActiveActionByAI and UseRecoverySkill, and read by ActiveAction
    /// to choose the next state.
    /// </summary>
    public Tile _moveTile { get; set; }
    public Tile _skillTile { get; set; }
    #endregion
}
