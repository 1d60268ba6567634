/*
 * Restores stamina for one team unit, one point every 90 seconds, and SetUnitIndex must choose
 * that unit before the timer is used. SyncTimer credits whole intervals since the unit's
 * lastStaminaTime, UpdateOneSecond counts down while running and pauses at full stamina, and
 * GetMaxTime gives the seconds until full. A unit index with no save data makes the update and
 * sync calls do nothing and GetMaxTime return 0.
 */
using UnityEngine;

public class StaminaTimer : TimerObject
{
    /// <summary>
    /// Key into teamData, and also this timer's key in TimerManager's dictionary.
    /// </summary>
    int m_unitIndex;

    public override void Awake ()
	{
		base.Awake ();
        m_recoveryTime = new TimeData(90);
    }

	public override void UpdateOneSecond ()
	{
		UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex (m_unitIndex);

		if(unitData == null)
			return;

		if (unitData._currStamina >= unitData._maxStamina) {
			m_isFull = true;
			return;
		}

		if (m_isFull) {
			m_isFull = false;
			
			// Restarts the interval. If the clock is behind the last saved second, it adds the gap
			// and anchors at lastSaveSecond.
			if (TimerManager.Instance.IsCheckTime ()) {
				m_elapsedTime = m_recoveryTime;
				UserInfo.Instance.teamData.SetLastStaminaTime (m_unitIndex, TimerManager.Instance.totalSecond);
			} else {
				m_elapsedTime = m_recoveryTime + (TimerManager.Instance.lastSaveSecond - TimerManager.Instance.totalSecond);
				UserInfo.Instance.teamData.SetLastStaminaTime (m_unitIndex, TimerManager.Instance.lastSaveSecond);
			}
		}

		m_elapsedTime--;

		if (m_elapsedTime <= 0) {
			m_elapsedTime = m_recoveryTime;
			
			UserInfo.Instance.teamData.AddStamina (m_unitIndex, 1);
			UserInfo.Instance.teamData.SetLastStaminaTime (m_unitIndex, TimerManager.Instance.totalSecond);
		}
	}

	public void SetUnitIndex (int unitIndex)
	{
		m_unitIndex = unitIndex;
	}

	public override void SyncTimer (TimeData currTime)
	{
		UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex (m_unitIndex);

		if (unitData == null) {
			return;
		}
		
		TimeData durationTime = currTime - unitData.lastStaminaTime;
		
		if (durationTime < 0) {
			// A lastStaminaTime in the future gives a countdown above 90: -20 gives 110.
			m_elapsedTime = m_recoveryTime - durationTime;
		}
		else {
			int remaining = unitData.maxStamina - unitData.currStamina;
			// 200 seconds gives 2 points, lastStaminaTime moves on by 180, and the countdown
			// resumes at 90 - 20 = 70.
			int totalRecoveryStamina = durationTime / m_recoveryTime;
			
			if(totalRecoveryStamina >= remaining)
			{
				UserInfo.Instance.teamData.RecoveryStamina (m_unitIndex, 100);
				UserInfo.Instance.teamData.SetLastStaminaTime (m_unitIndex, currTime);
				
				m_elapsedTime = m_recoveryTime;
				m_isFull = true;
			}
			else {
				UserInfo.Instance.teamData.AddStamina (m_unitIndex, totalRecoveryStamina);
				UserInfo.Instance.teamData.AddLastStaminaTime (m_unitIndex, m_recoveryTime * totalRecoveryStamina);
				
				m_elapsedTime = m_recoveryTime - (durationTime - m_recoveryTime * totalRecoveryStamina);
			}
		}	

	}

	public TimeData GetMaxTime ()
	{
		UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex (m_unitIndex);
		
		if (unitData == null) {
			return new TimeData(0);
		}

		if(unitData._currStamina >= unitData._maxStamina)
		    return new TimeData(0);

		// Max 50, current 48 and countdown 30 give 30 + 90 * 1 = 120.
		return m_elapsedTime + m_recoveryTime * (unitData._maxStamina - unitData._currStamina - 1);
	}

	/// <summary>
	/// Restarts a full 90-second interval from the current second.
	/// </summary>
	public void ResetTime ()
	{
		UserInfo.Instance.teamData.SetLastStaminaTime (m_unitIndex, TimerManager.Instance.totalSecond);
		m_elapsedTime = m_recoveryTime;
	}
}
