using UnityEngine;

/// <summary>
/// Offers to restore one unit's stamina for crystals, priced from the seconds its stamina timer
/// reports.
/// </summary>
public class StageRecoveryStaminaPanel : GuiPanel {

	int m_unitIndex;			// 스태미나 회복해야할 유닛
	int m_calcCrystal;			// 소모되는 열쇠
	
	//--------------------------------------------------
	public UnitIcon m_unitIcon;						// 유닛 아이콘
	public CustomLabel m_staminaValueLabel;			// 990 / 990 
	public UISlider m_staminaSlider;				// 1.0
	public CustomLabel m_calcStaminaTimeLabel;		// 대충 몇분 남았다.
	public CustomLabel m_calcCrystalLabel;			// 필요 크리스탈
	
	//-------------------------------
	public override void UpdateOneSecond()
	{
		// ClosePanel sets m_unitIndex to 0, which stops this per-second refresh.
		if (m_unitIndex == 0)
			return;

		Process();
	}
	
	//-----------------------------------------------------------
	// 오픈!!
	public void OpenPanel(int unitIndex)
	{
		ShowPanel();
		m_unitIndex = unitIndex;
		
		// 유닛 아이콘 갱신
		m_unitIcon.SetTeammateInfo(null, unitIndex);
		
		// 스태미나 조각 미리 계산!!
		Process();
	}

	// 닫기!!
	public override void ClosePanel()
	{
		base.ClosePanel();

		m_unitIndex = 0;
	}
	
	//----------------------------------------------------
	// 결국 필요한 내용들을 계산하는 부분
	void Process()
	{
		// 스태미나 관련 고려사항!!!
		UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);
		m_staminaValueLabel.SetText(string.Format("{0} / {1}", unitData.currStamina, unitData.maxStamina));
		float val = (float)unitData.currStamina / (float)unitData.maxStamina;
		m_staminaSlider.value = val;
		
		// 몇분 몇초! 이거 이쁘게 적용시켜줄수 있자너~
		int seconds = TimerManager.Instance.GetStaminaTimer(m_unitIndex).GetMaxTime().totalSeconds;
		
		// 총 필요 크리스탈!! = 90분 = 전부 회복한다고 가정~
		// 90분마다 1개씩 추가!!
		m_calcCrystal = (int)(seconds / (60f * 90f)) + 1;				// 전부 회복은 90분!!!!
		
		// One crystal per started 90 minutes: 0 to 5399 seconds costs 1 and 5400 costs 2. A zero
		// timer costs nothing.
		if (seconds != 0) {
			// 결제하지 못하면 빨간색 표시!!!
			if (UserInfo.Instance.invenData.crystal >= m_calcCrystal) {
				m_calcCrystalLabel.color = Color.white;
			}
			else {
				m_calcCrystalLabel.color = Color.red;
			}
		} 
		else {
			m_calcCrystal = 0;
			
		}
		m_calcStaminaTimeLabel.SetTextScriptArgument( seconds );
		m_calcCrystalLabel.SetTextScriptArgument( m_calcCrystal);	
	}
	
	//------------------------------------------------------------
	// 회복 실행!!!!!
	public void RecoveryOK()
	{
		// 충분치 않으면.. 스킵!!!
		if (UserInfo.Instance.invenData.crystal < m_calcCrystal) {
			PopupInfo.Instance.SetTextIndex("LackAssets");
			return;
		}
		
		SoundManager.Instance.PlayActionSound("LevelUp");
		
		// The cost is whatever Process computed last, and that is refreshed each second while the
		// panel is open. A zero cost deducts nothing.
		UserInfo.Instance.invenData.crystal -= m_calcCrystal;
		UserInfo.Instance.teamData.RecoveryStamina(m_unitIndex, 100);
		
		ClosePanel();
	}
	
	
	//-------------------------------------------------------------------------
	// 회복 취소~
	public void RecoveryCancel()
	{
		ClosePanel();
	}
}
