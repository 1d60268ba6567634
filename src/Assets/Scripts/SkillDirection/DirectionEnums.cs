public enum EffectAttachIndex
{
	None,
	Attacker,
	Defender,
	Weapon,
	AttackerAttach,
	DefenderAttach,
	WeaponAttach
}

public enum DirectionIndex
{
	None,
	Effect,
	Sound,
	Event,
	LTrail,
	RTrail
}
