using UnityEngine;

// 게임의 첫 씬.
// 씬이 바뀌어도 남는 NoRemoveManager 에 매니저들을 만들고, 처음 하는 사람이면 언어를 고르게 한 뒤 마을로 간다.
public class LoginScene : MonoBehaviour
{
	private static LoginScene instance;

	public ChangeLanguagePanel m_changeLanguagePanel;

	public static LoginScene Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;

		if (GameObject.Find("NoRemoveManager") != null)
			return;

		// AddComponent 하는 순서대로 Awake 가 불린다.
		GameObject noRemoveManager = new GameObject("NoRemoveManager");
		DontDestroyOnLoad(noRemoveManager);

		noRemoveManager.AddComponent<FFMonoBehaviourManager>();
		noRemoveManager.AddComponent<UIControllManager>();
		noRemoveManager.AddComponent<ResourceManager>();
		noRemoveManager.AddComponent<ScriptManager>();		// 게임 데이터 로딩
		noRemoveManager.AddComponent<SoundManager>();
		noRemoveManager.AddComponent<ChanceManager>();
		noRemoveManager.AddComponent<UserInfo>();
		noRemoveManager.AddComponent<TimerManager>();
		noRemoveManager.AddComponent<LogSystem>();
		noRemoveManager.AddComponent<GPGSManager>();
		noRemoveManager.AddComponent<AndroidManager>();
		noRemoveManager.AddComponent<IosManager>();

		// 마을과 전투에서 쓰는 팝업 정보.
		GameObject popupInfo = ResourceManager.Instance.ClonePrefab("PopupInfo");
		popupInfo.transform.parent = noRemoveManager.transform;
	}

	void Start()
	{
		// 처음 하는 사람은 언어 선택. 선택하면 ChangeLanguagePanel 이 StartGame 을 부른다.
		if (ScriptManager.Instance.languageIndex == LanguageIndex.None)
		{
			if (m_changeLanguagePanel == null)
				m_changeLanguagePanel = ResourceManager.Instance.ClonePrefab("ChangeLanguagePanel").GetComponent<ChangeLanguagePanel>();

			m_changeLanguagePanel.OpenPanel();
			return;
		}

		if (m_changeLanguagePanel != null)
			m_changeLanguagePanel.gameObject.SetActive(false);

		StartGame();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void StartGame()
	{
		ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
		Loading.Instance.loadingScene = "TownScene";
	}
}
