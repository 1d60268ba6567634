/*
 * Index enums for AI checks. Each starts with None and ends with Max, whose value equals the
 * number of entries before it.
 */
using UnityEngine;

public enum AIActionCheckIndex
{
	None,
	Move,
	Battle,
	Rest,
	// ==
	Max
}

public enum AIAgroIndex
{
	None,
	LowHP,
	HighHP,
	HighMana,
	ManyTarget,
	CurrTile,
	NoDebuff,
	// == Max
	Max
}

public enum AITileCheckIndex
{
	None,
	StayCurrTile,
	FindBestAttackSkillTile,
	FindBestMoveTileNumTarget,
	DangerousTile,
	EnemyNearTile,
	FriendlyNearTile,
	LowHpEnemyNearTile,
	LowHpFriendlyNearTile,
	MarchNexus,
	TargetWayPoint,
	// == Max
	Max
}
