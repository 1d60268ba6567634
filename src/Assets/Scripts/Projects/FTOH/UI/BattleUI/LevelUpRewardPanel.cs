/*
 * Restarts the alpha tween and shows the panel; EndAlpha hides it again.
 */
using UnityEngine;

public class LevelUpRewardPanel : MonoBehaviour
{
	public TweenAlpha	m_alpha;

	//보상 출력
	public void SetReward()
	{
		m_alpha.ResetToBeginning();
		m_alpha.PlayForward();
		gameObject.SetActive(true);
	}
	//알파 종료
	public void EndAlpha()
	{
		gameObject.SetActive(false);
	}
}
