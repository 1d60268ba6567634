using UnityEngine;

/// <summary>
/// Values are implicit integers, so inserting a member renumbers every later one. That matters
/// wherever these values are stored as numbers. Max stays last and equals the count.
/// </summary>
public enum ActionEventMessage
{
	None,
	ActionEnd,
	AttackTag,
	AttackTarget,
	BeginAttack,
	ChangeEssence,
	ChangeHP,
	ChangeMP,
	CounterAttackTag,
	CriticalAttack,
	CriticalDamageEnd,
	DeadEnd,
	DamageEnd,
	DamageStart,
	DeadEvade,
	EndTurn,
	ExplosionEssence,
	FirstBeginAttack,
	FirstDamage,
	FirstKillStart,
	KillStart,
	Rest,
	SkillTarget,
	StartTurn,
	StartGame,
	Stun,
	BattleEnd,
	
	AlertStart,
	AllPlayerTeamDead,
	AllEnemyTeamDead,
	ClickTile,
	MoveComplete,
	StartPlayerTurn,
	
	EndBattle,
	
	AddTeamMate, // 팀메이트 영입
	EndSelectButton,
	SelectButton1,
	SelectButton2,
	SelectButton3,
	SelectButton4,
	SelectButton5,
	Gen,	// 잠재능력 뽑기
	ClickButton,
	ClickMessageOKButton, // 메시지 박스를 닫을 때

	RecieveQuestReward, // 퀘스트 보상 수령
	RecieveAchivementReward, // 업적 보상 수령

	ChatSkip,			
	EndTalkDialog,
	EndChatEffect,		// 채팅중 화면 효과 종료
	JoinActionEnd,		// 영입씬에서 액션 종료
	CompleteStage,		// 스테이지 완료
	FailStage,				// 스테이지 실패
	CompleteQuest,		// 퀘스트 완료
	CompleteInputPanel,	// 입력창 완료

	UnitLevelUp,		// 레벨업
	GainItem,			// 아이템 획득
	UseItem,			// 아이템 사용
	CompleteArbeit,		// 자금 미션 완료
	MeetMasu,			// 미스테리 던전 조우
	UnlockJob,			// 해금직업

	ChangeDay,			// 게임 날짜 변경

	ReviewEnd,			// 리뷰 종료

	// == Max
	Max
}
