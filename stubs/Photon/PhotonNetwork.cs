// Stand-in for Photon PUN's PhotonNetwork (Photon is not on this machine): the client's calls, carried out by NetworkingPeer over TCP.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Wire;

public static class PhotonNetwork
{
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	public static AuthenticationValues AuthValues;
	public static bool automaticallySyncScene;
	public static Room room;

	public static bool connected
	{
		get { return networkingPeer.Connected; }
	}

	public static bool SwitchToProtocol(ConnectionProtocol cp)
	{
		networkingPeer.UsedProtocol = cp;
		return true;
	}

	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		// appID and gameVersion are ignored here, unlike PUN, which sends them to the server.
		return networkingPeer.Connect(masterServerAddress, port);
	}

	public static bool JoinLobby()
	{
		return networkingPeer.Send(WireCodec.SystemOp, WireCodec.JoinLobby, new Dictionary<byte, object>());
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[WireCodec.RoomName] = roomName;
		// roomOptions and typedLobby are not sent, unlike PUN.
		return networkingPeer.Send(WireCodec.SystemOp, WireCodec.JoinRoom, parameters);
	}

	public static void Disconnect()
	{
		networkingPeer.Disconnect();
	}
}
