using UnityEngine;

public class NetManager : SingletonBehaviour<NetManager>
{
	private const string	GameServerIP	= "game-server.example";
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
		m_gameSession.Initialize(GameServerIP, GameServerPort);
	}

	void Update()
	{
		m_gameSession.Process(0);
	}
}
