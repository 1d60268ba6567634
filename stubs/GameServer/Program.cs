// Starts the stand-in game server by hand: dotnet run --project stubs/GameServer [-- PORT]  (default 12000; Ctrl+C ends it).
using System;
using System.Threading;

namespace GameServer
{
	class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 12000;
			LoopbackServer server = LoopbackServer.Start(port);
			Console.WriteLine("GameServer: sending every packet back on 127.0.0.1:{0} (Ctrl+C ends it)", server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
