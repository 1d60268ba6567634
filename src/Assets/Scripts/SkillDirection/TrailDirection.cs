/*
 * Moves one of the attacker's hands from a start pose to a stored target pose as the skill
 * timeline value advances. On start it chains to the nearest trail direction listed before it in
 * SkillDirectionManager, waits for that trail to end and takes its target as the start pose;
 * otherwise a default pose is used. The two poses live in helper GameObjects that are created with
 * the instance and destroyed by Release. EditDirection and ShowInfo copy poses between these
 * helpers and the tool scene's attacker.
 */
using UnityEngine;

public class TrailDirection : DirectionBasic
{
    public GameObject   m_handObject;
    /// <summary>
    /// Target pose of the hand; the next chained trail copies it as its start pose.
    /// </summary>
    public GameObject   m_targetObject = new GameObject("TrailTarget");
    private GameObject  m_prevObject = new GameObject("TrailPrev");
    private float       m_currTime;
    private bool        m_lHand;

    private TrailDirection  m_prevDirection;

    public override void Release()
    {
        Destroy( m_prevObject );
        Destroy( m_targetObject );
    }

    public override void DirectionStart()
    {
        base.DirectionStart();

        SkillManager.Instance.m_attacker.SetTrail( m_lHand );
        if ( m_lHand )
        {
            m_handObject = SkillManager.Instance.m_attacker.m_lHand;
        }
        else
        {
            m_handObject = SkillManager.Instance.m_attacker.m_rHand;
        }

        SetPrevDirection( null );

        var directionList = SkillDirectionManager.Instance.m_directionList;
        bool foundTrail = false;
        // Scanning backwards, trails after this one are skipped until this entry is met, so the
        // first trail found after that is the nearest one before it in the list.
        for (int i = directionList.Count - 1; i >= 0 ; --i)
        {
            if ( directionList[i].GetDirectionIndex() != DirectionIndex.LTrail &&
                directionList[i].GetDirectionIndex() != DirectionIndex.RTrail )
            {
                continue;
            }

            if ( directionList[i] == this )
            {
                foundTrail = true;
                continue;
            }

            if ( foundTrail == false )
                continue;

            SetPrevDirection( (TrailDirection)directionList[i] );
            break;
        }
        m_currTime = 0;
    }

    public override bool IsStart( float value )
    {
        // With no chained trail it starts at once; otherwise it waits until the previous trail has
        // ended.
        if ( m_prevDirection == null || m_prevDirection.IsEnd() )
        {
            return true;
        }
        return false;
    }

    public void SetTrailDirection( bool lHand, GameObject targetTransform )
    {
        m_lHand = lHand;

        m_targetObject.transform.localPosition = targetTransform.transform.localPosition;
        m_targetObject.transform.localScale = targetTransform.transform.localScale;
        m_targetObject.transform.localRotation = targetTransform.transform.localRotation;
    }

    public override void EditDirection()
    {
        if ( m_lHand )
        {
            m_handObject = SDToolScene.Instance.m_attacker.m_lHand;
        }
        else
        {
            m_handObject = SDToolScene.Instance.m_attacker.m_rHand;
        }

        // The current slider value becomes the timeline value at which the hand reaches the
        // target.
        m_value = SDToolControllerPanel.Instance.m_effectSlider.value;
        
        m_targetObject.transform.localPosition = m_handObject.transform.localPosition;
        m_targetObject.transform.localScale = m_handObject.transform.localScale;
        m_targetObject.transform.localRotation = m_handObject.transform.localRotation;
    }

    public void SetPrevDirection( TrailDirection direction )
    {
        m_prevDirection = direction;
        if ( direction == null )
        {
            m_prevObject.transform.localPosition = Vector3.zero;
            // Default start pose when no trail precedes this one.
            m_prevObject.transform.localScale = new Vector3( 0.1f, 0.1f, 0.1f);
            m_prevObject.transform.localRotation = Quaternion.identity;
        }
        else
        {
            m_prevDirection = direction;
            m_prevObject.transform.localPosition = direction.m_targetObject.transform.localPosition;
            m_prevObject.transform.localScale = direction.m_targetObject.transform.localScale;
            m_prevObject.transform.localRotation = direction.m_targetObject.transform.localRotation;
        }
    }

    public override void ShowInfo()
    {
        if ( m_lHand )
        {
            m_handObject = SDToolScene.Instance.m_attacker.m_lHand;
        }
        else
        {
            m_handObject = SDToolScene.Instance.m_attacker.m_rHand;
        }
        m_handObject.transform.localPosition = m_targetObject.transform.localPosition;
        m_handObject.transform.localRotation = m_targetObject.transform.localRotation;
        m_handObject.transform.localScale = m_targetObject.transform.localScale;

        Debug.Log( string.Format( "position : {0}", m_handObject.transform.localPosition ) );
        Debug.Log( string.Format( "Rotate : {0}", m_handObject.transform.localRotation ) );
        Debug.Log( string.Format( "Scale : {0}", m_handObject.transform.localScale ) );
    }

    public override void Play()
    {
        m_handObject.transform.localPosition = m_targetObject.transform.localPosition;
        m_handObject.transform.localRotation = m_targetObject.transform.localRotation;
        m_handObject.transform.localScale = m_targetObject.transform.localScale;
    }

    public override void ProcessPlay(float value)
    {
        float currSliderValue = m_value;
        float checkValue = value;
        if ( m_prevDirection != null )
        {
            currSliderValue = m_value - m_prevDirection.GetValue();
            checkValue -= m_prevDirection.GetValue();
        }

        // Progress spans from the previous trail's value to this one's; for example, a previous
        // value of 0.2, this value of 0.6 and a current value of 0.4 give 0.2 / 0.4 = 0.5, which
        // is halfway. Without a previous trail it is value / m_value. Both Lerp calls clamp the
        // fraction to the range 0 to 1.
        float percent = checkValue / currSliderValue;
        m_currTime = percent;

        // Components that are equal in both poses are left untouched, so the hand keeps whatever
        // it already has there.
        if ( m_prevObject.transform.localPosition != m_targetObject.transform.localPosition )
        {
            m_handObject.transform.localPosition = Vector3.Lerp( m_prevObject.transform.localPosition, m_targetObject.transform.localPosition, m_currTime );
        }

        if ( m_prevObject.transform.localRotation != m_targetObject.transform.localRotation )
        {
            m_handObject.transform.localRotation = Quaternion.Lerp( m_prevObject.transform.localRotation, m_targetObject.transform.localRotation, m_currTime );
        }

        if ( m_prevObject.transform.localScale != m_targetObject.transform.localScale )
        {
            m_handObject.transform.localScale = Vector3.Lerp( m_prevObject.transform.localScale, m_targetObject.transform.localScale, m_currTime );
        }

        // The interpolation above keeps running after the end, so the hand stays on the target
        // while the value keeps moving.
        if ( m_end )
            return;

        if ( value < m_value )
            return;
        
        m_end = true;

        // Snaps the hand exactly onto the target once the value reaches m_value.
        Play();
    }

    public override void DirectionEnd()
    {
        // Ending destroys both helper pose objects.
        Release();
    }
}
