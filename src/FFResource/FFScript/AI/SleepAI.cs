using UnityEngine;

/// <summary>
/// 잠든 AI. 행동하지 않다가 맞으면 깨어나 원래 AI 로 싸운다.
/// </summary>
public class SleepAI : BaseAI
{
    public override void SetOwner( Unit owner )
    {
        base.SetOwner( owner );
        m_owner._statusSwitch._sleep = true;
    }

    public override void SetDamage( int damage, Unit attacker )
    {
        m_readyAI = true;
        m_owner._statusSwitch._sleep = false;
        m_owner.ResetAI();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if( m_owner != null )
            m_owner._statusSwitch._sleep = false;
    }

    public override bool IsSleepAI()
    {
        return true;
    }
}
