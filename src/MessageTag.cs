/// <summary>
/// Main message tags sent under key 100 with operation 200. A reply to a request uses the same
/// value as the request; S_ values with no M_ twin are pushed by the server.
/// </summary>
public class MessageTag
{
	public const int M_LOGIN = 1;
	public const int S_LOGIN = 1;
	public const int M_LOGOUT = 2;
	public const int S_LOGOUT = 2;
	public const int S_LOGGED_BY_ANOTHER = 3;

	public const int M_BOARD_LIST = 10;
	public const int S_BOARD_LIST = 10;
	public const int M_JOIN_BOARD = 11;
	public const int M_PLAY = 12;
	public const int S_BOARD_INFO = 13;
	public const int S_PLAYER_JOIN_BOARD = 14;
	public const int M_EXIT_BOARD = 15;
	public const int S_EXIT_BOARD = 15;
	public const int S_PLAYER_EXIT_BOARD = 16;
	public const int M_READY = 17;
	public const int S_PLAYER_READY = 17;
	public const int S_SET_OWNER = 18;
	public const int S_START_GAME = 19;
	public const int S_END_GAME = 20;
	public const int M_CHANGE_BOARD_SETTING = 23;
	public const int S_CHANGE_BOARD_SETTING = 23;
	public const int M_CHAT = 24;
	public const int S_CHAT = 24;
	public const int M_MOVE = 25;
	public const int S_MOVE = 25;

	public const int M_ADVERTISEMENTS = 30;
	public const int S_ADVERTISEMENTS = 30;
}
