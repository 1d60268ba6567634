using UnityEngine;

// 스킬 연출 타임라인의 한 항목. m_value 는 연출 전체(0~1)에서 시작하는 지점.
public class DirectionBasic
{
    protected DirectionIndex m_directionIndex;
    protected float m_value;
    protected bool m_end;
    protected bool m_play;

    public virtual void Init(DirectionIndex directionIndex, float value)
    {
        m_directionIndex = directionIndex;
        m_value = value;
    }

    public DirectionIndex GetDirectionIndex()
    {
        return m_directionIndex;
    }

    public float GetValue()
    {
        return m_value;
    }

    public bool IsEnd()
    {
        return m_end;
    }

    public bool IsPlay()
    {
        return m_play;
    }

    public virtual void DirectionStart()
    {
        m_end = false;
        m_play = false;
    }

    /// <summary>
    /// 시작 지점에 오면 한번 Play 한다.
    /// </summary>
    public virtual bool IsStart(float value)
    {
        if (value < m_value)
        {
            return false;
        }

        if (!m_play)
        {
            m_play = true;
            Play();
        }
        return true;
    }

    public virtual void Play()
    {
    }

    public virtual void ProcessPlay(float value)
    {
    }

    public virtual void DirectionEnd()
    {
        m_play = false;
    }

    public virtual void Release()
    {
    }

    public virtual void ShowInfo()
    {
    }

    // SD 툴에서 현재 슬라이더 위치로 옮긴다.
    public virtual void EditDirection()
    {
        m_value = SDToolControllerPanel.Instance.m_effectSlider.value;
    }

    protected static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }
}
