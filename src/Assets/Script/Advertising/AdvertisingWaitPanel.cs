/*
 * A short countdown shown before the ad board can be used. Activating it starts both ad helpers
 * and a 3-second timer, after which it hides itself and refreshes the ad panel; OK hides it and
 * closes the ad panel.
 */
using UnityEngine;

public class AdvertisingWaitPanel : FFMonoBehaviour {

	public CustomLabel m_waitLabel;
	public CustomLabel m_waitFailLabel;
	public CustomButton m_okButton;

	private int m_second;

	public void SetActive(bool active){
		gameObject.SetActive (active);
		if (active) {
			m_waitLabel.SetActive(true);
			m_waitFailLabel.SetActive(false);
			m_okButton.SetActive(false);
			m_second = 3;
			m_waitLabel.SetTextScriptArgument(new object[]{m_second});
			UnityAdsHelper.Init();
			AdColonyHelper.Init();
		}
	}

	public override void UpdateOneSecond ()
	{
		// The label goes 3, 2, 1, 0 and the panel hides on the next tick, so about four seconds
		// pass.
		if (m_second <= 0) {
			SetActive(false);
			AdvertisingPanel.Instance.Refresh();
			return;
		}
		m_second--;
		m_waitLabel.SetTextScriptArgument (new object[]{m_second});
	}

	public void OKButton(){
		SetActive (false);
		AdvertisingPanel.Instance.ClosePanel ();
	}
}
