using System.Text;
using System.Xml;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GPGSManager : FFMonoBehaviour
{
	private static GPGSManager instance;

	private GpgsResult m_saveResult = null;
	private GpgsResult m_loadResult = null;
	private byte[] m_saveData = null;

	public bool isLogin { get; private set; }

	public static GPGSManager Instance
	{
		get
		{
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	void Start()
	{
		Login();
	}

	public void Login()
	{
		PlayGamesPlatform.Instance.Authenticate(LoginResult);
	}

	void LoginResult(bool success)
	{
		isLogin = success;
	}

	public void SaveGame(string fileName, GpgsResult result)
	{
		XmlDocument doc = new XmlDocument();
		XmlNode rootNode = doc.CreateElement("SaveData");
		doc.AppendChild(rootNode);
		UserInfo.Instance.GoogleSaveData(ref doc, ref rootNode);

		m_saveData = Encoding.UTF8.GetBytes(doc.OuterXml);
		m_saveResult = result;

		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(fileName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SaveGameOpened);
	}

	void SaveGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status != SavedGameRequestStatus.Success)
		{
			m_saveResult(false);
			return;
		}

		SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().Build();
		PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, update, m_saveData, SaveGameWritten);
	}

	void SaveGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		m_saveData = null;
		m_saveResult(status == SavedGameRequestStatus.Success);
	}

	// 게임 UI 에는 복원 버튼이 없다 (TownOptionPanel.LoadButton 이 비어 있음): SendMessage("LoadGame", 파일 이름) 으로 부른다.
	public void LoadGame(string fileName)
	{
		LoadGame(fileName, LoadResult);
	}

	void LoadResult(bool success)
	{
		Debug.Log(string.Format("GPGSManager: load {0}", success ? "done" : "failed"));
	}

	public void LoadGame(string fileName, GpgsResult result)
	{
		m_loadResult = result;

		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(fileName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, LoadGameOpened);
	}

	void LoadGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status != SavedGameRequestStatus.Success)
		{
			m_loadResult(false);
			return;
		}

		PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, LoadGameRead);
	}

	void LoadGameRead(SavedGameRequestStatus status, byte[] data)
	{
		if (status != SavedGameRequestStatus.Success || data == null || data.Length == 0)
		{
			m_loadResult(false);
			return;
		}

		XmlDocument doc = new XmlDocument();
		try
		{
			doc.LoadXml(Encoding.UTF8.GetString(data));
		}
		catch (XmlException e)
		{
			Debug.LogError(string.Format("GPGSManager: saved game unreadable: {0}", e.Message));
			m_loadResult(false);
			return;
		}

		UserInfo.Instance.GoogleLoadData(doc.DocumentElement);
		m_loadResult(true);
	}

	public void AchivementUnlock(string achivementId)
	{
		if (!isLogin || string.IsNullOrEmpty(achivementId))
		{
			return;
		}

		PlayGamesPlatform.Instance.ReportProgress(achivementId, 100.0, AchivementResult);
	}

	void AchivementResult(bool success)
	{
		if (!success)
		{
			Debug.LogWarning("GPGSManager: achievement not unlocked");
		}
	}
}
