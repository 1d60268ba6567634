/*
 * Adds one myst stage through dungeonData.AddStage every 7200 seconds until IsMaxMystStage holds,
 * and tracks the last addition in lastMystSuppressionTime. SyncTimer credits stages for the time
 * since then, and UpdateOneSecond counts down while running and pauses at the cap.
 */
using UnityEngine;

public class SuppressionMystTimer : TimerObject
{
	public override void Awake ()
	{
		base.Awake ();
        m_recoveryTime = new TimeData(7200);
    }

	public override void UpdateOneSecond ()
	{
		if (UserInfo.Instance.dungeonData.IsMaxMystStage()) {
            m_isFull = true;
            return;
		}

		if (m_isFull) {
			m_isFull = false;

			// Restarts the interval. If the clock is behind the last saved second, it adds the gap
			// and anchors at lastSaveSecond.
			if (TimerManager.Instance.IsCheckTime ()) {
                m_elapsedTime = m_recoveryTime;
                UserInfo.Instance.dungeonData.SetLastSuppressionTime (TimerManager.Instance.totalSecond);
			} else {
                m_elapsedTime = m_recoveryTime + (TimerManager.Instance.lastSaveSecond - TimerManager.Instance.totalSecond);
                UserInfo.Instance.dungeonData.SetLastSuppressionTime (TimerManager.Instance.lastSaveSecond);
			}
		}

		m_elapsedTime--;

		if (m_elapsedTime <= 0) {
			m_elapsedTime = m_recoveryTime;
			
			UserInfo.Instance.dungeonData.AddStage();
            UserInfo.Instance.dungeonData.SetLastSuppressionTime (TimerManager.Instance.totalSecond);
		}
	}

	public override void SyncTimer (TimeData currTime)
	{
        TimeData durationTime = currTime - UserInfo.Instance.dungeonData.lastMystSuppressionTime;
		
		if (durationTime < 0) {
            m_elapsedTime = m_recoveryTime - durationTime;
		}
		else {
            int remaining = UserInfo.Instance.dungeonData.maxNumMyst - UserInfo.Instance.dungeonData.currNumMyst;
		    int totalRecoveryMyst = durationTime / m_recoveryTime;
		    
			if(totalRecoveryMyst >= remaining)
			{
                // Clamped so that the loop below adds no more than maxNumMyst - currNumMyst
                // stages.
                totalRecoveryMyst = remaining;

                UserInfo.Instance.dungeonData.SetLastSuppressionTime (currTime);
				
				m_elapsedTime = m_recoveryTime;
				m_isFull = true;
			}
			else {
                UserInfo.Instance.dungeonData.AddLastSuppressionTime (m_recoveryTime * totalRecoveryMyst);
				
				// 15000 seconds gives 2 stages, the last time moves on by 14400, and the countdown
				// resumes at 7200 - 600 = 6600.
				m_elapsedTime = m_recoveryTime - (durationTime - m_recoveryTime * totalRecoveryMyst);
			}

			// Both branches add their stages here, one AddStage call each, after the timestamps
			// are updated.
			for (int i = 0; i < totalRecoveryMyst; ++i) {
                UserInfo.Instance.dungeonData.AddStage();
			}
		}	
	}
}
