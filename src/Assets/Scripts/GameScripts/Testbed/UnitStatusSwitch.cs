using UnityEngine;

// 전투 중 유닛의 상태 스위치.
public class UnitStatusSwitch
{
    // 턴 동안
    public int _addAttack;
    public int _reAction;
    public bool _rest;
    public bool _notAttack;
    public bool _notMove;
    public int _connectionTurn;

    // 턴당 1회 제한
    public bool _duplicateAttack;
    public bool _duplicateDamage;
    public bool _duplicateKill;

    // 상태 이상
    public bool _sleep;
    public bool _confusion;
    public Unit _provocationTarget;

    // 점수, 전리품
    public bool _oneKill;
    public bool _throphy = true;
}
