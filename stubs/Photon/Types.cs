// Stand-in for Photon PUN's and ExitGames' small types (Photon is not on this machine).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol { Tcp }

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters;

		public object this[byte parameterCode]
		{
			get {
				object value;
				Parameters.TryGetValue(parameterCode, out value);
				return value;
			}
		}
	}

	// Photon events: the server stand-in raises none.
	public class EventData
	{
	}
}

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServer, InvalidRegion }

public enum CustomAuthenticationType { None }

public class AuthenticationValues
{
	public CustomAuthenticationType AuthType;
}

public class RoomOptions
{
	public byte MaxPlayers;
}

public class TypedLobby
{
}

public class Room
{
	public string Name;
	public int PlayerCount;
}

// Another client in the room: the server stand-in reports none.
public class PhotonPlayer
{
}
