/*
 * Plays the post-battle result sequence. OpenPanel fills the score labels and the End* steps
 * reveal them in turn. After the stars, a win waits through two timed steps for the stamp and the
 * bonus panel. A click closes the panel only once the sequence has ended, and auto battle or auto
 * test closes it at once.
 */
using UnityEngine;

public class ResultPanel : GuiPanel 
{
	public UISprite			m_victoryTexture;
	public UISprite			m_loseTexture;

	public CustomLabel		m_attackDefenceScoreLabel;
	public CustomLabel		m_killDeadScoreLabel;
	public CustomLabel		m_turnScoreLabel;
	public CustomLabel 		m_currScoreLabel;
	public UISprite			m_star1;
	public UISprite			m_star2;
	public UISprite			m_star3;
	public UISprite			m_stamp;

	public PerfectClearPanel	m_clearPanel;
	public RewardAssetsPanel	m_clearRewardGrid;
	public ResultBonusPanel		m_resultBonusPanel;

	/// <summary>
	/// While true, mouse clicks cannot close the panel.
	/// </summary>
	private bool			m_resultEffect;
	private bool			m_elapsedTimeEffect1 = false;
	private bool			m_elapsedTimeEffect2 = false;
	/// <summary>
	/// Both delayed steps count down this single value, and each one starts it at 1 second.
	/// </summary>
	private float			m_elapsedTime;
	
	public void Update()
	{
		// Nothing advances until the base panel's appear effect has finished.
		if(!m_appearEffectComplete) return;

		if(m_elapsedTimeEffect1)
		{
			m_elapsedTime -= Time.deltaTime;
			if(m_elapsedTime <= 0.0f)
			{
				m_elapsedTimeEffect1 = false;
				m_elapsedTime = 0f;
				m_stamp.gameObject.SetActive(true);
				SoundManager.Instance.PlayActionSound("Stamp");
			}
		}

		if(m_elapsedTimeEffect2)
		{
			m_elapsedTime -= Time.deltaTime;
			if(m_elapsedTime <= 0.0f)
			{
				m_elapsedTimeEffect2 = false;

				//퍼펙트 승리, 자동 테스트가 아닐 때, 클리어 아이템이 존재할 때, 받지 않았을 때
				if(UserInfo.Instance.stageData.numStar == 3 && AutoTestManager.Instance == null  
					&& UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._firstClearReward._itemList.Count != 0 && UserInfo.Instance.stageData.IsRecieveClearReward(UserInfo.Instance.stageData.stageScript._stageIndex, ChanceManager.Instance.m_difficult) == false)
				{
					// Opens on a three-star win outside auto test when the stage has first-clear
					// items not yet received; the return leaves m_resultEffect true, so clicks no
					// longer close the result.
					m_clearPanel.OpenPanel();
					m_clearRewardGrid.SetAssets(UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._firstClearReward);
					return;
				}
				//결과창 종료
				else
				{
					//결과 리턴
					m_resultEffect = false;

					//즉시 종료
					if(UserInfo.Instance.stageData.autoBattleSystem == true || AutoTestManager.Instance)
						ExitResult();
				}
			}
		}

		// Once the sequence is over, any left click closes the panel.
		if(m_resultEffect == true) return;

		if(Input.GetMouseButtonDown(0) == true)
		{
			ExitResult();
		}
	}

	public void OpenPanel() 
	{
		ShowPanel();

		//결과 출력
		m_resultEffect = true;

		//킬링 스코어
		m_attackDefenceScoreLabel.SetTextScriptArgument( UserInfo.Instance.stageData.attackDefenceScore );
		m_killDeadScoreLabel.SetTextScriptArgument( UserInfo.Instance.stageData.killDeadScore );
		m_turnScoreLabel.SetTextScriptArgument( UserInfo.Instance.stageData.turnScore );
		m_currScoreLabel.SetTextScriptArgument( UserInfo.Instance.stageData.score );
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public override void EffectAppearEnd()
	{
		base.EffectAppearEnd();

		//승리 판정
		if(UserInfo.Instance.stageData.lose == true)
		{
			//승리/실패 텍스쳐
			m_loseTexture.gameObject.SetActive(true);
		}
		else
		{
			//승리/실패 텍스쳐
			m_victoryTexture.gameObject.SetActive(true);
		}

	}
	
	public void ExitResult()
	{
		ClosePanel();
	}

	/// <summary>
	/// Each step reveals the next label in the order attack/defence, kill/death, turn, then total
	/// score.
	/// </summary>
	public void EndResultTexture()
	{
		//킬링 스코어
		m_attackDefenceScoreLabel.SetActive(true);
	}

	public void EndAttackDefenceScore()
	{
		//처치 및 사망 점수
		m_killDeadScoreLabel.SetActive(true);
	}

	public void EndKillDeadScore()
	{
		//턴 점수
		m_turnScoreLabel.SetActive(true);
	}

	public void EndTurnScore()
	{
		//최종 점수
		m_currScoreLabel.SetActive(true);
	}

	/// <summary>
	/// A star count other than 2 or 3 is shown as one star with the Normal stamp.
	/// </summary>
	public void EndCurrScore()
	{
		//승리했을 경우 별표시
		if(UserInfo.Instance.stageData.numStar == 3)
		{
			m_star1.gameObject.SetActive(true);
			m_star2.gameObject.SetActive(true);
			m_star3.gameObject.SetActive(true);

			//정장 이펙트 교체
			m_stamp.spriteName = "Perfect";
		}
		else if(UserInfo.Instance.stageData.numStar == 2)
		{
			m_star1.gameObject.SetActive(true);
			m_star2.gameObject.SetActive(true);

			//정장 이펙트 교체
			m_stamp.spriteName = "Great";
		}
		else
		{
			m_star1.gameObject.SetActive(true);

			//정장 이펙트 교체
			m_stamp.spriteName = "Normal";
		}
	}

	public void EndStarEffect()
	{
		//승리 시 결과 처리
		if(UserInfo.Instance.stageData.lose == false)
		{
			// A win waits 1 second in Update, then shows the stamp and plays its sound.
			m_elapsedTimeEffect1 = true;
			m_elapsedTime = 1;
		}
		//패배 시 결과 종료
		else
		{
			//결과 리턴
			m_resultEffect = false;

			//즉시 종료
			if(UserInfo.Instance.stageData.autoBattleSystem == true || AutoTestManager.Instance)
				ExitResult();
		}
	}

	public void EndStampEffect()
	{
		// After this second 1 second wait, Update chooses between the first-clear reward panel and
		// ending the sequence.
		m_elapsedTimeEffect2 = true;
		m_elapsedTime = 1;

		//보정 정보 출력
		m_resultBonusPanel.OpenPanel();
	}
}
