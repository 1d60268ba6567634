/*
 * Drives a radial blur post effect on the UI root's camera. Start finds the camera and its
 * FFRadialBlur component under the UI root and disables the blur. SetActiveRadialBlur enables it,
 * centres it on a world position projected into normalized screen coordinates, and starts a
 * countdown. Each Update then passes the elapsed fraction of that countdown to Util.Linear with
 * the starting width and 0, writes the result to _BlurWidth, and disables the component when time
 * runs out. Awake stores the component so other code reaches it through Instance.
 */
using UnityEngine;

public class FFTownPostFxManager : MonoBehaviour {
    
    private static FFTownPostFxManager instance = null; 
    public static FFTownPostFxManager Instance { get { return instance; } }
    public void Awake() { instance = this; } 
    
    FFRadialBlur m_mainRadialBlur;
    float m_radialTime;
    float m_radialLifeTime;
    
    UnityEngine.Camera m_mainCamera;
    
    /// <summary>
    /// Starting value written to _BlurWidth when the blur is activated; the countdown then moves it
    /// toward 0.
    /// </summary>
    float m_blurWidth = -0.12f;
    
    // Use this for initialization
    void Start () {

        UIRoot uiRoot = Util.GetUiRoot();
        
        Transform mainCameraTransform = uiRoot.transform.FindChild("Camera");
        
        m_mainCamera = mainCameraTransform.GetComponent<UnityEngine.Camera>();
        
        m_mainRadialBlur = mainCameraTransform.GetComponent<FFRadialBlur>();
        
        m_mainRadialBlur.enabled = false; 
    }
    
    // Update is called once per frame
    void Update () {

        UpdateRaidal();
    }
    
    void Init()
    {
        m_mainRadialBlur.enabled = false; 
    }

    void UpdateRaidal()
    {
        // Zero marks the blur as idle; expiry writes exactly 0 below, so this exact comparison
        // stops the countdown.
        if(m_radialTime == 0)
            return;
        
        m_radialTime -= Time.deltaTime;
        
        if( m_radialTime <= 0)
        {
            m_radialTime = 0;
            m_radialLifeTime = 0;
            
            m_mainRadialBlur.enabled = false;
        }
        else
        {
            // Fraction of the lifetime already elapsed, from 0 at activation toward 1 at expiry;
            // with lifeTime 2 and 0.5 seconds left, a = 1 - 0.25 = 0.75.
            float  a = 1- (m_radialTime / m_radialLifeTime);
            
            float blur = Util.Linear(m_blurWidth, 0f, a );
            
            m_mainRadialBlur.materials.SetFloat("_BlurWidth", blur);
            
        }
        
    }
    
    public void SetActiveRadialBlur(Vector3 pos, float lifeTime)
    {
        m_mainRadialBlur.enabled = true;
        
        
        Vector3 aaa = m_mainCamera.WorldToScreenPoint(pos );
        
        // Dividing the pixel position by the screen size gives 0 to 1 for points that are on
        // screen, the form written to _CenterX and _CenterY.
        float x = aaa.x / Screen.width;
        float y = aaa.y / Screen.height;
        
        m_mainRadialBlur.materials.SetFloat("_CenterX", x);
        m_mainRadialBlur.materials.SetFloat("_CenterY", y);
        
        m_mainRadialBlur.materials.SetFloat("_BlurWidth", m_blurWidth);
        
        // Both values start equal, so the first Update computes a ratio near 1 and a near 0.
        m_radialLifeTime = m_radialTime = lifeTime;
        
    }
    
}
