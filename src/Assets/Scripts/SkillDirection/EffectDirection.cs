/*
 * Spawns a named effect prefab under a helper GameObject and places that helper according to an
 * attach mode when the direction plays. SetEffectDirection must run before Play, since Play
 * parents the clone to the helper it creates. The attacker, defender and weapon are read from
 * SkillManager at play time, not when the direction is set up. ProcessPlay marks the direction
 * finished once the clone no longer exists. Release or DirectionEnd destroy the helper together
 * with any clone still parented to it.
 */
using UnityEngine;

public class EffectDirection : DirectionBasic
{
    public GameObject           m_effectPosObject;
    public string               m_effectName;
    public EffectAttachIndex    m_attachIndex;
    /// <summary>
    /// Clone made by the latest Play; Unity's null check also reads true after the object has been
    /// destroyed, which is what ProcessPlay waits for.
    /// </summary>
    private GameObject          m_effect;
        
    public override void Release()
    {
        Destroy( m_effectPosObject );
    }

    public void SetEffectDirection( EffectAttachIndex index, string effectName, Vector3 localPos )
    {
        m_attachIndex = index;
        // An existing helper is reused, so repeated calls only move and rename it.
        if ( m_effectPosObject == null )
        {
            m_effectPosObject = new GameObject("EffectPos");
            m_effectPosObject.name = effectName;
        }
        m_effectPosObject.transform.localPosition = localPos;
        m_effectName = effectName;
    }

    public override void ShowInfo()
    {
        Debug.Log( string.Format("Effect : {0}", m_effectName ) );
    }
    
    public override void Play()
    {
        m_effect = ResourceManager.Instance.ClonePrefab( m_effectName );
        if ( m_effect == null )
        {
            Debug.Log( string.Format("Not Find Effect = [{0}]", m_effectName ) );
            return;
        }

        // Parenting before the switch means the clone follows every later move of the helper,
        // whichever mode is chosen.
        m_effect.transform.parent           = m_effectPosObject.transform;        
        m_effect.transform.localPosition    = Vector3.zero;
        m_effect.transform.localRotation    = Quaternion.identity;
    
        switch ( m_attachIndex )
        {
            case EffectAttachIndex.Attacker:
                {
                    // The helper is created without a parent, so until an attach mode reparents
                    // it, its local position is a world position.
                    m_effectPosObject.transform.localPosition = SkillManager.Instance.m_attacker.modelPos;
                    m_effectPosObject.transform.rotation = SkillManager.Instance.m_attacker.m_transform.rotation;
                }
                break;
            case EffectAttachIndex.Defender:
                {
                    // With no defender the helper keeps its last placement.
                    if ( SkillManager.Instance.m_defender )
                    {
                        m_effectPosObject.transform.localPosition = SkillManager.Instance.m_defender.modelPos;
                        m_effectPosObject.transform.rotation = SkillManager.Instance.m_defender.m_transform.rotation;
                    }
                }
                break;
            case EffectAttachIndex.Weapon:
                {
                    Transform   weaponTransform = Util.GetTransformByName( SkillManager.Instance.m_attacker.m_transform, "weapon_dummy" );
                    if ( weaponTransform )
                    {
                        m_effectPosObject.transform.localPosition = weaponTransform.position;
                        m_effectPosObject.transform.rotation = weaponTransform.rotation;
                    }
                }
                break;
                
            case EffectAttachIndex.AttackerAttach:
                {
                    m_effectPosObject.transform.parent = SkillManager.Instance.m_attacker.m_transform;
                    m_effectPosObject.transform.localPosition = Vector3.zero;
                    m_effectPosObject.transform.localRotation = Quaternion.identity;
                }         
                break;
            case EffectAttachIndex.DefenderAttach:
                {
                    // Without a defender the helper keeps its current parent, if any, and is
                    // zeroed relative to it, or to the world origin if it has none.
                    if ( SkillManager.Instance.m_defender )
                    {
                        m_effectPosObject.transform.parent = SkillManager.Instance.m_defender.m_transform;
                    }
                    m_effectPosObject.transform.localPosition = Vector3.zero;
                    m_effectPosObject.transform.localRotation = Quaternion.identity;
                }
                break;
            case EffectAttachIndex.WeaponAttach:
                {
                    Transform   weaponTransform = Util.GetTransformByName( SkillManager.Instance.m_attacker.m_transform, "weapon_dummy" );
                    if ( weaponTransform )
                    {
                        m_effectPosObject.transform.parent = weaponTransform;
                        m_effectPosObject.transform.localPosition = Vector3.zero;
                        m_effectPosObject.transform.localRotation = Quaternion.identity;
                    }
                }
                break;
            default:
                Debug.Log( string.Format( "Invalid Effect={0}", m_attachIndex ) );
                break;
        }
    }

    public override void ProcessPlay(float value)
    {
        if ( m_end )
            return;

        // A failed clone in Play leaves this null, so the direction ends on its first update.
        if ( m_effect == null )
        {
            m_end = true;
        }
    }

    public override void DirectionEnd()
    {
        // Destroying the helper also destroys the clone parented under it.
        Destroy( m_effectPosObject );
    }
}
