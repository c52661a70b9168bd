// Stand-in for the game's server process (not on this machine): starts the server stand-in on 127.0.0.1 and waits until killed.
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static void Main(string[] args)
		{
			ServerOptions options = new ServerOptions();
			for (int i = 0; i + 1 < args.Length; i++) {
				if (args[i] == "--port") options.Port = int.Parse(args[i + 1]);
			}
			Server server = new Server(options);
			server.Start();
			Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
