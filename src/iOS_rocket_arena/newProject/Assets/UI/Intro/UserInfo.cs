/*
 * Singleton MonoBehaviour that owns one object per area of game data and sends lifecycle calls to
 * each of them in a fixed order. FirstSettingAfterPlay, GoogleSaveData and GoogleLoadData fan out
 * to the same set of objects, and each involves TimerManager. Setup runs after the data objects
 * have finished. Save and load both call the timer first and then list the data objects in the
 * same order. The class also stores a linked account string through Util's binary format. It can
 * snapshot the stage panel's position and clipping and later put them back.
 */
using UnityEngine;
using System.Text;
using System.Xml;
using UnityEngine.UI;

public class UserInfo : FFMonoBehaviour
{
	
	/// <summary>
	/// Assigned in Awake, so Instance is null until the first Awake runs; a later UserInfo that
	/// wakes overwrites it.
	/// </summary>
	private static UserInfo instance;
	

	// data
	public InvenData invenData = new InvenData();
	public EnhanceRuneData enhanceRuneData = new EnhanceRuneData();
	public StageData stageData = new StageData();
	public QuestData questData = new QuestData();
	public PlayerData playerData = new PlayerData();
	public TeamData teamData = new TeamData();
	public DungeonData dungeonData = new DungeonData();
	public ShopData shopData = new ShopData();
	public OptionData optionData= new OptionData();
	public ArbeitData arbeitData = new ArbeitData();
	public AchivementData achivementData = new AchivementData();

    public bool speedUp{get;set;}
	public bool enableInapp{get;set;}

    /// <summary>
    /// Stays false until FirstSettingAfterPlay completes, and only that method sets it.
    /// </summary>
    private bool m_sycnSaveData;
	
	/// <summary>
	/// Holds the 16-byte MD5 digest of a fixed UTF-8 string, computed once in Awake.
	/// </summary>
	public byte[] secretKey;

    private Vector3 m_stageLocalPosition;
    private Vector4 m_stageClipRange;
    private Vector2 m_stageOffset;

	public static UserInfo Instance
	{
		get{ return instance;}
	}

	public override void Awake ()
	{
		base.Awake ();
		
		instance = this;

		enableInapp = true;

		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		secretKey = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("YOUR_SECRET_KEY"));


	}

    public void ResetGameData()
    {
        // Clears every PlayerPrefs key for the app before the timer is reset and the defaults are
        // rebuilt.
        PlayerPrefs.DeleteAll();
        if (TimerManager.Instance != null)
        {
            TimerManager.Instance.Reset();
        }
        FirstSettingAfterPlay();
    }
    public void SetDebugMode()
    {

    }
    public void SetAutoTest()
    {

    }
    public void SetTutorialSkip()
    {

    }



    public bool IsSyncSaveData()
    {
        return m_sycnSaveData;
    }
	public void FirstSettingAfterPlay()
	{
		// player
 		playerData.FirstSettingAfterPlay();
		questData.FirstSettingAfterPlay();
		teamData.FirstSettingAfterPlay();
		stageData.FirstSettingAfterPlay();
		invenData.FirstSettingAfterPlay();
		enhanceRuneData.FirstSettingAfterPlay();
		dungeonData.FirstSettingAfterPlay();
		shopData.FirstSettingAfterPlay();
		optionData.FirstSettingAfterPlay();
		arbeitData.FirstSettingAfterPlay();
		achivementData.FirstSettingAfterPlay();

		// These checks run after every data object's first setting, so they act on the state those
		// calls leave.
		teamData.CheckTransEnhanceSystem();
		teamData.CheckTransTurnSpeedEnhanceSystem();
		teamData.CheckTransTurnSpeedEnhance2System();

        if (TimerManager.Instance != null)
        {
            TimerManager.Instance.FirstSettingAfterPlay();
        }
        m_sycnSaveData = true;

	}

	/// <summary>
	/// Each writer gets the same document and root node in turn. Here TimerManager.Instance is used
	/// without the null check that setup and reset apply.
	/// </summary>
	public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
	{
        TimerManager.Instance.GoogleSaveData(ref doc,ref rootNode);
		playerData.GoogleSaveData(ref doc,ref rootNode);
		questData.GoogleSaveData(ref doc, ref rootNode);
		teamData.GoogleSaveData(ref doc, ref rootNode);
		stageData.GoogleSaveData(ref doc, ref rootNode);
		invenData.GoogleSaveData(ref doc, ref rootNode);
		enhanceRuneData.GoogleSaveData(ref doc, ref rootNode);
		dungeonData.GoogleSaveData(ref doc, ref rootNode);
		shopData.GoogleSaveData(ref doc, ref rootNode);
		optionData.GoogleSaveData(ref doc, ref rootNode);
		arbeitData.GoogleSaveData(ref doc, ref rootNode);
		achivementData.GoogleSaveData(ref doc, ref rootNode);
	}

	/// <summary>
	/// Reads in the same order that GoogleSaveData writes.
	/// </summary>
	public void GoogleLoadData(XmlNode rootNode)
	{
        TimerManager.Instance.GoogleLoadData(rootNode);
		playerData.GoogleLoadData(rootNode);
		questData.GoogleLoadData(rootNode);
		teamData.GoogleLoadData(rootNode);
		stageData.GoogleLoadData(rootNode);
		invenData.GoogleLoadData(rootNode);
		enhanceRuneData.GoogleLoadData(rootNode);
		dungeonData.GoogleLoadData(rootNode);
		shopData.GoogleLoadData(rootNode);
		optionData.GoogleLoadData(rootNode);
		arbeitData.GoogleLoadData(rootNode);
		achivementData.GoogleLoadData(rootNode);

	}

	public void SetLinkAccount(string account)
	{
		// A null account returns early, so whatever was stored before stays in place.
		if(account == null)
		{
			return;
		}

		Util.SaveBinaryFormat("LinkAccount",account);
	}

	public string GetLinkAccount()
	{
		// Returns null when nothing is stored; the cast throws if the stored object is not a
		// string.
		object obj = Util.LoadBinaryFormat("LinkAccount");
		if(obj == null)
		{
			return null;
		}
		return (string)obj;
	}

    public void SaveCurrStage()
    {
        m_stageLocalPosition =  StageManager.Instance.m_stagePanel.transform.localPosition;
        m_stageClipRange = StageManager.Instance.m_stagePanel.clipRange;
        m_stageOffset = StageManager.Instance.m_stagePanel.clipOffset;
            
    }

    public void LoadCurrStage()
    {
        // Fields start at zero, so a zero clip width and height means SaveCurrStage has not run.
        // In that case the panel's current clip range is copied in rather than the panel being
        // changed.
        if (m_stageClipRange.w == 0 && m_stageClipRange.z == 0)
        {
            m_stageClipRange = StageManager.Instance.m_stagePanel.clipRange;
        }
        else
        {
            StageManager.Instance.m_stagePanel.transform.localPosition = m_stageLocalPosition;
            StageManager.Instance.m_stagePanel.clipRange = m_stageClipRange;
            StageManager.Instance.m_stagePanel.clipOffset = m_stageOffset;

        }
    }

	public bool _quitApp
	{
		get;
		set;
	}
	public bool _initAdvertise
	{
		get;
		set;
	}


}
