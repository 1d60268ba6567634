/*
 * Shows and hides a UI panel with two scale tweens created in Awake. ShowPanel activates the
 * object and plays a zoom-in, and ClosePanel plays a zoom-out. Each tween's finish callback sets
 * the completion flags, and the hide callback also deactivates the object. While a tween runs,
 * clicks are blocked through UIControllManager when m_noBlockButton is set, and the end callbacks
 * release the block. Back panels are registered with FFMonoBehaviourManager on show and removed on
 * close, and Awake must run before either call because both use its tweens.
 */
using UnityEngine;

public class GuiPanel : FFMonoBehaviour 
{
	// 뒤로가기 버튼을 누르면 닫혀야 할 패널인가?
	public bool m_backPanel = false;

	/// <summary>
	/// Both tweens stay disabled until ShowPanel or ClosePanel enables one and plays it.
	/// </summary>
	private TweenScale	m_apperScale = null;
	private TweenScale m_hideScale = null;
	
	protected	bool	m_show = false;
	protected 	bool	m_appearEffectComplete	= false;
	protected	bool	m_hideEffectComplete	= false;

	// 페널을 동작시킬때 유저Touch Input을 무시할 것인가 ? NGUI Button 사용시는 기본값.
	public	bool	m_noBlockButton	= true;

	public override void Awake()
	{
		base.Awake();

		// 디폴트 에니메이션 추가. zoom in,out 연출.
		if (m_apperScale == null)
		{
			m_apperScale = this.gameObject.AddComponent<TweenScale>();

			m_apperScale.from = Vector3.zero;
			m_apperScale.to = Vector3.one;
			m_apperScale.style = UITweener.Style.Once;
			m_apperScale.duration = 0.35f;
			// The added key reshapes the tween curve partway through, so the appear motion is not
			// a straight ramp.
			m_apperScale.animationCurve.AddKey(0.514f, 1.22f);

			EventDelegate.Add(m_apperScale.onFinished, EffectAppearEnd);

			m_apperScale.enabled = false;
			m_apperScale.ignoreTimeScale = false;

			m_hideScale = this.gameObject.AddComponent<TweenScale>();
			
			m_hideScale.from = Vector3.one;
			m_hideScale.to = Vector3.zero;
			m_hideScale.style = UITweener.Style.Once;
			m_hideScale.duration = 0.35f;
			m_hideScale.animationCurve.AddKey(0.263f, -0.12f);
			
			EventDelegate.Add(m_hideScale.onFinished, EffectHideEnd);
			
			m_hideScale.enabled = false;
			m_hideScale.ignoreTimeScale = false;
		}
	}

	public void ShowPanel()
	{
		SetActive(true);
		
		m_show = true;
		
		m_appearEffectComplete	= false;
		m_hideEffectComplete	= false;
		
		// Rewinding both tweens makes a show that starts during a hide play from zero scale again.
		m_apperScale.ResetToBeginning();
		m_hideScale.ResetToBeginning();
		
		m_apperScale.enabled = true;
		m_hideScale.enabled = false;
		
		m_apperScale.PlayForward();

		if (m_noBlockButton)
		{
			// 패널이 뜨는 동안 버튼 클릭을 막는다.
			UIControllManager.Instance.BlockClick(true, string.Empty);
		}

		// EventSystem 에 BackPanel 을 넣어준다.
		if (m_backPanel)
		{
			FFMonoBehaviourManager.Instance.AddGuiPanel(this);
		}
	}

	public virtual void ClosePanel()
	{
		// Closing a panel that is not shown does nothing, so registration and click blocking are
		// left untouched.
		if (m_show == false)
			return;

		// The click block set here is released by EffectHideEnd once the tween finishes.
		if (m_noBlockButton)
		{
			UIControllManager.Instance.BlockClick(true, string.Empty);
		}

		if (m_backPanel)
		{
			FFMonoBehaviourManager.Instance.RemoveGuiPanel();
		}

		m_appearEffectComplete	= false;
		m_hideEffectComplete	= false;
		
		m_hideScale.ResetToBeginning();
		m_apperScale.ResetToBeginning();
	
		m_apperScale.enabled	= false;
		m_hideScale.enabled		= true;
		
		m_hideScale.PlayForward();
	}
	
	public bool IsCompleteAppearEffect()
	{
		return m_appearEffectComplete;
	}
	
	public bool IsCompleteHideEffect()
	{
		return m_hideEffectComplete;
	}
	
	public virtual void EffectAppearEnd()
	{
		m_appearEffectComplete = true;

		// 나타나는 연출이 끝나면 버튼 클릭 막기를 해제한다.
		if (m_noBlockButton)
		{
			UIControllManager.Instance.BlockClick(false, string.Empty);
		}
	}
	
	public virtual void EffectHideEnd()
	{
		m_hideEffectComplete = true;
		// The appear flag is set too, so IsCompleteAppearEffect reads true after a finished hide.
		m_appearEffectComplete = true;
		
		// m_show stays true during the hide tween, so a second ClosePanel before this point
		// restarts the hide.
		m_show = false;
		
		SetActive(false);
		
		if (m_noBlockButton)
		{
			UIControllManager.Instance.BlockClick(false, string.Empty);
		}
	}
	
	public virtual void SetActive(bool show)
	{
		this.gameObject.SetActive(show);
	}
	
	public bool IsShow()
	{
		return m_show;
	}
}
