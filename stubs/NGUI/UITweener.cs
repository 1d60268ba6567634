// Stands in for NGUI's UITweener: the base of the tweens. While enabled it moves tweenFactor over game time (real
// time if ignoreTimeScale) from 0 to 1 in `duration` seconds after `delay`, shaped by animationCurve, once, in a
// loop or back and forth; a Once tween that ends disables itself and runs onFinished. The engine is told a tween
// is still moving, so the host waits for it.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;
	static List<UITweener> s_running = new List<UITweener>();
	static System.Func<bool> s_busy = AnyRunning;

	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float m_factor = 0f;
	float m_amountPerDelta = 1f;
	bool m_started = false;
	float m_startTime = 0f;

	public float tweenFactor
	{
		get { return m_factor; }
		set { m_factor = Mathf.Clamp01(value); }
	}

	float amountPerDelta
	{
		get
		{
			float amount = duration > 0f ? 1f / duration : 1000f;
			return m_amountPerDelta < 0f ? -amount : amount;
		}
	}

	static bool AnyRunning()
	{
		s_running.RemoveAll(t => t == null);
		foreach (UITweener t in s_running)
		{
			if (t.style == Style.Once && t.enabled && t.gameObject.activeInHierarchy)
				return true;
		}
		return false;
	}

	protected virtual void OnEnable()
	{
		if (!Engine.BusyChecks.Contains(s_busy))
			Engine.BusyChecks.Add(s_busy);
		if (!s_running.Contains(this))
			s_running.Add(this);
	}

	protected virtual void OnDisable()
	{
		s_running.Remove(this);
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!m_started)
		{
			m_started = true;
			m_startTime = time + delay;
		}
		if (time < m_startTime)
			return;

		m_amountPerDelta = amountPerDelta;
		m_factor += m_amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (m_factor > 1f)
				m_factor -= Mathf.Floor(m_factor);
		}
		else if (style == Style.PingPong)
		{
			if (m_factor > 1f)
			{
				m_factor = 1f - (m_factor - Mathf.Floor(m_factor));
				m_amountPerDelta = -m_amountPerDelta;
			}
			else if (m_factor < 0f)
			{
				m_factor = -m_factor;
				m_factor -= Mathf.Floor(m_factor);
				m_amountPerDelta = -m_amountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || m_factor > 1f || m_factor < 0f))
		{
			m_factor = Mathf.Clamp01(m_factor);
			Sample(m_factor, true);
			enabled = false;
			UITweener before = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = before;
		}
		else
		{
			Sample(m_factor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (animationCurve != null)
			val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	public void Play(bool forward)
	{
		m_amountPerDelta = forward ? Mathf.Abs(amountPerDelta) : -Mathf.Abs(amountPerDelta);
		if (!enabled)
		{
			enabled = true;
			m_started = false;
		}
		Update();
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		m_started = false;
		m_factor = m_amountPerDelta < 0f ? 1f : 0f;
		Sample(m_factor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
