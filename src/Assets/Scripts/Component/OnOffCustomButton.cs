using UnityEngine;

// 누를때마다 켜짐, 꺼짐이 바뀌는 버튼. 바뀐 뒤에 연결된 함수를 부른다.
public class OnOffCustomButton : CustomButton
{
	public GameObject m_onSprite;
	public GameObject m_offSprite;

	bool m_onOff = false;

	public override void Awake()
	{
		base.Awake();
		onOff = m_onOff;
	}

	public bool onOff
	{
		get { return m_onOff; }
		set
		{
			m_onOff = value;

			if (m_onSprite != null)
				m_onSprite.SetActive(m_onOff);
			if (m_offSprite != null)
				m_offSprite.SetActive(!m_onOff);
		}
	}

	public override void ClickButtonMsg(string index)
	{
		onOff = !m_onOff;
		base.ClickButtonMsg(index);
	}

	public override string ScreenText()
	{
		return base.ScreenText() + (m_onOff ? " [on]" : " [off]");
	}
}
