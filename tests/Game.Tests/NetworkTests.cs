using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Job 65: NetManager connects to the game server named by GAME_SERVER; a packet sent comes back to the handler bound to its id.
public class NetworkTests
{
	[Fact]
	public void SentPacketComesBackToTheHandlerBoundToItsId()
	{
		GameServer.LoopbackServer server = GameServer.LoopbackServer.Start(0);
		string old = Environment.GetEnvironmentVariable("GAME_SERVER");
		try
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Port);
			Engine.Reset();
			NetManager net = NetManager.instance;
			string got = null;
			net.GetGameSession.HandlerMap.Bind(5, (id, data) => got = Encoding.UTF8.GetString(data));
			net.ConnectGameServer();
			Assert.True(RunUntil(() => net.GetGameSession.IsConnected));

			net.GetGameSession.Send(5, Encoding.UTF8.GetBytes("hello"));

			Assert.True(RunUntil(() => got != null));
			Assert.Equal("hello", got);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", old);
			server.Stop();
			Engine.Reset();
		}
	}

	static bool RunUntil(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.ElapsedMilliseconds < 5000)
		{
			Engine.Frame();
			Thread.Sleep(1);
		}
		return done();
	}
}
