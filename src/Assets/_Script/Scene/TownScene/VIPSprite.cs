/*
 * Shows the VIP sprite and remaining VIP days while VIP applies, and hides both otherwise. The
 * check runs at Start and again on every UseItem event.
 */
using UnityEngine;

public class VIPSprite : FFMonoBehaviour
{
	public UISprite m_vipsprite;
	public CustomLabel m_remainDayLabel;

	public void Start()
	{
		CheckVIP();
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		switch(msg)
		{
			case ActionEventMessage.UseItem:
			{
				CheckVIP();
				break;
			}
		}
	}

	void CheckVIP()
	{
		// VIP 초기화
		if(UserInfo.Instance.playerData.IsApplyVip())
		{
			m_vipsprite.gameObject.SetActive(true);
			m_remainDayLabel.SetActive(true);
			m_remainDayLabel.SetTextScriptArgument(UserInfo.Instance.playerData.GetRemainVipDay());
		}
		else
		{
			m_vipsprite.gameObject.SetActive(false);
			m_remainDayLabel.SetActive(false);
		}
	}
}
