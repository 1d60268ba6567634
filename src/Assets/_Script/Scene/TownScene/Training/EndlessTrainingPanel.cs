/*
 * Runs the endless training screen. TrainingPanel shows it, and EndlessTrainingPanel.Refresh lays
 * out five slots from the count of cleared endless stages. When an EndlessTrainingInfo slot's
 * button is pressed, it stores its stage in stage data, flags endless training, sets the
 * difficulty and opens the stage info panel. Only the playable slot gets a stage script; the other
 * slots show a number and have their button disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessTrainingInfo : MonoBehaviour
{
	int m_stageIndex = 0;
	StageScript m_stageScript = null;
	public CustomButton m_enterButton;
	public UISprite m_nextArrow;
	public UISprite m_lockSprite;

	public void SetStageScript(int stageIndex, StageScript stageScript)
	{
		m_stageScript = stageScript;
		m_stageIndex = stageIndex;
		m_enterButton.m_text.SetTextArgument("{0}", stageIndex);
	}

	public void SetComplete()
	{
		m_enterButton.SetEnable(false);
	}

	public void SetLock()
	{
		m_enterButton.SetEnable(false);
		m_lockSprite.gameObject.SetActive(true);
	}

	// 버튼
	void TrainingEndlessSelect()
	{
		UserInfo.Instance.stageData.stageScript = m_stageScript;
		// TownScene.Start reads this flag on return to advance or end the endless run.
		UserInfo.Instance.stageData.endlessTraining = true;


		// 단계에 맞는 난이도 설정
		if(m_stageIndex <= 5)
		{
			// Each band covers five stage numbers: 1 to 5 is Normal, 6 to 10 Hard, 11 to 15 Hell,
			// 16 to 20 Impossible, and anything above is OhMyGod. Stage 8, for example, gives
			// Hard.
			ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Normal);
		}
		else if(m_stageIndex <= 10)
		{
			ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hard);
		}
		else if(m_stageIndex <= 15)
		{
			ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hell);
		}
		else if(m_stageIndex <= 20)
		{
			ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Impossible);
		}
		else
		{
			ChanceManager.Instance.SetDungeonDifficult(StageDifficult.OhMyGod);
		}
		
		TownScene.Instance.m_stageInfoPanel.OpenPanel(m_stageScript);
	}
}

public class EndlessTrainingPanel : FFMonoBehaviour
{
	/// <summary>
	/// Refresh addresses indexes 0 to 4, so the array needs five slots.
	/// </summary>
	public EndlessTrainingInfo[] m_endlessInfo = new EndlessTrainingInfo[5];
	public CustomLabel m_currTimeLabel;
	public CustomButton m_resetButton;

	public override void UpdateOneSecond()
	{
		System.DateTime now = System.DateTime.Now;
		
		m_currTimeLabel.SetTextScriptArgument(now.Hour, now.Minute, now.Second);
	}

	/// <summary>
	/// Hiding does nothing; only showing refreshes the slots.
	/// </summary>
	public void ShowPanel(bool show)
	{
		if(show)
		{
			Refresh();
		}
	}

	/// <summary>
	/// With a cleared count of 7, slots 0 and 1 show 6 and 7 as completed, and slot 2 offers stage
	/// 8 using scriptList[7 % 5 = 2]. Slots 3 and 4 show 9 and 10 as locked. Slot 0 appears only
	/// after two clears and slot 1 after one. The Endless stage list must hold more than count % 5
	/// entries.
	/// </summary>
	public void Refresh()
	{

		// 현재 가능한 무한 훈련
		if(UserInfo.Instance.dungeonData.enableEndlessTrainingReset)
		{
			m_resetButton.SetEnable(true);
		}
		else
		{
			m_resetButton.SetEnable(false);
		}

		// 어차피 최대 표기 숫자는 5개라 다 꺼버림
		for(int i = 0; i < m_endlessInfo.Length; ++i)
		{
			m_endlessInfo[i].gameObject.SetActive(false);
		}

		List<StageScript> scriptList = ScriptManager.Instance.GetStageListByType(StageType.Endless);
		// 연속으로 깬 무한훈련 번호 
		int endlessTriningIndex = UserInfo.Instance.dungeonData.endlessTriningIndex;

		// -2
		if(endlessTriningIndex >= 2)
		{
			m_endlessInfo[0].gameObject.SetActive(true);
			m_endlessInfo[0].SetComplete();
			m_endlessInfo[0].SetStageScript(endlessTriningIndex - 1, null);
		}

		// -1
		if(endlessTriningIndex >= 1)
		{
			m_endlessInfo[1].gameObject.SetActive(true);
			m_endlessInfo[1].SetComplete();
			m_endlessInfo[1].SetStageScript(endlessTriningIndex, null);
		}


		// + 1
		int endlessMatchIndex = endlessTriningIndex % 5;
		m_endlessInfo[2].gameObject.SetActive(true);
		m_endlessInfo[2].SetStageScript(endlessTriningIndex + 1, scriptList[endlessMatchIndex]);

		// + 2
		m_endlessInfo[3].gameObject.SetActive(true);
		m_endlessInfo[3].SetStageScript(endlessTriningIndex + 2, null);
		m_endlessInfo[3].SetLock();

		// + 3
		m_endlessInfo[4].gameObject.SetActive(true);
		m_endlessInfo[4].SetStageScript(endlessTriningIndex + 3, null);
		m_endlessInfo[4].SetLock();
	}

	/// <summary>
	/// Restores teammate HP and resets the endless index, then disables the reset button until
	/// dungeon data enables it again.
	/// </summary>
	public void TrainingResetEndless()
	{
		UserInfo.Instance.teamData.ResetCurrHp();
		UserInfo.Instance.dungeonData.ResetEndlessTrainingIndex();
		UserInfo.Instance.dungeonData.SetEnableTrainingReset(false);
		
		Refresh();
	}
}

public class TrainingPanel : GuiPanel
{
	public EndlessTrainingPanel m_endlessTrainingPanel;

	public void OpenPanel()
	{
		ShowPanel();

		m_endlessTrainingPanel.ShowPanel(true);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_endlessTrainingPanel.ShowPanel(false);
	}

	public void TrainingExit()
	{
		ClosePanel();
	}

}
