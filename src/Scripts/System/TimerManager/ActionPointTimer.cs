/*
 * Refills the player's action points by one every 270 seconds until playerData reports the
 * maximum, and records each refill second in playerData.lastActionPointTime. SyncTimer credits
 * time that passed since that record, UpdateOneSecond counts down while running and pauses at the
 * cap, and GetMaxTime gives the seconds left until the points are full.
 */
using UnityEngine;

public class ActionPointTimer : TimerObject
{
	public override void Awake ()
	{
		base.Awake ();
        m_recoveryTime = new TimeData(4 * 60 + 30);
	}

	public override void UpdateOneSecond ()
	{
		if (UserInfo.Instance.playerData.IsMaxActionPoint ()) {
            m_isFull = true;
			return;
		}

		// Leaving the full state restarts the interval. If the clock reads earlier than the last
		// saved second, the countdown is lengthened by the gap and anchored at lastSaveSecond:
		// lastSave 1000 and total 940 give 270 + 60 = 330.
		if (m_isFull) {
			m_isFull = false;

			if (TimerManager.Instance.IsCheckTime ()) {
				m_elapsedTime = m_recoveryTime;
				UserInfo.Instance.playerData.lastActionPointTime = TimerManager.Instance.totalSecond;
			} else {
				m_elapsedTime = m_recoveryTime + (TimerManager.Instance.lastSaveSecond - TimerManager.Instance.totalSecond);
				UserInfo.Instance.playerData.lastActionPointTime = TimerManager.Instance.lastSaveSecond;
			}
		}

		m_elapsedTime--;

		if (m_elapsedTime <= 0) {
			m_elapsedTime = m_recoveryTime;
			
			UserInfo.Instance.invenData.actionPoint ++;
			UserInfo.Instance.playerData.lastActionPointTime = TimerManager.Instance.totalSecond;
		}
	}

	public override void SyncTimer (TimeData currTime)
	{
		TimeData durationTime = currTime - UserInfo.Instance.playerData.lastActionPointTime;
		
		if (durationTime < 0) {
			// A last time in the future makes durationTime negative, so the countdown exceeds one
			// interval: -30 gives 300.
			m_elapsedTime = m_recoveryTime - durationTime;
		}
		else {
			int remainingActionPoint = UserInfo.Instance.playerData.maxActionPoint - UserInfo.Instance.invenData.actionPoint;
			// Only whole intervals count. 600 seconds gives 2 points, the last time moves on by
			// 540, and the countdown resumes at 270 - 60 = 210.
			int totalRecoveryPoint = durationTime / m_recoveryTime;
		
			if(totalRecoveryPoint >= remainingActionPoint)
			{
				UserInfo.Instance.invenData.actionPoint = UserInfo.Instance.playerData.maxActionPoint;
				UserInfo.Instance.playerData.lastActionPointTime = currTime;
		
				m_elapsedTime = m_recoveryTime;
				m_isFull = true;
			}
			else {
				UserInfo.Instance.invenData.actionPoint += totalRecoveryPoint;
				UserInfo.Instance.playerData.lastActionPointTime += m_recoveryTime * totalRecoveryPoint;
				
				m_elapsedTime = m_recoveryTime - (durationTime - m_recoveryTime * totalRecoveryPoint);
			}
		}
	}

	public TimeData GetMaxTime ()
	{
	   if (UserInfo.Instance.playerData.IsMaxActionPoint())
	       return new TimeData(0);

	   // The rest of the current interval plus one full interval per further missing point: max
	   // 10, current 7 and countdown 100 give 100 + 270 * 2 = 640.
	   return m_elapsedTime + m_recoveryTime * (UserInfo.Instance.playerData.maxActionPoint - UserInfo.Instance.invenData.actionPoint - 1);
	}
}
