using UnityEngine;

// 선택 상태를 가지는 버튼. 선택되면 m_selectSprite 를 보여준다.
public class SelectCustomButton : CustomButton
{
	public GameObject m_selectSprite;

	bool m_select = false;

	public override void Awake()
	{
		base.Awake();
		ShowSelect(m_select);
	}

	public bool select
	{
		get { return m_select; }
	}

	public void ShowSelect(bool show)
	{
		m_select = show;

		if (m_selectSprite != null)
			m_selectSprite.SetActive(show);
	}

	public override string ScreenText()
	{
		return m_select ? base.ScreenText() + " selected" : base.ScreenText();
	}
}
