/*
 * Shows a floating damage or heal number that follows a unit on screen. Damage sets the owner,
 * finds the UI camera under the UI root, picks a frame for the owner's damage type and a font by
 * the sign of the value, and schedules the object's destruction after one second. Update does
 * nothing until Damage has run. After that it keeps the label over the unit and, after a short
 * hold, lifts and fades it.
 */
using UnityEngine;

public class DamagePanel : Prefab2D {
    public UIFont m_damageFont;
    public UIFont m_healFont;
    public UIFont m_criticalFont;

    public UIPanel m_damagePanel;
    public UISprite m_criticalDamageFrame;
    public UISprite m_blockDamageFrame;
    public UISprite m_evadeDamageFrame;

    public UILabel m_damageLabel;

    Camera m_uiCamera;

    float m_elapsedTime;
    float m_marginZ;

    Unit m_owner;

    public void Update () {
        if (m_owner == null) {
            return;
        }

        m_elapsedTime -= Time.deltaTime;

        // After the 0.3 second hold, each frame lifts the label by 0.005 and lowers alpha by 0.03,
        // so these steps are per frame rather than per second. From alpha 1, the label vanishes in
        // about 34 frames.
        if (m_elapsedTime <= 0) {
            m_marginZ += 0.005f;
            m_damagePanel.alpha -= 0.03f;
        }

        Vector3 unitPos = m_owner.pos;

        // The unit's world position goes through the main camera's viewport into the UI camera's
        // world space, with z zeroed before the conversion.
        Vector3 viewportPos = Camera.main.WorldToViewportPoint (unitPos);
        viewportPos.z = 0;

        Vector3 uiPos = m_uiCamera.ViewportToWorldPoint (viewportPos);
    
        uiPos.y += m_marginZ;
        transform.position = uiPos;
    }

    public void Damage(Unit owner, int damage)
    {
     	m_owner = owner;

        UIRoot uiRoot = Util.GetUiRoot ();
        Transform cameraTransform = uiRoot.transform.FindChild ("Camera");
        m_uiCamera = cameraTransform.GetComponent<Camera> ();

        switch (owner._damageType) 
        {
            case DamageType.None:
                m_criticalDamageFrame.gameObject.SetActive (false);
                m_blockDamageFrame.gameObject.SetActive (false);
                m_evadeDamageFrame.gameObject.SetActive (false);
                break;

            case DamageType.Critical:
                m_criticalDamageFrame.gameObject.SetActive (true);
                m_blockDamageFrame.gameObject.SetActive (false);
                m_evadeDamageFrame.gameObject.SetActive (false);
                break;

            case DamageType.Block:
                m_criticalDamageFrame.gameObject.SetActive (false);
                m_blockDamageFrame.gameObject.SetActive (true);
                m_evadeDamageFrame.gameObject.SetActive (false);
                break;

            case DamageType.Evade:
                m_criticalDamageFrame.gameObject.SetActive (false);
                m_blockDamageFrame.gameObject.SetActive (false);
                m_evadeDamageFrame.gameObject.SetActive (true);
                break;
        }

        // Zero and negative values both use the heal font.
        if (damage > 0) {
            m_damageLabel.bitmapFont = m_damageFont;
        }
        else {
            m_damageLabel.bitmapFont = m_healFont;
        }

        m_damageLabel.text = string.Format("{0}", damage);

        Destroy (gameObject, 1.0f);

        m_elapsedTime = 0.3f;
    }
}
