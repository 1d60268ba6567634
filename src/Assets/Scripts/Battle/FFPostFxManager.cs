/*
 * Runs a timed radial blur on the main camera and the UI camera together. Start caches the
 * FFRadialBlur component on each camera and disables it. SetActiveRadialBlur or SetUIRadialBlur
 * enables both, sets the shared center and starting width, and starts the timer. Update then moves
 * the width toward 0 each frame and disables both blurs when time runs out. Start must run before
 * either setter, because the setters use the cached components.
 */
using UnityEngine;

public class FFPostFxManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has awakened, and a later Awake
    /// replaces it.
    /// </summary>
    private static FFPostFxManager instance;

    private FFRadialBlur m_mainRadialBlur;
    private FFRadialBlur m_uiRadialBlur;

    /// <summary>
    /// Seconds left in the current blur. 0 means idle, and UpdateRaidal does nothing then.
    /// </summary>
    private float m_radialTime;
    private float m_radialLifeTime;
    /// <summary>
    /// Width applied when a blur starts; it is faded to 0 over the lifetime.
    /// </summary>
    private float m_blurWidth = -0.08f;

    public static FFPostFxManager Instance
    {
        get
        {
            return instance;
        }
    }

	public void Awake() 
	{	
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		m_mainRadialBlur = Camera.main.GetComponent<FFRadialBlur>();
		m_mainRadialBlur.enabled = false;

		m_uiRadialBlur = UICamera.mainCamera.GetComponent<FFRadialBlur>();
		m_uiRadialBlur.enabled = false;
	}

	// Update is called once per frame
	void Update () 
	{
        UpdateRaidal();
	}

    void Init()
    {
        m_mainRadialBlur.enabled = false;
    }

    void UpdateRaidal()
    {
        if (m_radialTime == 0.0f)
        {
            return;
        }

        m_radialTime -= Time.deltaTime;

        if (m_radialTime <= 0.0f)
        {
            m_radialTime = 0.0f;
            m_radialLifeTime = 0.0f;
            m_mainRadialBlur.enabled = false;
            m_uiRadialBlur.enabled = false;
            return;
        }

        // Elapsed fraction: with lifeTime 2 and 1.5 seconds left, per = 1 - 0.75 = 0.25, which
        // goes to Util.Linear between the start width -0.08 and 0.
        float per = 1.0f - (m_radialTime / m_radialLifeTime);
        float blurWidth = Util.Linear(m_blurWidth, 0.0f, per);

        m_mainRadialBlur.materials.SetFloat("_BlurWidth", blurWidth);
        m_uiRadialBlur.materials.SetFloat("_BlurWidth", blurWidth);
    }

    public void SetActiveRadialBlur(Vector3 pos, float lifeTime)
    {
        m_mainRadialBlur.enabled = true;
        m_uiRadialBlur.enabled = true;

        // world -> screen.
        Vector3 v = Camera.main.WorldToScreenPoint(pos);
        // Dividing the pixel position by the screen size gives the 0-to-1 center the shader reads.
        // On a 960-pixel-wide screen, x = 480 gives 0.5.
        float centerX = v.x / Screen.width;
        float centerY = v.y / Screen.height;
        m_mainRadialBlur.materials.SetFloat("_CenterX", centerX);
        m_mainRadialBlur.materials.SetFloat("_CenterY", centerY);
        m_mainRadialBlur.materials.SetFloat("_BlurWidth", m_blurWidth);

        m_uiRadialBlur.materials.SetFloat("_CenterX", centerX);
        m_uiRadialBlur.materials.SetFloat("_CenterY", centerY);
        m_uiRadialBlur.materials.SetFloat("_BlurWidth", m_blurWidth);

        // Both timers get the same value so per starts at 0. A new call restarts any blur already
        // running.
        m_radialLifeTime = m_radialTime = lifeTime;
    }

    /// <summary>
    /// Same as SetActiveRadialBlur, except the center is projected through the UI camera instead of
    /// the main camera.
    /// </summary>
    public void SetUIRadialBlur(Vector3 pos, float lifeTime)
    {
        m_mainRadialBlur.enabled = true;
        m_uiRadialBlur.enabled = true;

        // world -> screen.
        Vector3 v = UICamera.mainCamera.WorldToScreenPoint(pos);
        float centerX = v.x / Screen.width;
        float centerY = v.y / Screen.height;
        m_mainRadialBlur.materials.SetFloat("_CenterX", centerX);
        m_mainRadialBlur.materials.SetFloat("_CenterY", centerY);
        m_mainRadialBlur.materials.SetFloat("_BlurWidth", m_blurWidth);

        m_uiRadialBlur.materials.SetFloat("_CenterX", centerX);
        m_uiRadialBlur.materials.SetFloat("_CenterY", centerY);
        m_uiRadialBlur.materials.SetFloat("_BlurWidth", m_blurWidth);

        m_radialLifeTime = m_radialTime = lifeTime;
    }
}
