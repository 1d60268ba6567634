/*
 * Singleton tooltip that shows text near the mouse. Every Set method first runs LastSetting, which
 * activates the panel, restarts the alpha tween and moves the panel to the mouse position.
 * EndAlpha hides both the panel and this object.
 */
using UnityEngine;

// 마우스 위치에 정보를 뿌려주는 것.
public class PopupInfo : FFMonoBehaviour
{
	private static PopupInfo instance;
	public UIPanel		m_panel		= null;
	public CustomLabel	m_textLabel	= null;
	public TweenAlpha	m_alpha		= null;

	private Camera		m_uiCamera;
	private Transform	m_panelTransform;

	public static PopupInfo Instance
	{
		get
		{
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;
		
		m_panelTransform = m_panel.transform;
	}

	// 텍스트를 적는다.
	public void SetText(string text)
	{
		LastSetting();
		m_textLabel.SetText(text);
	}

	// 테이블이 적용된 텍스트를 적는다.
	public void SetTextIndex(string textIndex)
	{
		LastSetting();
		m_textLabel.SetTextIndex(textIndex);
	}

	public void SetTextIndexArgument(string textIndex, params object[] args)
	{
		LastSetting();
		m_textLabel.SetTextIndexArgument(textIndex, args);
	}

	// 상자를 투명도 변화를 시켜주고 위치를 잡아준다.
	private void LastSetting()
	{
		// The UI camera is found once, from the UI root's Camera child, and then cached.
		if (m_uiCamera == null)
		{
			UIRoot uiRoot		= Util.GetUiRoot();
			Transform camera	= uiRoot.transform.FindChild("Camera");
			m_uiCamera			= camera.GetComponent<Camera>();
		}

		m_panel.gameObject.SetActive(true);
		m_alpha.ResetToBeginning();
		m_alpha.PlayForward();

		Vector3 mousePosInViewport = m_uiCamera.ScreenToViewportPoint(Input.mousePosition);

		// Clamping the viewport point to 0.2 to 0.8 horizontally and 0.05 to 0.95 vertically keeps
		// the box away from the screen edges; a mouse at x 0.95 places it at 0.8.
		if (mousePosInViewport.x < 0.2f)
		{	
			mousePosInViewport.x = 0.2f;
		}

		if (mousePosInViewport.x > 0.8f)
		{	
			mousePosInViewport.x = 0.8f;
		}

		if (mousePosInViewport.y < 0.05f)
		{	
			mousePosInViewport.y = 0.05f;
		}

		if (mousePosInViewport.y > 0.95f)
		{	
			mousePosInViewport.y = 0.95f;
		}

		Vector3 moveToPos = m_uiCamera.ViewportToWorldPoint(mousePosInViewport);

		m_panelTransform.position = moveToPos;
	}

	public void EndAlpha()
	{
		m_panel.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
	}
}
