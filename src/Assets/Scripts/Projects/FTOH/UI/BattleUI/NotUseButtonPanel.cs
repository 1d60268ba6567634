/*
 * Shows a fading notice with exactly one of three labels active: auto battle reserved on, reserved
 * off, or perfect clear required. EndAlpha hides the panel.
 */
using UnityEngine;

public class NotUseButtonPanel : FFMonoBehaviour 
{
	public CustomLabel		m_limitPerfectLabel;			//퍼펙트 클리어 제한
	public CustomLabel		m_reservedAutoOnLabel;			//예약이 끝날 시 자동 전투 시작
	public CustomLabel		m_reservedAutoOffLabel;			//예약이 끝날 시 수동 전투 전환
	public TweenAlpha 		m_alpha;

	public void ReservedAutoOn()
	{
		// Rewinding first makes a repeated notice fade again from the start, even if the previous
		// fade is still running.
		m_alpha.ResetToBeginning();
		m_alpha.PlayForward();
		gameObject.SetActive(true);

		m_reservedAutoOnLabel.SetActive(true);
		m_limitPerfectLabel.SetActive(false);
		m_reservedAutoOffLabel.SetActive(false);
	}

	public void ReservedAutoOff()
	{
		m_alpha.ResetToBeginning();
		m_alpha.PlayForward();
		gameObject.SetActive(true);

		m_reservedAutoOnLabel.SetActive(false);
		m_limitPerfectLabel.SetActive(false);
		m_reservedAutoOffLabel.SetActive(true);
	}

	public void RequirePerfect()
	{
		m_alpha.ResetToBeginning();
		m_alpha.PlayForward();
		gameObject.SetActive(true);

		m_reservedAutoOnLabel.SetActive(false);
		m_limitPerfectLabel.SetActive(true);
		m_reservedAutoOffLabel.SetActive(false);
	}

	public void EndAlpha()
	{
		gameObject.SetActive(false);
	}
}
