using UnityEngine;

// MessageBoxYesNo와 다른 점은 버튼이하나이다.
// EffectHideEnd 함수를 재정의해준다..
public class MessageBoxOK : Prefab2D 
{
	public CustomLabel			m_explain		= null;
	public CustomButton			m_OK			= null;

	public void OpenPanel()
	{
		ShowPanel();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	// 패널이 원래대로 돌아갔을 때는 패널을 파괴해준다.
	public override void EffectHideEnd()
	{
		// Unlike the base, this leaves m_show and m_appearEffectComplete unchanged. The object is
		// destroyed at the end, so each box is shown only once.
		m_hideEffectComplete = true;
		SetActive(false);
		
		if (m_noBlockButton)
		{
			UIControllManager.Instance.BlockClick(false, string.Empty);
		}

		// 패널이 파괴된다.
		Release();
	}

	public void ClickOK()
	{
		// The message is sent before the close animation starts.
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.ClickMessageOKButton );
		ClosePanel();
	}

	public void SetExplain(string explain)
	{
		m_explain.m_text.text = explain;
	}
}
