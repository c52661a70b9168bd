using System.Collections.Generic;

/// <summary>
/// Builds the main requests; NetworkController.sendMessage puts the tag under key 100.
/// </summary>
public class MessageSender
{
	public static void MLogin(LoginType login_type, string username, string name, string facebook_id, string password, string version, string device_os, string device_id, string device_model, string cp_id)
	{
		Dictionary<byte, object> data = new Dictionary<byte, object>();
		data[1] = (int)login_type;
		data[2] = username;
		data[3] = name;
		data[4] = facebook_id;
		data[5] = password;
		data[6] = version;
		data[7] = device_os;
		data[8] = device_id;
		data[9] = device_model;
		data[10] = cp_id;
		NetworkController.sendMessage(MessageTag.M_LOGIN, data);
	}

	/// <summary>
	/// disconnect drops the player's data and closes the connection after the request; the
	/// disconnect then takes the client back to the login screen (GameController.IsLogout).
	/// </summary>
	public static void MLogout(bool disconnect)
	{
		GameController.IsLogout = true;
		NetworkController.sendMessage(MessageTag.M_LOGOUT, new Dictionary<byte, object>());
		if (disconnect)
		{
			Mine.clearUserInfor();
			PhotonNetwork.Disconnect();
		}
	}

	public static void MBoardListRequest(GameCode game_id, RoomType room_type, TypeMoney type_money)
	{
		Dictionary<byte, object> data = new Dictionary<byte, object>();
		data[1] = (int)game_id;
		data[2] = (int)room_type;
		data[3] = (int)type_money;
		NetworkController.sendMessage(MessageTag.M_BOARD_LIST, data);
	}

	public static void MJoinBoard(long board_id)
	{
		Dictionary<byte, object> data = new Dictionary<byte, object>();
		data[1] = board_id;
		NetworkController.sendMessage(MessageTag.M_JOIN_BOARD, data);
	}

	/// <summary>
	/// Quick play: the server seats the player at a board of the game in that currency.
	/// </summary>
	public static void MPlay(GameCode game_id, TypeMoney type_money)
	{
		Dictionary<byte, object> data = new Dictionary<byte, object>();
		data[1] = (int)game_id;
		data[2] = (int)type_money;
		NetworkController.sendMessage(MessageTag.M_PLAY, data);
	}

	/// <summary>
	/// exit false withdraws a queued exit; kick marks the exit of an idle player.
	/// </summary>
	public static void MExitBoardRequest(bool exit, bool kick)
	{
		Dictionary<byte, object> data = new Dictionary<byte, object>();
		data[1] = exit;
		data[2] = kick;
		NetworkController.sendMessage(MessageTag.M_EXIT_BOARD, data);
	}

	public static void MReady(bool ready)
	{
		Dictionary<byte, object> data = new Dictionary<byte, object>();
		data[1] = ready;
		NetworkController.sendMessage(MessageTag.M_READY, data);
	}

	/// <summary>
	/// A Cờ tướng move, squares as the server sees the board.
	/// </summary>
	public static void MCotuongMove(int from, int to)
	{
		Dictionary<byte, object> data = new Dictionary<byte, object>();
		data[1] = from;
		data[2] = to;
		NetworkController.sendMessage(MessageTag.M_MOVE, data);
	}

	public static void MGetListAdvertisement()
	{
		NetworkController.sendMessage(MessageTag.M_ADVERTISEMENTS, new Dictionary<byte, object>());
	}
}
