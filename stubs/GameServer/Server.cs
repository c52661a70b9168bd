// Stand-in for the game's server (not on this machine): the core that takes client connections on loopback and runs every request and timer on one loop thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon.Wire;

namespace GameServer
{
	public partial class ServerOptions
	{
		public int Port = 4530;
		public int HttpPort = 4531;
	}

	public partial class Account
	{
		public int Id;
		public string Name;
		public string DisplayName;
		public string Password;
		public long Zen;
		public long Gold;
	}

	public partial class Session
	{
		public Account Account;
		public int Id;
		internal TcpClient Client;
		internal bool Closed;
	}

	public partial class Server
	{
		public readonly ServerOptions Options;
		public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
		public readonly List<Session> Sessions = new List<Session>();

		readonly Dictionary<int, Action<Session, Dictionary<byte, object>>> mainHandlers = new Dictionary<int, Action<Session, Dictionary<byte, object>>>();
		readonly Dictionary<(int, int), Action<Session, Dictionary<byte, object>>> miniHandlers = new Dictionary<(int, int), Action<Session, Dictionary<byte, object>>>();
		readonly List<Action<Session>> disconnectHandlers = new List<Action<Session>>();
		readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		readonly PriorityQueue<Action, (double, long)> timers = new PriorityQueue<Action, (double, long)>();
		readonly Stopwatch clock = Stopwatch.StartNew();
		long timerCount;
		int sessionCount;
		bool running;
		TcpListener listener;
		Thread loop;

		partial void RegisterLobby();
		partial void RegisterBoards();
		partial void RegisterTaiXiu();
		partial void RegisterTcc();
		partial void RegisterSlot();

		public Server(ServerOptions options)
		{
			Options = options ?? new ServerOptions();
			RegisterLobby();
			RegisterBoards();
			RegisterTaiXiu();
			RegisterTcc();
			RegisterSlot();
		}

		public int Port
		{
			get { return listener != null ? ((IPEndPoint)listener.LocalEndpoint).Port : Options.Port; }
		}

		public void OnMain(int tag, Action<Session, Dictionary<byte, object>> handler)
		{
			mainHandlers[tag] = handler;
		}

		public void OnMini(int gameCode, int subOp, Action<Session, Dictionary<byte, object>> handler)
		{
			miniHandlers[(gameCode, subOp)] = handler;
		}

		public void OnDisconnect(Action<Session> handler)
		{
			disconnectHandlers.Add(handler);
		}

		public void Start()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, Options.Port);
			l.Start();
			listener = l;
			running = true;
			loop = new Thread(Loop) { IsBackground = true, Name = "GameServer loop" };
			loop.Start();
			new Thread(Accept) { IsBackground = true, Name = "GameServer accept" }.Start();
		}

		// A server whose Start failed (port taken) has nothing to stop.
		public void Stop()
		{
			if (listener == null) return;
			listener.Stop();
			queue.Add(delegate {
				foreach (Session s in Sessions.ToArray()) Kick(s);
				running = false;
			});
			loop.Join();
		}

		public void Schedule(double seconds, Action a)
		{
			double due = clock.Elapsed.TotalSeconds + seconds;
			queue.Add(delegate { timers.Enqueue(a, (due, timerCount++)); });
		}

		public void SendMain(Session s, int tag, Dictionary<byte, object> p, short returnCode = 0, string debugMessage = null)
		{
			Dictionary<byte, object> parameters = p == null ? new Dictionary<byte, object>() : new Dictionary<byte, object>(p);
			parameters[100] = tag;
			Send(s, new WireMessage { Kind = WireCodec.Response, Code = 200, ReturnCode = returnCode, DebugMessage = debugMessage, Parameters = parameters });
		}

		public void SendMini(Session s, int gameCode, int subOp, Dictionary<byte, object> p)
		{
			Dictionary<byte, object> parameters = p == null ? new Dictionary<byte, object>() : new Dictionary<byte, object>(p);
			parameters[102] = gameCode;
			parameters[103] = subOp;
			Send(s, new WireMessage { Kind = WireCodec.Response, Code = 101, Parameters = parameters });
		}

		public void Kick(Session s)
		{
			if (s.Closed) return;
			s.Closed = true;
			s.Client.Close();
			Sessions.Remove(s);
			foreach (Action<Session> handler in disconnectHandlers) handler(s);
		}

		void Send(Session s, WireMessage m)
		{
			if (s.Closed) return;
			try {
				WireCodec.Write(s.Client.GetStream(), m);
			} catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) {
				queue.Add(delegate { Kick(s); });
			}
		}

		void Accept()
		{
			while (true) {
				TcpClient client;
				try {
					client = listener.AcceptTcpClient();
				} catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) {
					return;
				}
				client.NoDelay = true;
				Session session = new Session { Client = client, Id = ++sessionCount };
				queue.Add(delegate { Sessions.Add(session); });
				new Thread(delegate () { Read(session); }) { IsBackground = true, Name = "GameServer session " + session.Id }.Start();
			}
		}

		void Read(Session s)
		{
			try {
				NetworkStream stream = s.Client.GetStream();
				WireMessage m;
				while ((m = WireCodec.Read(stream)) != null) {
					WireMessage message = m;
					queue.Add(delegate { Handle(s, message); });
				}
			} catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) {
			}
			queue.Add(delegate { Kick(s); });
		}

		void Handle(Session s, WireMessage m)
		{
			if (s.Closed) return;
			Action<Session, Dictionary<byte, object>> handler;
			if (m.Kind == WireCodec.SystemOp) {
				WireMessage reply = new WireMessage { Kind = WireCodec.SystemOp, Code = m.Code };
				if (m.Code == WireCodec.JoinRoom) {
					reply.Parameters[WireCodec.RoomName] = m.Parameters[WireCodec.RoomName];
					reply.Parameters[WireCodec.PlayerCount] = Sessions.Count;
				}
				Send(s, reply);
			} else if (m.Code == 200 && mainHandlers.TryGetValue(Convert.ToInt32(m.Parameters[100]), out handler)) {
				handler(s, m.Parameters);
			} else if (m.Code == 101 && miniHandlers.TryGetValue((Convert.ToInt32(m.Parameters[102]), Convert.ToInt32(m.Parameters[103])), out handler)) {
				handler(s, m.Parameters);
			} else {
				Console.WriteLine("GameServer: no handler for operation " + m.Code + " " + string.Join(",", m.Parameters));
			}
		}

		void Loop()
		{
			while (running) {
				int wait = Timeout.Infinite;
				if (timers.TryPeek(out _, out (double, long) next)) {
					wait = (int)Math.Max(0, Math.Ceiling((next.Item1 - clock.Elapsed.TotalSeconds) * 1000));
				}
				if (queue.TryTake(out Action a, wait)) Run(a);
				while (running && timers.TryPeek(out Action timer, out next) && next.Item1 <= clock.Elapsed.TotalSeconds) {
					timers.Dequeue();
					Run(timer);
				}
			}
		}

		static void Run(Action a)
		{
			try {
				a();
			} catch (Exception e) {
				Console.Error.WriteLine("GameServer: " + e);
			}
		}
	}
}
