using UnityEngine;

// 스킬이 거는 버프 하나의 정보. _buffType 이름의 BuffEffectBase 클래스가 만들어진다.
public class BuffData
{
    public BuffType _buffType;
    public StatusIndex _statIndex;
    public float _value;
    public float _maxValue;
    public int _keepTurn;               // -1 이면 끝나지 않는다.
    public string _effectName;

    // 메시지 버프
    public ActionEventMessage _message;
    public StatusIndex _targetStatIndex;
    public float _targetValue;
    public bool _targetValueUp;
    public int _targetNum;
    public bool _targetNumUp;
    public bool _checkOurTeam;
    public TileSize _checkTileSize;

    // 추가로 거는 버프
    public bool _addBuffGood;
    public int _addBuffKeepTurn;

    public BuffData()
    {
        Reset();
    }

    public void Reset()
    {
        _buffType = BuffType.None;
        _statIndex = StatusIndex.None;
        _value = 0f;
        _maxValue = 0f;
        _keepTurn = 0;
        _effectName = string.Empty;
        _message = ActionEventMessage.None;
        _targetStatIndex = StatusIndex.None;
        _targetValue = 0f;
        _targetValueUp = false;
        _targetNum = 0;
        _targetNumUp = false;
        _checkOurTeam = false;
        _checkTileSize = new TileSize();
        _addBuffGood = false;
        _addBuffKeepTurn = 0;
    }
}
