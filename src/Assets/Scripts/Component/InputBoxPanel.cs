/*
 * Defines the data for a text-entry popup and the panel that checks and stores what the user
 * typed. SetInputBoxInfo must run before InputComplete, because InputComplete reads m_info to
 * choose where the text goes.
 */
using System;

public class InputBoxInfo
{
	public InputBoxIndex	_inputIndex;
	public string 			_title;

	public InputBoxInfo()
	{
	}

	public void Reset()
	{
		_inputIndex	= InputBoxIndex.None;
		_title		= string.Empty;
	}
}

// 글을 입력받는 상자.
public class InputBoxPanel : GuiPanel 
{
	private InputBoxInfo			m_info	= null;
	public CustomLabel				m_title	= null;
	public UIInput					m_input	= null;

	public void OpenPanel()
	{
		ShowPanel();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void SetInputBoxInfo(InputBoxInfo inputInfo)
	{
		m_info = inputInfo;
		m_title.SetText(m_info._title);
	}

	public void InputComplete()
	{
		string tempStr = m_input.value;

		// 무언가 글자가 입력되어있지 않다면 잡아준다.
		if (m_input.value == string.Empty)
		{
			return;
		}

		if (tempStr.Equals(null) || tempStr.Length.Equals(0))
		{
			return;
		}

		// Characters outside both ranges, such as Latin letters and digits, pass the loop
		// untouched, but a single lone jamo rejects the whole input without any message.
		for (int i = 0; i < tempStr.Length; i++)
		{
			char tempChar = tempStr[i];

			// 완성된 한글은 허용한다.
			if (tempChar >= 0xAC00 && tempChar <= 0xD7AF)
			{
				continue;
			}

			// 자음, 모음만 있는 글자는 허용하지 않는다.
			if (tempChar >= 0x3130 && tempChar <= 0x318F)
			{
				return;
			}
		}

		// Only PlayerName is stored, yet every index that passes the checks still sends the
		// completion event.
		switch(m_info._inputIndex)
		{
		case InputBoxIndex.PlayerName:
			UserInfo.Instance.playerData.playerName = m_input.value;
			break;
		}

		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CompleteInputPanel);
	}
}
