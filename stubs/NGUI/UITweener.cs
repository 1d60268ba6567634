// Stands in for NGUI's UITweener: the base of the tweens. While enabled it moves its factor over game time (real
// time if ignoreTimeScale) from 0 to 1 in `duration` seconds, shaped by animationCurve; at the end it disables
// itself and runs onFinished. The engine is told a tween is still moving, so the host waits for it.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once }

	static List<UITweener> s_running = new List<UITweener>();
	static System.Func<bool> s_busy = AnyRunning;

	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float m_factor = 0f;

	static bool AnyRunning()
	{
		s_running.RemoveAll(t => t == null);
		foreach (UITweener t in s_running)
		{
			if (t.enabled && t.gameObject.activeInHierarchy)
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
		m_factor += (duration > 0f ? 1f / duration : 1000f) * delta;
		if (duration == 0f || m_factor > 1f)
		{
			m_factor = Mathf.Clamp01(m_factor);
			Sample(m_factor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(m_factor, false);
		}
	}

	void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (animationCurve != null)
			val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	public void PlayForward()
	{
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		m_factor = 0f;
		Sample(m_factor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
