/*
 * Base for the countdown timers: m_elapsedTime holds the seconds left of an m_recoveryTime
 * interval, and GetCurrTime reports 0 once m_isFull is set.
 */
using UnityEngine;

public class TimerObject : FFMonoBehaviour
{
    protected TimeData m_elapsedTime;
    protected TimeData m_recoveryTime;

    protected bool m_isFull;

	public virtual void SyncTimer (TimeData currSecond)
	{
	}

    public virtual TimeData GetCurrTime()
    {
        if (m_isFull)
            return new TimeData(0);
        else
            return m_elapsedTime;
    }
}
