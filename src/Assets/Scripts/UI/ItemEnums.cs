public enum ItemType
{
	None,
	SoulStone,
	SkillBook,
	Rune,
	EnhanceRune,
	RebirthStone,
	// == Max
	EndOfItemType
}

public enum ItemGrade
{
	None,
	Normal,
	High,
	Highest,
	Unique
}

public enum ItemDropType
{
	None,
	Grade1,
	Grade3,
	HighSoulStone,
	UniqueSoulStone,
	// == Max
	EndOfItemDropType
}

public enum ItemActionType
{
	None,
	ActionPointPotion,
	StaminaPotion,
	LevelUpPotion,
	SummonSoulStone,
	VipTicket,
	EventDungeonOpen,
	MasuDungeonOpen,
	// == Max
	EndOfItemActionType
}

public enum EnhanceStatusIndex
{
	None,
	PhysicalDefence,
	MagicalDefence
}

public delegate void ClickItemIcon(int itemIndex);
public delegate void ClickEnhanceRuneIcon(EnhanceRuneIcon icon, int arrayIndex);
