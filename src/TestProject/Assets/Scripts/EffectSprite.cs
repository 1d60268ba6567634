/*
 * Fades the background sprite in or out over a set time. SetEffect picks the color and direction
 * and starts the timer. Update advances a progress value from 0 to 1 and drives the alpha from it.
 * On completion Update disables the background collider and sends EndChatEffect, and IsComplete
 * reports the same flag.
 */
using UnityEngine;

public class EffectSprite : FFMonoBehaviour
{
    public UISprite m_backGround;

    bool m_in = false;
    bool m_out = false;
    float m_maxValue = 1.0f;
    float m_frameTime = 0.0f;
    float m_currTime = 0.0f;
    private Color m_color;
    private bool m_complete;

    public override void Awake()
    {
        base.Awake();

        // the prefab's background carries a collider (it blocks clicks during the effect)
        if (m_backGround.GetComponent<Collider>() == null)
            m_backGround.gameObject.AddComponent<BoxCollider>();
        // The collider stays disabled until SetEffect starts an effect.
        m_backGround.GetComponent<Collider>().enabled = false;
    }

    public void Update()
    {
        if (m_complete)
        {
            return;
        }

        // Progress advances at 1 / time per second, so a time of 0.5 gives a rate of 2 and the
        // effect finishes after half a second.
        m_currTime += Time.deltaTime * m_frameTime;
        if (m_currTime >= 1.0f)
        {
            m_complete = true;
            m_backGround.GetComponent<Collider>().enabled = false;
            FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndChatEffect);
        }
        else if (m_in)
        {
            m_color.a = m_currTime;
            m_backGround.color = m_color;
        }
        else if (m_out)
        {
            m_color.a = m_maxValue - m_currTime;
            m_backGround.color = m_color;
        }
    }

    /// <summary>
    /// Only clears the alpha; the completion flag and the timer are untouched.
    /// </summary>
    public void Reset()
    {
        m_color.a = 0.0f;
        m_backGround.color = m_color;
    }

    /// <summary>
    /// The flags are checked in the order white in, black in, white out, black out, and only the
    /// first one set applies. With none set, the color stays as it was and the timer still runs to
    /// completion.
    /// </summary>
    public void SetEffect(float time, bool whiteIn, bool whiteOut, bool blackIn, bool blackOut)
    {
        m_complete = false;
        m_backGround.GetComponent<Collider>().enabled = true;

        m_frameTime = 1.0f / time;
        m_currTime = 0.0f;

        m_in = false;
        m_out = false;

        if (whiteIn == true)
        {
            m_color = Color.white;
            m_color.a = 0.0f;
            m_in = true;
        }
        else if (blackIn == true)
        {
            m_color = Color.black;
            m_color.a = 0.0f;
            m_in = true;
        }
        else if (whiteOut == true)
        {
            m_color = Color.white;
            m_color.a = m_maxValue;
            m_out = true;
        }
        else if (blackOut == true)
        {
            m_color = Color.black;
            m_color.a = m_maxValue;
            m_out = true;
        }

        m_backGround.color = m_color;
    }

    public bool IsComplete()
    {
        return m_complete;
    }
}
