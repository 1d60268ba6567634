public enum UnitType
{
	None,
	Defender,
	Attacker,
	Ranger,
	Magician,
	Healer,
	SoulStone,
	Structure,
	Dog,
	// == Max
	Count
}

public enum UnitWeapon
{
	None,
	// == Max
	__End
}

public enum Gender
{
	None,
	Man,
	Woman,
	Monster,
	Dog,
	// == Max
	Count
}

public enum UnitCategory1
{
	None,
	Dummy,
	GiganticMonster,
	MasuMonster,
	// == Max
	__End
}

public enum AiType
{
	None,
	Default = None,	// 유닛 자신의 AI 를 그대로 (ObjectManager.AddUnit, 배치는 None 을 넘긴다)
	AlertAI,
	AttackerAI,
	BoneDrakeAI,
	CatapultAI,
	DefenderAI,
	DrakeAI,
	HealerAI,
	HoldAI,
	KentaurosAI,
	Kentauros_bAI,
	Kentauros_rAI,
	KingScorpionAI,
	KingScorpion_sAI,
	MagicianAI,
	NexusMarchAI,
	PatrolAlertAI,
	PatrolSightAI,
	RangerAI,
	SightAI,
	SleepAI,
	StructureAI,
	WereBearAI,
	WolfAI,
	// == Max
	__End
}

// MaxHealthPoint..Max 사이의 순서 = BalanceStat 의 열 순서
public enum StatusIndex
{
	None,
	MaxHealthPoint,
	MaxManaPoint,
	PhysicalAttack,
	MagicalAttack,
	PhysicalDefence,
	MagicalDefence,
	Move,
	TurnSpeed,
	AddDamage,
	ReduceDamage,
	Block,
	Evade,
	Critical,
	CriticalDamage,
	GainAssets,
	// == Max
	Max
}
