public enum GameState
{
	WaitReady,
	ShowEndCondition,
	Disposition,
	Play,
	ResultReady,
	Result,
	Reward
}

public enum TeamIndex
{
	NONE,
	PLAYER,
	NPC,
	ENEMY,
	ENEMYNPC
}

public enum UnitState
{
	IDLE,
	MOVE,
	ATTACK,
	CASTING,
	COUNTER,
	DAMAGE,
	DEAD,
	ACTION_END
}

public enum DamageType
{
	None,
	Critical,
	Block,
	Evade
}

public enum BattleSpeed
{
	Normal,
	Unlimit
}

// 이름 = GameEndCondition 클래스 이름
public enum GameEndConditionType
{
	None,
	AllDead,
	AllKill,
	ReachTotalTurn,
	UnitDead,
	UnitKill
}

public enum MapTerrain
{
	None,
	Brick01,
	Soil01,
	Water01
}

public delegate void DelegateUnitSelect(int unitIndex);
