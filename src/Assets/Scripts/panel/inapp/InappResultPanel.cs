/*
 * Shows an in-app purchase result message: SetActive toggles the panel and loads title and body
 * through ScriptManager.GetText, and the OK handler hides it again.
 */
using UnityEngine;

public class InappResultPanel : FFMonoBehaviour
{
	public CustomLabel m_title;
	public CustomLabel m_text;
	public CustomButton m_okButton;

	public override void UpdateOneSecond()
	{

	}

	public void SetActive(bool active, string title = null, string text = null )
	{
		gameObject.SetActive( active );
		m_title.SetText( ScriptManager.Instance.GetText( title, false ) );
		m_text.SetText( ScriptManager.Instance.GetText( text, false ) );
	}

	public void SetEnableButton( bool enable )
	{
		m_okButton.SetEnable( enable );
	}

	public void InappResultOK()
	{
		gameObject.SetActive( false );
	}
}
