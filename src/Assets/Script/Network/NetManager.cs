/*
 * Unity singleton that owns the game session, prepares the send buffer pool in Awake, and pumps
 * session events every frame from Update.
 */
using UnityEngine;

public class NetManager : SingletonBehaviour<NetManager>
{
	private const string	GameServerIP	= "127.0.0.1";
	private const ushort	GameServerPort	= 12000;

	private IxviRo.GameSession		m_gameSession = new IxviRo.GameSession();

	public IxviRo.GameSession GetGameSession
	{
		get { return m_gameSession; }
	}

	void Awake()
	{
		IxviRo.NetSingleton<IxviRo.SendBufferPool>.Instance.Initialize(100);
	}

	public void Initialize()
	{
	}

	public void ConnectGameServer()
	{
		// GAME_SERVER, when set, must be host:port, and otherwise the built-in default is used.
		// The host must be a literal IP, because Initialize is called without DNS.
		string server = System.Environment.GetEnvironmentVariable("GAME_SERVER");
		string[] address = ( string.IsNullOrEmpty(server) ? GameServerIP + ":" + GameServerPort : server ).Split(':');
		m_gameSession.Initialize(address[0], ushort.Parse(address[1]));
		m_gameSession.Connect();
	}

	void Update()
	{
		m_gameSession.Process(0);
	}
}
