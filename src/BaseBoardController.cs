/*
 * Base MonoBehaviour for a multiplayer game table. It builds one seat controller per board slot
 * and rotates server seat positions so the local player sits at client seat 0. It applies server
 * OperationResponse messages (board info, joins, exits, ready, start, end, setting changes, chat)
 * to those seats and to the shared GeneralBoardController UI. onBoardInfosResponse has to run
 * before the other handlers, because it creates the seats, fills ListPlayerIds and sets
 * Mine.ServerPosition. ListPlayers holds seat controllers in client-seat order, while
 * ListPlayerIds holds the ids of seated players in the server's order. When a round is finished,
 * onWait starts a coroutine that may request an exit for a local player who stays not ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using SimpleJSON;
using UnityEngine;

public class BaseBoardController : MonoBehaviour
{
	/// <summary>
	/// Seconds between idle checks in kickIdleUser; replaced by the "TimeReady" entry of the
	/// version config when that entry exists.
	/// </summary>
	public int MAX_IDLE_TIME_READY = 10;

	public GameObject ListPlayerArea;

	public GameObject ListCardsArea;

	public List<BasePlayerController> ListPlayers;

	public GeneralBoardController GeneralBoardController;

	private int screenOrientation;

	protected Vector3[] localPos;

	protected Vector3[] chatPos;

	protected string[] chatSprite;

	protected int numPlaying;

	protected List<Vector3> desMoveCard;

	/// <summary>
	/// Handle of the running kickIdleUser coroutine, or null when none runs, so onWait can stop the
	/// previous one before starting another.
	/// </summary>
	private Coroutine kickIsRunning;

	public static CBoard CBoard { get; set; }

	public GameCode GameId { get; set; }

	protected CGame Game
	{
		get
		{
			// Looked up again on every access by matching GameId; yields null when the game list
			// is unset or has no entry for GameId.
			return (GameController.ListGames != null) ? GameController.ListGames.FirstOrDefault((CGame game) => game.Id == GameId) : null;
		}
	}

	protected long Id { get; set; }

	protected BasePlayerController Owner { get; set; }

	public long Bet { get; set; }

	public BoardStatus Status { get; set; }

	protected bool Inited { get; set; }

	public int MaxPlayer { get; set; }

	protected int[] ClientPositions
	{
		get
		{
			return GameConfigs.ClientPositions[GameId];
		}
	}

	protected List<int> ListPlayerIds { get; set; }

	protected BasePlayerController MinePlayer
	{
		get
		{
			// Seat controller whose Id equals the local player's id, or null when the local player
			// has no seat.
			return getPlayerById(Mine.Id);
		}
	}

	/// <summary>
	/// The first call creates one seat per Game.MaxPlayerInBoard from the GameId prefab under
	/// ListPlayerArea. Later calls reuse the existing ListPlayers entries by index, so that list
	/// must already hold that many seats.
	/// </summary>
	protected virtual void init()
	{
		if (!Inited)
		{
			ListPlayers = new List<BasePlayerController>();
			Utils.cleanAllChilds(ListPlayerArea);
		}
		for (int i = 0; i < Game.MaxPlayerInBoard; i++)
		{
			BasePlayerController player = null;
			if (Inited)
			{
				player = ListPlayers[i];
			}
			else
			{
				GameObject seat = Utils.createGO(GameConfigs.PlayerUIs[GameId], ListPlayerArea, default(Vector3), default(Vector3));
				player = seat.GetComponent<BasePlayerController>();
				ListPlayers.Add(player);
			}
			// i is the client seat index, which is also the seat's slot in ListPlayers, the slot
			// that setPlayerData reaches through calcClientPosition.
			player.init(GameId, i);
		}
	}

	public BasePlayerController getPlayerById(int id)
	{
		return ListPlayers.FirstOrDefault((BasePlayerController player) => player.Id == id);
	}

	public BasePlayerController getPlayerByIndex(int index)
	{
		// index counts into ListPlayerIds (server order), not ListPlayers; the result is null if
		// that id has no seat.
		return getPlayerById(ListPlayerIds[index]);
	}

	/// <summary>
	/// Rotates seats so the local player's server position becomes 0. Example with 4 slots and mine
	/// at 2: server 3 gives 3-2=1, server 0 gives 0+4-2=2, and server 2 gives 0. A local position
	/// at or above the slot count leaves positions unchanged.
	/// </summary>
	protected int calcClientPosition(int server_pos)
	{
		int serverPosition = Mine.ServerPosition;
		if (serverPosition >= Game.MaxPlayerInBoard)
		{
			return server_pos;
		}
		if (server_pos >= serverPosition)
		{
			return server_pos - serverPosition;
		}
		return server_pos + Game.MaxPlayerInBoard - serverPosition;
	}

	public void setPlayerData(int server_position, int id, string name, string display_name, long balance, long bet, PlayerStatus status, int win_time, int lose_time, string register_time, string status_text, bool ready, string device_os, string location, int level, long chip, long zen, long gold)
	{
		// Mine.ServerPosition must already be set for this board, or the data lands in the wrong
		// seat.
		int clientPosition = calcClientPosition(server_position);
		BasePlayerController player = ListPlayers[clientPosition];
		player.setData(id, name, display_name, balance, bet, status, ready, win_time, lose_time, register_time, status_text, device_os, location, level, chip);
		player.Zen = zen;
		player.Gold = gold;
	}

	public void onPlayerReady(int ready_id, bool ready)
	{
		BasePlayerController player = getPlayerById(ready_id);
		if (player != null)
		{
			player.Ready = ready;
			player.onReady(ready);
			// The sound only plays when the id matches a seat.
			SoundController.play(SoundController.Instance.Ready, 1f, 1f);
		}
	}

	/// <summary>
	/// Each parameter is read by numeric key and cast directly, so a missing key or wrong type
	/// throws. The per-player arrays are read in parallel by index and need at least ids.Length
	/// entries each.
	/// </summary>
	public virtual void onBoardInfosResponse(OperationResponse operation_response)
	{
		GameController.Resume = false;
		base.gameObject.SetActive(true);
		init();
		Id = (long)operation_response[1];
		int ownerId = (int)operation_response[2];
		Status = (BoardStatus)(int)operation_response[3];
		Bet = (long)operation_response[4];
		MaxPlayer = (int)operation_response[17];
		int[] ids = (int[])operation_response[5];
		string[] names = (string[])operation_response[6];
		string[] displayNames = (string[])operation_response[42];
		long[] balances = (long[])operation_response[7];
		int[] serverPositions = (int[])operation_response[8];
		PlayerStatus[] statuses = (PlayerStatus[])operation_response[9];
		int[] unusedValues = (int[])operation_response[10];
		bool[] readies = (bool[])operation_response[11];
		int[] winTimes = (int[])operation_response[13];
		int[] loseTimes = (int[])operation_response[14];
		string[] registerTimes = (string[])operation_response[15];
		string[] statusTexts = (string[])operation_response[16];
		string[] locations = (string[])operation_response[19];
		int[] levels = (int[])operation_response[20];
		long[] chips = (long[])operation_response[40];
		long[] zens = (long[])operation_response[43];
		long[] golds = (long[])operation_response[44];
		Debug.Log("onBoardInfosResponse ids =" + ids.Length);
		long jackpot = 0L;
		// The jackpot key is optional and defaults to 0.
		if (operation_response.Parameters.ContainsKey(45))
		{
			jackpot = (long)operation_response[45];
		}
		GameController.TypeMoneyBet = (TypeMoney)(int)operation_response[41];
		switch (GameId)
		{
		case GameCode.XOC_DIA:
		case GameCode.POKER:
			if (GeneralBoardController.iconDealer != null)
			{
				GeneralBoardController.iconDealer.SetActive(true);
			}
			break;
		default:
			if (GeneralBoardController.iconDealer != null)
			{
				GeneralBoardController.iconDealer.SetActive(false);
			}
			break;
		}
		// Parameter 12 is the local status used when the local id is not in ids. ServerPosition is
		// reset to 0 so an earlier board's value is not reused; with 0, calcClientPosition keeps
		// server positions unchanged.
		Mine.Status = (PlayerStatus)(int)operation_response[12];
		Mine.ServerPosition = 0;
		ListPlayerIds = new List<int>();
		// This loop must finish before the setPlayerData loop, since seat placement depends on the
		// Mine.ServerPosition found here.
		for (int i = 0; i < ids.Length; i++)
		{
			ListPlayerIds.Add(ids[i]);
			if (Mine.Id == ids[i])
			{
				Mine.Status = statuses[i];
				Mine.ServerPosition = serverPositions[i];
			}
		}
		Debug.Log("onBoardInfosResponse this.ListPlayerIds =" + ListPlayerIds.Count);
		for (int j = 0; j < ids.Length; j++)
		{
			// Every player gets the board Bet and a fixed literal as device OS, rather than values
			// from the response.
			setPlayerData(serverPositions[j], ids[j], names[j], displayNames[j], balances[j], Bet, statuses[j], winTimes[j], loseTimes[j], registerTimes[j], statusTexts[j], readies[j], "0123456", locations[j], levels[j], chips[j], zens[j], golds[j]);
		}
		// Runs after the seats are filled so getPlayerById can find the owner.
		onSetOwner(ownerId, false);
		GeneralBoardController.init();
		GeneralBoardController.setBoardInfos(Game, GameController.CurrentRoomId, Id, Bet);
		// On joining a finished board, onWait shows the ready button and starts the idle-kick
		// coroutine.
		if (Status == BoardStatus.FINISHED)
		{
			onWait();
		}
		GeneralBoardController.lblViewing.SetActive(Mine.Status == PlayerStatus.VIEWING);
		GeneralBoardController.btnChat.gameObject.SetActive(true);
		// White marks the back button as not waiting to quit; onExitBoardResponse turns it red
		// while an exit is queued.
		GeneralBoardController.btnBackBg.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		GeneralBoardController.waitToQuit = false;
		if (GeneralBoardController.Jackpot.activeSelf)
		{
			GeneralBoardController.Jackpot.transform.FindChild("txtJackPot").GetComponent<UILabel>().text = AppUtils.FormatMoney(jackpot, true, string.Empty, string.Empty);
		}
		PopupSettings.GetInstance().lblQuitBoard.text = Localization.Get("quit");
		SoundController.play(SoundController.Instance.JoinBoard, 1f, 1f);
	}

	/// <summary>
	/// Does nothing unless the board is FINISHED when it starts. It then wakes every
	/// MAX_IDLE_TIME_READY seconds and stops once the status changes. It sends an exit request if
	/// the local player is still not ready, except in POKER and XOC_DIA, where it only loops. Each
	/// exit path clears kickIsRunning. int.Parse throws on a non-numeric TimeReady.
	/// </summary>
	private IEnumerator kickIdleUser()
	{
		if (Status == BoardStatus.FINISHED)
		{
			JSONNode config = GameController.GetVersionConfig();
			if (config != null && config["TimeReady"] != null)
			{
				MAX_IDLE_TIME_READY = int.Parse(config["TimeReady"].Value);
			}
			while (true)
			{
				yield return new WaitForSeconds(MAX_IDLE_TIME_READY);
				if (Status != BoardStatus.FINISHED)
				{
					kickIsRunning = null;
					yield break;
				}
				BasePlayerController mine = getPlayerById(Mine.Id);
				if (mine != null && !mine.Ready && GameId != GameCode.POKER && GameId != GameCode.XOC_DIA)
				{
					MessageSender.MExitBoardRequest(true, true);
					kickIsRunning = null;
					yield break;
				}
			}
		}
		kickIsRunning = null;
	}

	/// <summary>
	/// Owner is null when no seat has owner_id; with effect true the tween then reads
	/// Owner.iconOwner.
	/// </summary>
	public virtual void onSetOwner(int owner_id, bool effect)
	{
		Owner = getPlayerById(owner_id);
		foreach (BasePlayerController listPlayer in ListPlayers)
		{
			listPlayer.setOwner(listPlayer.Id == owner_id);
		}
		if (effect)
		{
			TweenScale ownerScale = Owner.iconOwner.GetComponent<TweenScale>();
			ownerScale.ResetToBeginning();
			ownerScale.PlayForward();
		}
		Mine.IsBoardOwner = (owner_id == Mine.Id);
	}

	public BasePlayerController getOwner()
	{
		return Owner;
	}

	/// <summary>
	/// Replaces ListPlayerIds with the full id list in parameter 42, then fills the newcomer's seat
	/// with ready forced to false.
	/// </summary>
	public void onAnotherPlayerJoinBoard(OperationResponse operation_response)
	{
		int id = (int)operation_response[1];
		string name = (string)operation_response[2];
		string display_name = (string)operation_response[15];
		long balance = (long)operation_response[3];
		int server_pos = (int)operation_response[4];
		PlayerStatus status = (PlayerStatus)(int)operation_response[5];
		int winTime = (int)operation_response[6];
		int loseTime = (int)operation_response[7];
		string register_time = (string)operation_response[8];
		string statusText = (string)operation_response[9];
		string device_os = (string)operation_response[10];
		string location = (string)operation_response[11];
		int level = (int)operation_response[12];
		long chip = (long)operation_response[13];
		long zen = (long)operation_response[40];
		long gold = (long)operation_response[41];
		int[] ids = (int[])operation_response[42];
		ListPlayerIds = new List<int>();
		for (int i = 0; i < ids.Length; i++)
		{
			ListPlayerIds.Add(ids[i]);
		}
		setPlayerData(server_pos, id, name, display_name, balance, Bet, status, winTime, loseTime, register_time, statusText, false, device_os, location, level, chip, zen, gold);
		SoundController.play(SoundController.Instance.JoinBoard, 1f, 1f);
	}

	/// <summary>
	/// Marks every listed player FINISHED, shows the ready button when the local player is not
	/// ready (not in POKER), and moves the local seat to the first configured UI position.
	/// </summary>
	protected void onWait()
	{
		Status = BoardStatus.FINISHED;
		for (int i = 0; i < ListPlayerIds.Count; i++)
		{
			BasePlayerController player = getPlayerByIndex(i);
			player.setStatus(PlayerStatus.FINISHED);
		}
		if (Mine.Status != PlayerStatus.VIEWING)
		{
			BasePlayerController minePlayer = getPlayerById(Mine.Id);
			if (GameId != GameCode.POKER)
			{
				GeneralBoardController.btnReady.SetActive(!minePlayer.Ready);
			}
			BasePlayerController mine = getPlayerById(Mine.Id);
			mine.gameObject.transform.localPosition = GameConfigs.PlayerUIPositions[GameId][0];
		}
		// Stopping first keeps at most one kick coroutine running, whatever its remaining wait.
		if (kickIsRunning != null)
		{
			StopCoroutine(kickIsRunning);
			kickIsRunning = null;
		}
		kickIsRunning = StartCoroutine(kickIdleUser());
	}

	/// <summary>
	/// Sets both the Status field and the seat display, clears every ready flag, and hides the
	/// ready button, the invite popup and an open slider popup.
	/// </summary>
	public virtual void onStartGame(OperationResponse operation_response)
	{
		Status = BoardStatus.PLAYING;
		for (int i = 0; i < ListPlayerIds.Count; i++)
		{
			BasePlayerController player = getPlayerByIndex(i);
			player.Status = PlayerStatus.PLAYING;
			player.setStatus(PlayerStatus.PLAYING);
			player.Ready = false;
			player.onReady(false);
		}
		GeneralBoardController.btnReady.gameObject.SetActive(false);
		GameController.Instance.PopupInviteToPlay.gameObject.SetActive(false);
		if (GameController.Instance.PopupSlider.gameObject.activeSelf)
		{
			GameController.Instance.PopupSlider.gameObject.SetActive(false);
		}
		SoundController.play(SoundController.Instance.StartGame, 1f, 1f);
	}

	/// <summary>
	/// Empty hooks that subclasses override for turn and money messages.
	/// </summary>
	public virtual void onTurn(OperationResponse operation_response)
	{
	}

	public virtual void updateMoney(OperationResponse operation_response)
	{
	}

	/// <summary>
	/// Downcasts this according to GameId and runs that subclass's end-game coroutine. The cast
	/// throws if the component is not the matching subclass, and other GameIds start no coroutine.
	/// The jackpot label is then updated from optional key 5, except for POKER.
	/// </summary>
	public void onBaseEndGame(OperationResponse operation_response)
	{
		if (GameId == GameCode.BA_CAY)
		{
			BaCayBoardController ba = (BaCayBoardController)this;
			StartCoroutine(ba.onEndGame(operation_response));
		}
		else if (GameId == GameCode.TIEN_LEN_MIEN_NAM)
		{
			TlmnBoardController tla = (TlmnBoardController)this;
			StartCoroutine(tla.onEndGame(operation_response));
		}
		else if (GameId == GameCode.PHOM)
		{
			PhomBoardController phm = (PhomBoardController)this;
			StartCoroutine(phm.onEndGame(operation_response));
		}
		else if (GameId == GameCode.SAM)
		{
			SamBoardController sam = (SamBoardController)this;
			StartCoroutine(sam.onEndGame(operation_response));
		}
		else if (GameId == GameCode.POKER)
		{
			PokerBoardController poker = (PokerBoardController)this;
			StartCoroutine(poker.onEndGame(operation_response));
		}
		else if (GameId == GameCode.XOC_DIA)
		{
			XocDiaController xd = (XocDiaController)this;
			StartCoroutine(xd.onEndGame(operation_response));
		}
		else if (GameId == GameCode.CO_TUONG)
		{
			CotuongBoardController cotuong = (CotuongBoardController)this;
			StartCoroutine(cotuong.onEndGame(operation_response));
		}
		long jackpot = 0L;
		if (operation_response.Parameters.ContainsKey(5))
		{
			jackpot = (long)operation_response[5];
		}
		if (GeneralBoardController.Jackpot.activeSelf && GameId != GameCode.POKER)
		{
			GeneralBoardController.Jackpot.transform.FindChild("txtJackPot").GetComponent<UILabel>().text = AppUtils.FormatMoney(jackpot, true, string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// balances and chips are indexed in ListPlayerIds order and need at least that many entries.
	/// The local player's entry also updates Mine in the current TypeMoneyBet currency.
	/// </summary>
	protected void setPlayerBalances(long[] balances, long[] chips = null)
	{
		for (int i = 0; i < ListPlayerIds.Count; i++)
		{
			BasePlayerController player = getPlayerByIndex(i);
			player.setBalance(balances[i]);
			if (chips != null)
			{
				player.setChip(chips[i]);
			}
			if (player.Id == Mine.Id)
			{
				Mine.setBalance(balances[i], GameController.TypeMoneyBet);
			}
		}
	}

	public void onExitBoardResponse(OperationResponse operation_response)
	{
		// true means the exit is queued: the back button turns red and the quit label reads
		// "cancel"; false restores the white button and the "quit" label.
		bool waiting = (bool)operation_response[1];
		if (waiting)
		{
			GeneralBoardController.btnBackBg.color = new Color32(byte.MaxValue, 0, 0, byte.MaxValue);
			PopupSettings.GetInstance().lblQuitBoard.text = Localization.Get("cancel");
			GeneralBoardController.waitToQuit = true;
		}
		else
		{
			GeneralBoardController.btnBackBg.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			PopupSettings.GetInstance().lblQuitBoard.text = Localization.Get("quit");
			GeneralBoardController.waitToQuit = false;
		}
		if (GameId == GameCode.BA_CAY)
		{
			((BaCayBoardController)this).clearAuto(string.Empty);
		}
	}

	/// <summary>
	/// The seat is only set to NONE and keeps its controller in ListPlayers; removing the id shifts
	/// later ListPlayerIds indexes.
	/// </summary>
	public void onAnotherPlayerExitBoard(OperationResponse operation_response)
	{
		int id = (int)operation_response[1];
		BasePlayerController player = getPlayerById(id);
		player.setStatus(PlayerStatus.NONE);
		ListPlayerIds.Remove(id);
	}

	/// <summary>
	/// Stops every seated timer first, so a time of 0 just clears timers. A null turn_player starts
	/// a timer for all seated players at once; otherwise only that player's timer starts.
	/// </summary>
	protected void doStartTurnTimer(BasePlayerController turn_player, int time)
	{
		for (int i = 0; i < ListPlayerIds.Count; i++)
		{
			BasePlayerController player = getPlayerByIndex(i);
			player.stopTimer();
		}
		if (time == 0)
		{
			return;
		}
		if (turn_player == null)
		{
			for (int j = 0; j < ListPlayerIds.Count; j++)
			{
				BasePlayerController player = getPlayerByIndex(j);
				player.onStartTurn(time, time, false);
			}
		}
		else
		{
			turn_player.startTimer(time, time, false);
		}
	}

	/// <summary>
	/// Any setting change clears every ready flag. The ready button reappears except for viewers
	/// and in POKER.
	/// </summary>
	public void onChangeBoardSettingResponse(OperationResponse operation_response)
	{
		BoardSettingCode setting = (BoardSettingCode)(int)operation_response[1];
		if (setting == BoardSettingCode.BET)
		{
			Bet = (long)operation_response[2];
		}
		else if (setting == BoardSettingCode.MAX_PLAYER)
		{
			MaxPlayer = (int)operation_response[2];
		}
		for (int i = 0; i < ListPlayerIds.Count; i++)
		{
			BasePlayerController player = getPlayerByIndex(i);
			player.Ready = false;
			player.onReady(false);
		}
		if (Mine.Status != PlayerStatus.VIEWING && GameId != GameCode.POKER)
		{
			GeneralBoardController.btnReady.SetActive(true);
		}
	}

	public void onPlayerChat(OperationResponse operation_response)
	{
		int chatId = (int)operation_response[1];
		string message = (string)operation_response[2];
		BasePlayerController player = getPlayerById(chatId);
		// Throws if chatId matches no seat, since player is dereferenced directly.
		StartCoroutine(player.onChat(message));
	}

	/// <summary>
	/// Overload for callers that already have the id and text instead of a server response.
	/// </summary>
	public void onPlayerChat(int chat_id, string message)
	{
		BasePlayerController player = getPlayerById(chat_id);
		StartCoroutine(player.onChat(message));
	}
}
