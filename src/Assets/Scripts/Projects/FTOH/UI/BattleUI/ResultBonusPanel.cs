using UnityEngine;

public class ResultBonusPanel : GuiPanel
{
	public CustomLabel		m_stageDifficultLabel;
	public CustomLabel		m_difficultBonusLabel;
	public CustomLabel		m_resultBonusLabel;
	public CustomLabel		m_rewardBonusLabel;
	public CustomLabel		m_perfectBonusLabel;

	public void OpenPanel()
	{
		ShowPanel();

		StageDifficult stageDifficult = ChanceManager.Instance.m_difficult;

		//각 보정
		//난이도별 디파인 수치 적용
		float stageDifficultBonus = (int)stageDifficult + 1;
		//1성 : 1 2성 : 1.5 3성 : 2    
		float clearBonus = (1 + (UserInfo.Instance.stageData.numStar - 1) * 0.5f);		

		//라벨 출력
		//스테이지 난이도
		m_stageDifficultLabel.SetTextScriptArgument(stageDifficult);
		//난이도 보정
		m_difficultBonusLabel.SetTextScriptArgument(stageDifficultBonus);
		//결과 보정
		m_resultBonusLabel.SetTextScriptArgument(clearBonus);
		//총 보정
		m_rewardBonusLabel.SetTextScriptArgument(stageDifficultBonus + clearBonus);
		
		//퍼펙트 승리 보정
		if(UserInfo.Instance.stageData.numStar == 3)
			m_perfectBonusLabel.SetActive(true);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}
}
