/*
 * Counts down ten seconds while the cash shop loads, switching to fail text with an enabled OK
 * button at zero or whenever SetFail is called.
 */
using UnityEngine;

public class WaitShopInfoPanel : FFMonoBehaviour
{
	int m_remainTime;

	public CustomLabel m_text;
	public CustomLabel m_failText;
	public CustomButton m_okButton;

	public override void UpdateOneSecond()
	{
		// Once the count reaches zero it stops, so SetFail runs at most once per countdown.
		if( m_remainTime <= 0 )
			return;

		--m_remainTime;

		if( m_remainTime <= 0 )
		{
			SetFail();
		}

		m_text.SetTextScriptArgument( m_remainTime );
	}

	public void SetActive( bool active )
	{
		// Only showing the panel resets the timer; hiding it leaves the remaining time as it was.
		if( active )
			m_remainTime = 10;
		
		m_text.SetActive( true );
		m_text.SetTextScriptArgument( m_remainTime );

		m_failText.SetActive( false );

		m_okButton.SetEnable( false );

		gameObject.SetActive( active );
	}

	public void SetFail()
	{
		m_text.SetActive( false );
		m_failText.SetActive( true );

		m_okButton.SetEnable( true );
	}

	public void SetEnableButton( bool enable )
	{
		m_okButton.SetEnable( enable );
	}

	public void WaitShopOK()
	{
		gameObject.SetActive( false );
	}
}
