// Korean..Japanese = 텍스트 열 순서
public enum LanguageIndex
{
	None,
	Korean,
	English,
	Chinese_ch,
	Chinese_th,
	Japanese
}

public enum TeamLineupIndex
{
	Name,
	Level,
	Type
}

public enum StageLineupIndex
{
	None,
	Name,
	Level,
	Type
}

public enum InputBoxIndex
{
	None,
	PlayerName
}

public delegate void DelegateClickUnitIcon(UnitIcon unitIcon);
public delegate bool DelegateIsPlayer();
public delegate void DelegateEnhanceExit();
public delegate void DelegateEvolutionExit();
public delegate void DelegateRebirthExit();
public delegate void DelegateSkillExit();
