/*
 * Drives a scene-change screen. Setting loadingScene starts a grow-and-spin intro, then an async
 * scene load with a progress display, then a shrink outro, after which the loader destroys its own
 * UI root. Awake builds a separate UIRoot placed at the main root's position and moves this object
 * under it. Start keeps that root alive across scene loads and blocks clicks. Update advances
 * whichever effect flag is set, and m_loadComplete stops all further work.
 */
using UnityEngine;
using System.Collections;
using System.Runtime;

public class Loading : FFMonoBehaviour {
    private static Loading instance;
    private UIRoot m_uiRoot;
    private bool m_startEffect;
    private bool m_endEffect;
    private Vector3 m_startScale;
    private float m_startRot;
    private float m_lerfTime;
    private string m_loadingScene;
    private bool m_loadComplete;

    public UITexture m_background;
    public UILabel m_percent;
    public UILabel m_explain;    
    public UISlider m_progress;
    private Quaternion m_qut = new Quaternion();

    public Loading() {
    }

    public static Loading Instance {
        get {
            return instance;
        }
    }

    public override void Awake() {
        base.Awake();
        // A second Loading returns here without building its own root, so m_uiRoot stays null for
        // it.
        if (instance != null) {
            return;
        }

        instance = this;
        GameObject uigameObj = new GameObject("LoadingUiRoot");
        m_uiRoot = uigameObj.AddComponent<UIRoot>();
        m_uiRoot.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
        m_uiRoot.manualHeight = 1024;
        m_uiRoot.fitHeight = false;
        m_uiRoot.manualWidth = 600;
        m_uiRoot.fitWidth = false;

        UIRoot uiRoot = Util.GetUiRoot();
        m_uiRoot.transform.position = uiRoot.transform.position;

        transform.parent = m_uiRoot.transform;
        transform.localPosition = new Vector3(0.0f, 0.0f, 0f);
    }

    public void Start() {
        // The root, with this object under it, must survive the scene load it starts; Release
        // later destroys it explicitly.
        DontDestroyOnLoad(m_uiRoot);
        m_loadComplete = false;

        m_startScale = Vector3.zero;
        m_startRot = 0.0f;
        // A zero scale hides the screen until loadingScene is set and the intro effect scales it
        // up.
        transform.localScale = m_startScale;

        UIControllManager.Instance.BlockClick(true, string.Empty);
        FFMonoBehaviourManager.Instance.ResetGuiPanel();
    }

    public void Release() {               
        LogSystem.Instance.Refesh();
        Destroy(m_uiRoot.gameObject);
    }

    void Update() {
        if (m_loadComplete) {
            return;
        }

        if (m_startEffect) {
            // Time runs at double speed, so each effect takes about half a second. At 60 fps,
            // m_lerfTime gains roughly 0.033 per frame and reaches 1 after about 30 frames. Lerp
            // clamps its factor, so going past 1 does not push past the targets.
            m_lerfTime += Time.deltaTime * 2.0f;
            float rot = Mathf.Lerp(m_startRot, 360.0f, m_lerfTime);
            m_qut.eulerAngles = new Vector3(0f, rot, 0f);
            transform.localScale = Vector3.Lerp(m_startScale, Vector3.one, m_lerfTime);
            if (m_lerfTime >= 1f) {
                m_startScale = Vector3.one;
                m_startRot = 360.0f;
                m_qut.eulerAngles = new Vector3(0f, m_startRot, 0f);
                transform.rotation = m_qut;
                transform.localScale = m_startScale;
                m_startEffect = false;
                m_lerfTime = 0.0f;

                m_progress.gameObject.SetActive(true);
                // The load starts only after the intro finishes, and this string must match the
                // name of the coroutine method.
                StartCoroutine("LoadingScene");
            }
            return;
        }

        if (m_endEffect) {
            m_lerfTime += Time.deltaTime * 2.0f;
            float rot = Mathf.Lerp(m_startRot, 0.0f, m_lerfTime);
            m_qut.eulerAngles = new Vector3(0f, rot, 0f);
            transform.localScale = Vector3.Lerp(m_startScale, Vector3.zero, m_lerfTime);
            if (m_lerfTime >= 1f) {
                m_startScale = Vector3.zero;
                transform.localScale = m_startScale;
                m_endEffect = false;
                m_lerfTime = 0.0f;
                m_loadComplete = true;
                UIControllManager.Instance.BlockClick(false, string.Empty);

                //강제로 Garbage Collect
                System.GC.Collect();
                Release();
            }
            return;
        }   
    }

    public bool IsLoadingComplete() {
        return m_loadComplete;
    }

    IEnumerator LoadingScene() {
        m_explain.text = string.Format("{0} Loading....", m_loadingScene);
        AsyncOperation m_async = Application.LoadLevelAsync(m_loadingScene);
        while (!m_async.isDone) {
            // A progress of 0.456 shows as 46 with no percent sign; only the final label adds %.
            float p = m_async.progress * 100.0f;
            int pRounded = Mathf.RoundToInt(p);
            m_percent.text = pRounded.ToString();
            m_progress.value = m_async.progress;
            yield return null;
        }

        m_percent.text = "100%";
        m_progress.value = 1.0f;
        m_endEffect = true;
        // Clicks stay blocked through the outro and are released only when it ends.
        UIControllManager.Instance.BlockClick(true, string.Empty);
    }

    public string loadingScene {
        get {
            return m_loadingScene;
        }
        set {
            // Assigning the scene name is what starts the whole sequence.
            m_loadingScene = value;
            m_startEffect = true;
        }
    }    
}
