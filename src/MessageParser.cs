/*
 * Routes each main server reply to the lobby or to the open board. parse handles the lobby tags
 * itself and passes every other tag to onBoardMessage, and only while a board is open. The login,
 * board list and advertisement parsers read parallel arrays by index and build CGame, CBoard and
 * CAds lists. Each of those parsers hides the loading indicator before it changes screen or shows
 * news.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Handles the main replies by their tag in key 100. A reply with a return code other than 0 is
/// a refusal: its message is shown as a toast.
/// </summary>
public class MessageParser
{
	public static void parse(OperationResponse response)
	{
		// The tag is read before the return code check, so refusals carry key 100 as well.
		int tag = (int)response[100];
		if (response.ReturnCode != 0)
		{
			GameController.onLoadComplete();
			GameController.showToast(response.DebugMessage);
			return;
		}
		// Taken once; when no board is open it is null, and board-only tags are dropped.
		BaseBoardController board = GameController.Instance.CurrentBoard;
		switch (tag)
		{
		case MessageTag.S_LOGIN:
			onLogin(response);
			break;
		case MessageTag.S_LOGOUT:
			Mine.clearUserInfor();
			// Clearing this stops GameController.Start from logging in again with the saved
			// account after a reload.
			PanelLogin.isReload = false;
			GameController.onLoadComplete();
			GameController.Instance.setScreen(ScreenCode.LOGIN);
			break;
		case MessageTag.S_LOGGED_BY_ANOTHER:
			// Only sets the flag; this reply changes no screen.
			NetworkController.isLoggedByAnother = true;
			break;
		case MessageTag.S_BOARD_LIST:
			onBoardList(response);
			break;
		case MessageTag.S_BOARD_INFO:
			GameController.onLoadComplete();
			// The board's game comes from CurrentGameId, which onBoardList or a game tile set;
			// openBoard reuses a board of the same game and otherwise builds a new one.
			GameController.Instance.openBoard(GameController.CurrentGameId).onBoardInfosResponse(response);
			break;
		case MessageTag.S_ADVERTISEMENTS:
			onAdvertisements(response);
			break;
		case MessageTag.S_PLAYER_EXIT_BOARD:
			// Key 1 is the leaving player's id; the own exit goes back to the game list, and
			// setScreen then closes the board.
			if ((int)response[1] == Mine.Id)
			{
				GameController.Instance.setScreen(ScreenCode.LIST_GAMES);
			}
			else if (board != null)
			{
				board.onAnotherPlayerExitBoard(response);
			}
			break;
		default:
			if (board != null)
			{
				onBoardMessage(board, tag, response);
			}
			break;
		}
	}

	private static void onBoardMessage(BaseBoardController board, int tag, OperationResponse response)
	{
		switch (tag)
		{
		case MessageTag.S_PLAYER_JOIN_BOARD:
			board.onAnotherPlayerJoinBoard(response);
			break;
		case MessageTag.S_PLAYER_READY:
			board.onPlayerReady((int)response[1], (bool)response[2]);
			break;
		case MessageTag.S_SET_OWNER:
			board.onSetOwner((int)response[1], true);
			break;
		case MessageTag.S_START_GAME:
			board.onStartGame(response);
			break;
		case MessageTag.S_END_GAME:
			board.onBaseEndGame(response);
			break;
		case MessageTag.S_EXIT_BOARD:
			board.onExitBoardResponse(response);
			break;
		case MessageTag.S_CHANGE_BOARD_SETTING:
			board.onChangeBoardSettingResponse(response);
			break;
		case MessageTag.S_CHAT:
			board.onPlayerChat(response);
			break;
		case MessageTag.S_MOVE:
			((CotuongBoardController)board).onMove(response);
			break;
		}
	}

	/// <summary>
	/// Keys: 1 id, 2 name, 3 Zen, 4 Gold, then the main games in parallel arrays: 5 codes,
	/// 6 names, 7 sort keys, 8 active flags, 9 players per board.
	/// </summary>
	private static void onLogin(OperationResponse response)
	{
		Mine.Id = (int)response[1];
		Mine.Name = (string)response[2];
		Mine.Zen = (long)response[3];
		Mine.Gold = (long)response[4];
		int[] codes = (int[])response[5];
		string[] names = (string[])response[6];
		int[] sorts = (int[])response[7];
		bool[] actives = (bool[])response[8];
		int[] maxPlayers = (int[])response[9];
		// A new list replaces the old one, so logging in again does not duplicate games.
		GameController.ListGames = new List<CGame>();
		// codes.Length drives the loop, so the other arrays must be at least as long. E.g. code 7
		// becomes GameCode.CO_TUONG with Code "co_tuong".
		for (int i = 0; i < codes.Length; i++)
		{
			GameCode code = (GameCode)codes[i];
			GameController.ListGames.Add(new CGame {
				Id = code,
				Code = code.ToString().ToLower(),
				Name = names[i],
				SortName = names[i],
				Sort = sorts[i],
				Active = actives[i],
				MaxPlayerInBoard = maxPlayers[i]
			});
		}
		GameController.IsLogin = true;
		GameController.IsLogout = false;
		// Set so that a reload after a dropped session logs in again automatically.
		PanelLogin.isReload = true;
		// This reply does not set Mine.Password; whatever Mine already holds is saved. Saving
		// happens only for non-SDK logins with the checkbox on.
		if (GameController.LoginType != LoginType.VEGASDK && GameController.Instance.PanelLogin.CheckBoxSavePassword.value)
		{
			PlayerPrefs.SetString("Username", Mine.Name);
			PlayerPrefs.SetString("Password", Mine.Password);
			PlayerPrefs.Save();
		}
		GameController.onLoadComplete();
		GameController.Instance.setScreen(ScreenCode.LIST_GAMES);
	}

	/// <summary>
	/// Keys: 1 game, then the boards in parallel arrays: 2 ids, 3 names, 4 bets, 5 max players,
	/// 6 players; 7 the currency.
	/// </summary>
	private static void onBoardList(OperationResponse response)
	{
		// Set before the list shows, so a later board info reply opens this game's board.
		GameController.CurrentGameId = (GameCode)(int)response[1];
		long[] ids = (long[])response[2];
		string[] names = (string[])response[3];
		long[] bets = (long[])response[4];
		int[] maxPlayers = (int[])response[5];
		int[] numPlayers = (int[])response[6];
		// One currency applies to every board in the list.
		TypeMoney typeMoney = (TypeMoney)(int)response[7];
		List<CBoard> boards = new List<CBoard>();
		for (int i = 0; i < ids.Length; i++)
		{
			boards.Add(new CBoard {
				Id = ids[i],
				Name = names[i],
				MoneyRequire = bets[i],
				MaxPlayer = maxPlayers[i],
				NumPlayer = numPlayers[i],
				BetMoneyType = typeMoney
			});
		}
		GameController.onLoadComplete();
		GameController.Instance.setScreen(ScreenCode.LIST_BOARDS);
		GameController.Instance.PanelListBoard.show(boards);
	}

	/// <summary>
	/// Keys: the advertisements in parallel arrays: 1 ids, 2 titles, 3 details, 4 links, 5 images.
	/// </summary>
	private static void onAdvertisements(OperationResponse response)
	{
		int[] ids = (int[])response[1];
		string[] titles = (string[])response[2];
		string[] details = (string[])response[3];
		string[] links = (string[])response[4];
		string[] images = (string[])response[5];
		List<CAds> news = new List<CAds>();
		for (int i = 0; i < ids.Length; i++)
		{
			news.Add(new CAds { EventID = ids[i], Title = titles[i], Detail = details[i], Link = links[i], LinkImage = images[i] });
		}
		GameController.onLoadComplete();
		GameController.Instance.showNews(news);
	}
}
