// Start..Belong7 = 0..10 (소속 스킬), Select1..3 = 11..13, 저장 슬롯 15개
public enum SkillSlotIndex
{
	Start,
	Attack,
	Recovery,
	LeaderSkill,
	Belong1,
	Belong2,
	Belong3,
	Belong4,
	Belong5,
	Belong6,
	Belong7,
	Select1,
	Select2,
	Select3,
	Unknown,
	// == Max
	__End
}

public enum SkillType
{
	None,
	CommonSkill,
	EssentialSkill,
	DefenderSkill,
	AttackerSkill,
	RangerSkill,
	MagicianSkill,
	HealerSkill,
	MonsterSkill,
	// == Max
	__End
}

public enum SkillActionType
{
	NormalAttack,
	RecoveryHp,
	RecoveryMp,
	Buff,
	Debuff,
	Purification,
	Summon
}

public enum TargetType
{
	EnemyTarget,
	GlobalEnemy,
	GlobalFriendly,
	TileTarget
}

public enum TileSizeIndex
{
	None,
	Quadrangle,
	Rhomboidal,
	Line,
	HalfLine,
	Box,
	// == Max
	Max
}

public enum ButtonGroupIndex
{
	BelongSkill,
	SelectSkill,
	ActiveNotHave
}

public delegate void DelegateSkillStrengthen();
public delegate void DelegateSkillLearn(SkillSaveData saveData);
