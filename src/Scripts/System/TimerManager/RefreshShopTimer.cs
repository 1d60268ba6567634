/*
 * Counts down 7200 seconds, after which the shop's refresh is enabled again, and stores that
 * second through shopData.SetLastRefreshTime. While refresh is already enabled the countdown
 * pauses, and ResetTime restarts it from the current second.
 */
using UnityEngine;

public class RefreshShopTimer : TimerObject
{
	public override void Awake ()
	{
		base.Awake ();
        m_recoveryTime = new TimeData(7200);
    }

	public override void UpdateOneSecond ()
	{
		ShopSaveData shopSaveData = UserInfo.Instance.shopData.GetShopSaveData ();

		if (shopSaveData.enableRefresh) {
		    return;
		}

		m_elapsedTime--;

		if (m_elapsedTime <= 0) {
			m_elapsedTime = m_recoveryTime;
			
			UserInfo.Instance.shopData.SetEnableRefresh (true);
			
			// When the clock reads earlier than the last saved second, the refresh time is
			// anchored at lastSaveSecond instead.
			if (TimerManager.Instance.IsCheckTime()) {
				UserInfo.Instance.shopData.SetLastRefreshTime (TimerManager.Instance.totalSecond);
			}
			else {
				UserInfo.Instance.shopData.SetLastRefreshTime (TimerManager.Instance.lastSaveSecond);
			}
		}
	}

	public override void SyncTimer (TimeData currTime)
	{
		ShopSaveData shopSaveData = UserInfo.Instance.shopData.GetShopSaveData ();

		TimeData durationTime = currTime - shopSaveData.lastRefreshShopTime;

		if (durationTime >= m_recoveryTime) {
			UserInfo.Instance.shopData.SetEnableRefresh (true);
			m_elapsedTime = m_recoveryTime;
			
			UserInfo.Instance.shopData.SetLastRefreshTime (currTime);
		}
		else {
			// A last refresh time in the future gives a negative duration and so a countdown
			// longer than 7200.
			m_elapsedTime = m_recoveryTime - durationTime;
		}

	}
	
	public void ResetTime ()
	{
		UserInfo.Instance.shopData.SetLastRefreshTime (TimerManager.Instance.totalSecond);
		m_elapsedTime = m_recoveryTime;
	}
}
