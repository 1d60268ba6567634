/*
 * Runs the ad reward board: 25 reward slots claimed in order by watching ads. Refresh reloads the
 * cooldown time, reset time and claimed flags from player data, sets the show button and marks
 * claimed slots; once every slot is claimed it stores a reset time, clears the flags and starts a
 * one-day lockout. UpdateOneSecond counts the active timer down on the label and calls Refresh at
 * zero. A finished ad saves the next slot as claimed, starts the cooldown and pays that slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvertisingPanel : GuiPanel {

	private static AdvertisingPanel instance;
	public static AdvertisingPanel Instance{
		get{
			return instance;
		}
	}
	public UIGrid m_grid;
	public CustomButton m_showAdversitingButton;
	public CustomLabel m_nextAdvertisingTimeLabel;
	public AdvertisingWaitPanel m_waitPanel;
	public AdvertisingAllRecieveRewardPanel m_allRecievePanel;
	public int m_adcolony;

	/// <summary>
	/// Mirrors the show button state; while true the cooldown countdown stays idle.
	/// </summary>
	private bool m_enableShow = true;
	private List<AdvertisingRewardList> m_advertisingList = new List<AdvertisingRewardList> ();
	/// <summary>
	/// Cooldown between ads in seconds, three minutes.
	/// </summary>
	private int m_refreshAdvertisingTime = 180;
	/// <summary>
	/// Lockout after all slots are claimed, one day in seconds.
	/// </summary>
	private int m_resetTime = 86400;

	/// <summary>
	/// True while a saved reset time is nonzero; it picks the day-long timer over the cooldown
	/// timer.
	/// </summary>
	private bool m_remainResetTime;
	private TimeData m_lastAdvertisingTime;
	private TimeData m_resetAdvertisingTime;
	/// <summary>
	/// Next slot to claim, one past the highest claimed slot as found in Refresh.
	/// </summary>
	private int m_arrayIndex;

	public override void Awake ()
	{
		base.Awake ();
		// A later instance leaves the first as the singleton and skips hiding the subpanels.
		if (instance != null) {
			return;
		}
		instance = this;
		m_waitPanel.gameObject.SetActive(false);
		m_allRecievePanel.SetActive(false);
	}

	public override void UpdateOneSecond ()
	{
		if (m_remainResetTime) {
			TimeData data = m_resetAdvertisingTime;
			// Remaining = reset start + 86400 - now; e.g. reset at 1000 and now 50000 leaves 37400
			// seconds.
			data.totalSeconds = m_resetAdvertisingTime.totalSeconds + m_resetTime - TimerManager.Instance.totalSecond.totalSeconds;
			m_nextAdvertisingTimeLabel.SetTextScriptArgument (new object[]{data.hours,data.minutes,data.seconds});
			if(data.totalSeconds <= 0){
				Refresh();
			}
		} else {
			// In the cooldown branch nothing ticks once an ad can already be shown.
			if(m_enableShow){
				return;
			}
			TimeData data = m_lastAdvertisingTime;
			data.totalSeconds = m_lastAdvertisingTime.totalSeconds + m_refreshAdvertisingTime - TimerManager.Instance.totalSecond.totalSeconds;
			m_nextAdvertisingTimeLabel.SetTextScriptArgument (new object[]{data.hours,data.minutes,data.seconds});
			if(data.totalSeconds <= 0){
				Refresh ();
			}
		}
	}

	public void OpenPanel(){
		ShowPanel ();
		// Slots are built on the first open and reused afterwards.
		if (m_advertisingList.Count == 0) {
			for (int i = 0; i < 25; i++) {
				AdvertisingRewardList list = ResourceManager.Instance.ClonePrefab ("AdvertisingRewardList").GetComponent<AdvertisingRewardList>();
				list.SetAdvertising(i);
				Util.AddGridChild(list.gameObject,m_grid);
				m_advertisingList.Add(list);
			}
			m_grid.repositionNow = true;
		}
		Refresh ();
		// Only while this flag is unset does opening show the wait panel, which starts the ad
		// helpers.
		if (!UserInfo.Instance._initAdvertise) {
			UserInfo.Instance._initAdvertise = true;
			m_waitPanel.SetActive(true);
		}
	}

	public void Refresh(){
		m_lastAdvertisingTime = UserInfo.Instance.playerData.LoadAdvertisingCoolTime ();
		m_resetAdvertisingTime.totalSeconds = UserInfo.Instance.playerData.LoadAdvertisingResetTime ();
		// A nonzero saved reset time means all slots were claimed and the daily lockout is
		// running.
		if (m_resetAdvertisingTime.totalSeconds != 0) {
			m_remainResetTime = true;		
		} else {
			m_remainResetTime = false;		
		}
		TimeData data;
		data = new TimeData ();
		if (m_remainResetTime) {
			data = m_resetAdvertisingTime;
			data.totalSeconds = m_resetAdvertisingTime.totalSeconds + m_resetTime - TimerManager.Instance.totalSecond.totalSeconds;
			// Once the day has passed the saved reset time is set to 0, so later calls take the
			// cooldown branch.
			if (data.totalSeconds < 0) {
				data.totalSeconds = 0;
				UserInfo.Instance.playerData.SaveAdvertisingResetTime(0);
				EnableShow(true);
			} else {
				EnableShow(false);
			}
			m_nextAdvertisingTimeLabel.SetTextScriptArgument (new object[]{data.hours,data.minutes,data.seconds});
		} else {
			// e.g. last ad at 500 and now 600: 500 + 180 - 600 = 80 seconds until the button
			// enables.
			data.totalSeconds = m_lastAdvertisingTime.totalSeconds + m_refreshAdvertisingTime - TimerManager.Instance.totalSecond.totalSeconds;
			if (data.totalSeconds <= 0) {
				EnableShow (true);
				data.totalSeconds = 0;
			} else {
				EnableShow(false);
			}
			m_nextAdvertisingTimeLabel.SetTextScriptArgument (new object[]{data.hours,data.minutes,data.seconds});
		}
		m_arrayIndex = 0;
		bool[] recieveData = UserInfo.Instance.playerData.LoadAdvertisingData ();
		// Expects no more saved flags than the 25 built slots; m_arrayIndex ends one past the last
		// true flag, so slots 0 to 4 claimed give 5.
		for (int i = 0; i < recieveData.Length; i++) {
			if(recieveData[i]){
				m_advertisingList[i].SetRecieve(true);
				m_arrayIndex = i + 1;		
			} else {
				m_advertisingList[i].SetRecieve(false);
			}
		}
		// With all 25 claimed the lockout starts now, the flags are cleared and Refresh runs
		// again, this time taking the reset branch and unmarking every slot.
		if (m_arrayIndex >= 25) {
			m_allRecievePanel.ShowPanel();
			UserInfo.Instance.playerData.SaveAdvertisingResetTime(TimerManager.Instance.LoadCurrSecond().totalSeconds);
			UserInfo.Instance.playerData.ResetAdvertisingData();
			Refresh();
		}
	}
	public void EnableShow(bool show){
		m_enableShow = show;
		m_showAdversitingButton.SetEnable (show);
	}

	public void AdvertisingReset(){
		UserInfo.Instance.playerData.ResetAdvertisingData ();
		Refresh ();
	}

	public bool IsReady(){
		if(UnityAdsHelper.IsReady()){
			return true;
		}
		if (AdColonyHelper.IsEnabelShow ()) {
			return true;		
		}
		
		return false;
	}

	public void AdvertisingShow(){
		if (UnityAdsHelper.IsReady ()) {
			// Unity Ads is tried first; its finish, skip and failure callbacks each end in
			// Refresh.
			UnityAdsHelper.ShowAd(null,AdvertisingFinished,AdvertisingSkiped,AdvertisingFailed,AdvertisingContinued);
		} else if (AdColonyHelper.IsEnabelShow ()) {
			AdColonyHelper.ShowAd ();
		} else {
			PopupInfo.Instance.SetTextIndex("AdvertisingPlayFail");
		}
	}

	public void AdvertisingExit(){
		TownScene.Instance.m_advertisingPanel.ClosePanel ();
	}

	public void AdvertisingFinished(){
		// The claim flag and cooldown are saved before paying, so the following Refresh advances
		// m_arrayIndex and disables the button for the new cooldown.
		UserInfo.Instance.playerData.SaveAdvertisingData (m_arrayIndex);
		UserInfo.Instance.playerData.SaveAdvertisingCoolTime (TimerManager.Instance.totalSecond);
		m_advertisingList [m_arrayIndex].RecieveReward ();
		m_enableShow = false;
		Refresh ();
	}

	public void AdvertisingSkiped(){
		Refresh ();
	}
	
	public void AdvertisingFailed(){
		Refresh ();
	}

	public void AdvertisingContinued(){
		
	}
	
	/// <summary>
	/// Rechecks the timers whenever the app pauses or resumes, as time may have passed meanwhile.
	/// </summary>
	void OnApplicationPause(bool pause){
		Refresh ();
	}
}
