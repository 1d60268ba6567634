public enum StageType
{
	None,
	Masu,
	CleanupMyst,
	Endless
}

// 0..4 = 보상 위치
public enum StageDifficult
{
	Normal,
	Hard,
	Hell,
	Impossible,
	OhMyGod
}
