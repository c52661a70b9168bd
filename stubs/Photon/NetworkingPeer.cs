// Stand-in for Photon PUN's NetworkingPeer (Photon is not on this machine): a TCP connection to the game server; a reader thread queues what arrives and a frame hook of the engine host dispatches it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Wire;
using Photon;
using UnityEngine;

public class NetworkingPeer
{
	public static string disconnectMessage = "";
	public string MasterServerAddress;
	public ConnectionProtocol UsedProtocol;

	class Link
	{
		public TcpClient Client = new TcpClient();
		public bool Established;
		public volatile bool Closed;
	}

	Link link;
	readonly ConcurrentQueue<KeyValuePair<Link, Action>> incoming = new ConcurrentQueue<KeyValuePair<Link, Action>>();
	readonly Action dispatch;

	public NetworkingPeer()
	{
		dispatch = Dispatch;
	}

	internal bool Connected
	{
		get { return link != null && link.Established && !link.Closed; }
	}

	public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
	{
		// sendReliable is ignored in this stub, as every request goes down the one TCP stream,
		// while PUN's OpCustom can also send a request unreliably.
		return Send(WireCodec.Request, customOpCode, customOpParameters);
	}

	internal bool Connect(string host, int port)
	{
		Hook();
		if (link != null && !link.Closed) return false;
		KeyValuePair<Link, Action> stale;
		while (incoming.TryDequeue(out stale)) { }
		Link l = link = new Link();
		MasterServerAddress = host + ":" + port;
		new Thread(delegate () { Run(l, host, port); }) { IsBackground = true, Name = "Photon reader" }.Start();
		return true;
	}

	internal bool Send(byte kind, byte code, Dictionary<byte, object> parameters)
	{
		Hook();
		if (!Connected) {
			Debug.LogError("Operation " + code + " not sent: not connected");
			return false;
		}
		try {
			WireCodec.Write(link.Client.GetStream(), new WireMessage { Kind = kind, Code = code, Parameters = parameters });
			return true;
		} catch (Exception e) when (e is IOException || e is ObjectDisposedException) {
			return false;
		}
	}

	internal void Disconnect()
	{
		Hook();
		if (link == null) return;
		link.Closed = true;
		link.Client.Close();
		link = null;
		PhotonNetwork.room = null;
		incoming.Enqueue(new KeyValuePair<Link, Action>(null, delegate { Call(b => b.OnDisconnectedFromPhoton()); }));
	}

	void Run(Link l, string host, int port)
	{
		try {
			l.Client.Connect(host, port);
			l.Client.NoDelay = true;
		} catch (Exception e) when (e is SocketException || e is ObjectDisposedException) {
			l.Closed = true;
			Post(l, delegate { Lost(e.Message, b => b.OnFailedToConnectToPhoton(DisconnectCause.ExceptionOnConnect)); });
			return;
		}
		Post(l, delegate {
			l.Established = true;
			Call(b => b.OnConnectedToMaster());
		});
		string reason = "Connection closed by the server";
		try {
			NetworkStream stream = l.Client.GetStream();
			WireMessage m;
			while ((m = WireCodec.Read(stream)) != null) {
				WireMessage message = m;
				Post(l, delegate { Receive(message); });
			}
		} catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) {
			reason = e.Message;
		}
		if (l.Closed) return;
		l.Closed = true;
		Post(l, delegate { Lost(reason, b => b.OnConnectionFail(DisconnectCause.DisconnectByServer)); });
	}

	void Post(Link l, Action a)
	{
		incoming.Enqueue(new KeyValuePair<Link, Action>(l, a));
	}

	void Hook()
	{
		if (!EngineHost.FrameHooks.Contains(dispatch)) EngineHost.FrameHooks.Add(dispatch);
	}

	// Runs in a frame: what a connection no longer current queued is dropped (a new connect drops all that is pending).
	void Dispatch()
	{
		KeyValuePair<Link, Action> item;
		while (incoming.TryDequeue(out item)) {
			if (item.Key == null || item.Key == link) item.Value();
		}
	}

	void Lost(string reason, Action<PunBehaviour> callback)
	{
		link = null;
		PhotonNetwork.room = null;
		disconnectMessage = reason;
		Call(callback);
		Call(b => b.OnDisconnectedFromPhoton());
	}

	void Receive(WireMessage m)
	{
		if (m.Kind == WireCodec.SystemOp) {
			if (m.Code == WireCodec.JoinLobby) {
				Call(b => b.OnJoinedLobby());
			} else {
				PhotonNetwork.room = new Room { Name = (string)m.Parameters[WireCodec.RoomName], PlayerCount = (int)m.Parameters[WireCodec.PlayerCount] };
				Call(b => b.OnJoinedRoom());
			}
			return;
		}
		OperationResponse response = new OperationResponse { OperationCode = m.Code, ReturnCode = m.ReturnCode, DebugMessage = m.DebugMessage, Parameters = m.Parameters };
		object[] args = { response };
		foreach (MonoBehaviour b in Behaviours<MonoBehaviour>()) {
			MethodInfo method = b.GetType().GetMethod("OnOperationResponse", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(OperationResponse) }, null);
			if (method != null) method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	static void Call(Action<PunBehaviour> callback)
	{
		foreach (PunBehaviour b in Behaviours<PunBehaviour>()) callback(b);
	}

	static List<T> Behaviours<T>()
	{
		List<T> found = new List<T>();
		foreach (GameObject go in EngineHost.AllObjects) {
			if (go.activeInHierarchy) found.AddRange(go.GetComponents<T>());
		}
		return found;
	}
}
