using UnityEngine;

/// <summary>
/// One row in the stage team list. Being short on stamina, on arbeit, or excluded from story each
/// blocks both battle entry and selection.
/// </summary>
public class StageTeamList : FFMonoBehaviour {
	
	protected int m_unitIndex;									// 유닛 인덱스
	protected DelegateClickUnitIcon m_clickUnitIcon = null;		// 콜백용 변수!!!!
	
	public UnitIcon m_unitIcon;									// 유닛 아이콘 모듈
	public UISlider m_staminaSlider;							// 스태미나 슬라이더
	public CustomLabel m_staminaValueLabel;						// 스태미나 수치값
	public UISprite m_enableSprite;								// 체크표시
	
	public GameObject m_lackStaminaObject;						// 스태마나가 없다!!!
	public GameObject m_arbeitObject;							// 알바중!!!
	public GameObject m_exceptStoryObject;						// 스토리 진행에서 제외...
	
	bool m_arbeit = false;										// 알바중!!
	bool m_lackStamina = false;									// 스태미나가 없다!!
	bool m_exceptStory = false;									// 스토리 진행에서 제외...
	
	
	public override void UpdateOneSecond()
	{
		// Reads StageInfoPanel.Instance.m_stageScript every second, so the stage panel must have a
		// stage set.
		CheckEnableEntry();
	}
	
	//-------------------------------------------------------
	// 참가 가능 여부를 체크!!!
	void CheckEnableEntry()
	{

		// 유닛 정보 가져오깅!!!
		UnitSaveData script = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);
		
		// 스태미나 슬라이드 처리!!
		m_staminaSlider.value = ((float)script.currStamina / (float)script.maxStamina);
		
		// 스태미나 수치 표시!!
		m_staminaValueLabel.SetTextArgument("{0} / {1}", script.currStamina,  script.maxStamina);
		
		// 스태미나가 충분하면.....
		if (script.currStamina >= StageInfoPanel.Instance.m_stageScript._useStamina) {
			// Each row with enough stamina makes the whole panel refresh, once per second per such
			// row.
			LackStamina(false);
			
			// 패널 갱신!
			StageInfoPanel.Instance.Refresh();
		}
		else {
			LackStamina(true);
		}
	}
	
	//----------------------------------------------------------
	// 유닛을 셋팅!!!
	public virtual void SetTeammateInfo(int unitIndex)
	{
		// 콜백용 변수 초기화
		if (m_clickUnitIcon == null)
			m_clickUnitIcon = new DelegateClickUnitIcon(ClickUnitIcon);
		
		// The click delegate is created once and reused when the row is set again.
		m_unitIndex = unitIndex;
		m_unitIcon.SetTeammateInfo(m_clickUnitIcon, unitIndex);
		
		ExceptStory(StageInfoPanel.Instance.m_stageScript.IsExceptStory(unitIndex));
		if (UserInfo.Instance.arbeitData.IsArbeit(m_unitIndex))
			SetArbeit(true);
		else
			SetArbeit(false);	
		// The arbeit and story flags are set before this check, so the panel Refresh it may
		// trigger already sees them.
		CheckEnableEntry();
	}
	
	
	public int unitIndex
	{
		get {return m_unitIndex;}
	}
	
	//------------------------------
	// 스태미나 처리!!
	public void LackStamina(bool lack)
	{
		m_lackStamina = lack;
		m_lackStaminaObject.SetActive(lack);
	}
	
	public void SetArbeit(bool arbeit)
	{
		m_arbeit = arbeit;
		m_arbeitObject.SetActive(arbeit);
	}
	
	public void ExceptStory(bool except)
	{
		m_exceptStory = except;
		m_exceptStoryObject.SetActive(except);
	}
	
	public bool IsLackStamina()
	{
		return m_lackStamina;
	}
	
	public virtual bool IsEnaleBattle()
	{
		// 스태미나가 없으면 플레이 못함
		if(m_lackStamina) {
			return false;
		}
		
		// 알바 중~ 이면,.. 패스!!
		if(m_arbeit) {
			return false;
		}
		
		if(m_exceptStory) {
			return false;
		}
		return true;
	}
	
	//--------------------------------------------------------
	// 배틀 진행!!
	public virtual void SetSelect(bool enable)
	{
		// 알바 중이면 안됨
		if(m_arbeit) {
			return;
		}
		
		// 스태미나 없으면 안됨
		if(m_lackStamina) {
			return;
		}
		
		if(m_exceptStory) {
			return;
		}
		
		// Reached only when no block flag is set; blocked rows keep whatever checkmark they had.
		m_enableSprite.gameObject.SetActive(enable);
	}
	
	//-------------------------------------------------------
	// 콜백용 변수 처리~
	public virtual void ClickUnitIcon(UnitIcon unitIcon)
	{
		// Uses the icon's unit index, which SetTeammateInfo set to the same value as m_unitIndex.
		StageInfoPanel.Instance.StageTeamListSelect(m_unitIcon.unitIndex);
	}
}
