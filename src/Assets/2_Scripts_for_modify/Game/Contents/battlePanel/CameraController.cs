/*
 * Works as an on-screen stick that pans the battle camera. Start records the knob's rest position
 * and hides the object. OnPress arms the stick, and while it is armed Update follows the held
 * mouse and moves BattleCamera. Releasing resets the knob. In the Play state, pressing also zooms
 * the camera and releasing undoes the zoom.
 */
using UnityEngine;

public class CameraController : FFMonoBehaviour
{
    private static CameraController instance;

    public static CameraController Instance
    {
        get {
            return instance;
        }
    }

    public UISprite m_controller;

    Vector3 m_startPos;

    Camera m_uiCamera;
    bool m_active;
    float m_dest;

    public override void Awake ()
    {
        base.Awake ();

        instance = this;
    }

    public void Start()
    {
        UIRoot uiRoot = Util.GetUiRoot ();
        Transform cameraTransform = uiRoot.transform.FindChild ("Camera");
        m_uiCamera = cameraTransform.GetComponent<Camera> ();

        m_startPos = transform.position;

        gameObject.SetActive (false);
    }

    void Update () {
        if (m_active == false) {
            return;
        }

        if (Input.GetMouseButtonUp(0)) {
            m_active = false;

            m_controller.gameObject.transform.position = m_startPos;
            if (BattleScene.Instance.IsCurrState (GameState.Play)) {
                BattleCamera.Instance.ResetCameraZoom ();
            }
        }

        if (Input.GetMouseButton(0)) {
            // The mouse point is taken from main camera viewport coordinates into UI world space,
            // so it can be compared with the knob's start position.
            Vector3 temp = Camera.main.ScreenToViewportPoint (Input.mousePosition);
            Vector3 mouse = m_uiCamera.ViewportToWorldPoint (temp);

            Vector3 dir = m_startPos - mouse;
            m_dest = Vector3.Distance (mouse, m_startPos);

            // max dist를 초과하지 못함..
            if (m_dest > 0.1f) {
                m_dest = 0.1f;
            }

            dir.Normalize ();

            dir *= m_dest;

            // The knob sits up to 0.1 units toward the mouse, while the camera moves by dir, which
            // points from the mouse back toward the start.
            m_controller.gameObject.transform.position = m_startPos - dir;

            // Dividing by timeScale keeps the pan speed steady in real time. At the full 0.1
            // offset, 60 frames per second and timeScale 1, each frame moves 0.1 × 0.0167 × 100 ≈
            // 0.17. At timeScale 0.5, deltaTime halves and the division restores the same step.
            BattleCamera.Instance.MoveCamera (dir * Time.deltaTime * 100 / Time.timeScale);
        }
    }
    
    void OnPress()
    {
        if (BattleScene.Instance && BattleScene.Instance.isControllLimit) {
            return;
        }

        m_active = true;

        if (BattleScene.Instance.IsCurrState (GameState.Play)) {
            BattleCamera.Instance.SetEffectCameraZoom (true, -50);
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive (active);
    }
}
