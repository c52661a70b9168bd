/*
 * Runs the client side of a dice-betting mini-game board. Server replies arrive in
 * OnOperationResponse, keyed by sub-operation code. They drive the phase, the selected board and
 * currency, cell totals, the user's own stakes, the dice result and the histories. The player's
 * own actions send requests through MiniGameManager.SendMessage: choose a board, switch currency,
 * confirm, rebet, x2 or close. Each request carries the game code under key 102 and a
 * sub-operation under key 103. The static ListValuesPre and ListValuesCurrent tables hold
 * confirmed stakes per currency, board and cell, and they feed rebet and x2. Response 301 must
 * arrive before the others, because it runs init, which builds those tables and the CanX2Rebet
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using valdero;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using UnityEngine;
using System.Linq;

public class TccBoardController : MonoBehaviour, IGame
{
	public GameObject btnConfirm;
	public GameObject btnCancelBet;
	public GameObject btnX2Value;
	public GameObject btnReBet;
	public GameObject lbTimer;
	public List<UIButton> btnChooseBoards;
	public List<GameObject> sprShakeHistories;
	public TccLuckyNumber sprLucky;
	public TccPlayer player;
	public UILabel lbTurn;
	public UIPanel pnlHistories;
	public GameObject[] sprStateMoney;
	public GameObject ListHistories;
	public List<TccCell> Cells;
	/// <summary>
	/// Stakes from the previous round, indexed by currency, then board, then cell; init creates
	/// them as 3 boards by 6 cells. Rebet and x2 replay these values. Because the field is static,
	/// it outlives a close and reopen of the board.
	/// </summary>
	public static Dictionary<TypeMoney, long[][]> ListValuesPre;
	/// <summary>
	/// Stakes confirmed during the current round, with the same shape as ListValuesPre.
	/// onSendDataBet adds to it, and it is copied into ListValuesPre when a result arrives (case 6)
	/// or when init runs.
	/// </summary>
	public static Dictionary<TypeMoney, long[][]> ListValuesCurrent;
	/// <summary>
	/// Per-cell win amounts from parameter 32, read by makeEffectBalance to decide which cells show
	/// a win effect.
	/// </summary>
	public long[] ListResults;
	public TccShake BowlDisk;
	public RadioButtonItem rbAmountBet;
	public RadioButtonItem rbBoards;
	public TccRanking Ranking;
	public TccHistory History;
	public GameObject Tutorial;
	private long Value;
	private int TimeCount;
	/// <summary>
	/// Dice values from parameter 30; changeColorCellAppear uses each one directly as an index into
	/// Cells.
	/// </summary>
	private int[] ResultShake;
	private int[] LuckyNumber;
	private Color currentColor;
	public Color lockColor;
	/// <summary>
	/// Set only through setAllButton: true hides the action buttons, and while it is true, betting
	/// actions and board changes are refused.
	/// </summary>
	public bool IsTimeOut;
	/// <summary>
	/// One flag per board for each currency. It turns false once a stake is confirmed or a rebet or
	/// x2 is used, and turns true again at a new round (case 2) or when a clear leaves no confirmed
	/// stake.
	/// </summary>
	public Dictionary<TypeMoney, bool[]> CanX2Rebet;
	private List<string> ShakeHistory;
	private long WinBalanceZen;
	private long WinBalanceCoin;
	/// <summary>
	/// Balances received with the result (case 6). They are only written to Mine when the next
	/// round starts (case 2), so the shown balance does not change during the result animation.
	/// </summary>
	private long CurrentMoneyZen;
	private long CurrentMoneyCoin;
	private int BoardNumber;
	private TypeMoney MoneyType;
	/// <summary>
	/// True after opening (301) and at round start (2), false once betting closes (5); it gates
	/// board and currency changes.
	/// </summary>
	private bool CanChangeSetting;
	public TccTutorial TutorialGame;

	public int Code { get; set; }

	public string Name { get; set; }

	public bool Enable { get; set; }

	/// <summary>
	/// Fixed icon name; assignments are ignored.
	/// </summary>
	public string Icon
	{
		get { return "icon_game_phom"; }
		set { }
	}

	public int Sort { get; set; }

	/// <summary>
	/// Keeps the board hidden until response 301 activates it, and registers makeEffectBalance as
	/// the callback BowlDisk invokes, assigning it only if no callback is set yet.
	/// </summary>
	private void Awake()
	{
		gameObject.SetActive(false);
		if (BowlDisk.callback == null)
		{
			BowlDisk.callback = delegate
			{
				this.makeEffectBalance();
			};
		}
	}

	/// <summary>
	/// Called from case 301 each time the board opens. Chip and board button names must parse as
	/// integers, because they are used as chip indexes and board ids; a chip named "2", for
	/// example, calls onClickValueAmount(2).
	/// </summary>
	private void init()
	{
		Code = TccConst.GAME_CODE;
		if (TimeCount > 0)
		{
			startCount(TimeCount);
		}
		foreach (GameObject chip in rbAmountBet.GameObjects)
		{
			UIButton btn = chip.GetComponent<UIButton>();
			int index = int.Parse(chip.name);
			EventDelegate.Set(btn.onClick, delegate
			{
				onClickValueAmount(index);
			});
		}
		foreach (GameObject board in rbBoards.GameObjects)
		{
			UIButton btn = board.GetComponent<UIButton>();
			int id = int.Parse(board.name);
			EventDelegate.Set(btn.onClick, delegate
			{
				onClickChooseBoard(id);
			});
		}
		onClickValueAmount();
		// The static tables are created only the first time; on a later open, the else branch
		// keeps them.
		if (ListValuesPre == null)
		{
			ListValuesPre = new Dictionary<TypeMoney, long[][]>();
			ListValuesPre.Add(TypeMoney.Zen, Utils.PopulateTwoDimension<long>(0L, null, 3, 6));
			ListValuesPre.Add(TypeMoney.Gold, Utils.PopulateTwoDimension<long>(0L, null, 3, 6));
		}
		if (ListValuesCurrent == null)
		{
			ListValuesCurrent = new Dictionary<TypeMoney, long[][]>();
			ListValuesCurrent.Add(TypeMoney.Zen, Utils.PopulateTwoDimension<long>(0L, null, 3, 6));
			ListValuesCurrent.Add(TypeMoney.Gold, Utils.PopulateTwoDimension<long>(0L, null, 3, 6));
		}
		else
		{
			// On reopen, each nonzero current stake is copied into the previous-round table, and
			// zeros do not overwrite earlier values. The current tables are then passed to
			// PopulateTwoDimension with 0.
			for (int i = 0; i < ListValuesCurrent[TypeMoney.Zen].Length; i++)
			{
				for (int j = 0; j < ListValuesCurrent[TypeMoney.Zen][i].Length; j++)
				{
					if (ListValuesCurrent[TypeMoney.Zen][i][j] != 0L)
					{
						ListValuesPre[TypeMoney.Zen][i][j] = ListValuesCurrent[TypeMoney.Zen][i][j];
					}
				}
			}
			for (int k = 0; k < ListValuesCurrent[TypeMoney.Gold].Length; k++)
			{
				for (int l = 0; l < ListValuesCurrent[TypeMoney.Gold][k].Length; l++)
				{
					if (ListValuesCurrent[TypeMoney.Gold][k][l] != 0L)
					{
						ListValuesPre[TypeMoney.Gold][k][l] = ListValuesCurrent[TypeMoney.Gold][k][l];
					}
				}
			}
			Utils.PopulateTwoDimension<long>(0L, ListValuesCurrent[TypeMoney.Zen], 0, 0);
			Utils.PopulateTwoDimension<long>(0L, ListValuesCurrent[TypeMoney.Gold], 0, 0);
		}
		// Rebuilt on each open, so every board in both currencies starts with rebet and x2
		// allowed.
		CanX2Rebet = new Dictionary<TypeMoney, bool[]>();
		currentColor = new Color(255f, 255f, 255f);
		// Opens betting: shows the action buttons and clears IsTimeOut.
		setAllButton(false);
		IsTimeOut = false;
		ShakeHistory = new List<string>();
		CanX2Rebet.Add(TypeMoney.Zen, Utils.PopulateOneDimension<bool>(true, null, 3));
		CanX2Rebet.Add(TypeMoney.Gold, Utils.PopulateOneDimension<bool>(true, null, 3));
		TutorialGame.StartTutorial();
	}

	/// <summary>
	/// A null argument skips its own update. Otherwise balances go into Mine, then every display is
	/// refreshed from the current BoardNumber and MoneyType. The chip selection is reset to index
	/// 0, and the cells receive the bet arrays.
	/// </summary>
	public void updateData(long? user_money_zen, long? user_money_coin, long[] bet_values, long[] total_bet_values, int? turn, string[] shake_histories)
	{
		if (user_money_zen.HasValue)
		{
			Mine.Zen = user_money_zen.Value;
		}
		if (user_money_coin.HasValue)
		{
			Mine.Gold = user_money_coin.Value;
		}
		if (turn.HasValue)
		{
			lbTurn.text = turn.ToString();
		}
		loadMoneyIcon();
		loadHlChooseBoard();
		loadChooseValueIcon();
		loadUserMoneyIcon();
		onClickValueAmount();
		loadDataCell(total_bet_values, bet_values);
		if (shake_histories != null)
		{
			loadShakeHistory(shake_histories);
		}
	}

	public void OnEvent(EventData photonEvent)
	{
	}

	/// <summary>
	/// Dispatches server replies. Parameter keys used: 20 phase, 21 currency, 22/36 balances, 24
	/// shake histories, 25 totals, 26 user stakes, 27 board, 30 dice, 31/35 wins, 32 per-cell
	/// results, 33 lucky number, 34 turn, and 2 table rows.
	/// </summary>
	public void OnOperationResponse(int subOperationCode, OperationResponse operationResponse)
	{
		if (operationResponse.Parameters.ContainsKey(23))
		{
			// The running countdown is stopped before a new one starts, so only one countTime
			// coroutine updates lbTimer.
			TimeCount = (int)operationResponse[23];
			stopCount();
			startCount(TimeCount);
		}
		if (subOperationCode < 6 || subOperationCode != 8 || subOperationCode != 9)
		{
			foreach (TccCell cellNew in Cells)
			{
				cellNew.NewSprite.SetActive(false);
			}
		}
		switch (subOperationCode)
		{
		// Opening the board: closes every other registered game, shows this one, and sets panel
		// depths so the history panel and the bowl draw above the board.
		case 301:
			foreach (IGame game in MiniGameManager.Instance.Games.Values)
			{
				if (game.Code != Code)
				{
					game.OnCloseGame();
				}
			}
			gameObject.SetActive(true);
			gameObject.transform.localScale = Vector3.one;
			MiniGameManager.Instance.MiniGameObject.GetComponent<PanelMiniGame>().showBoard((GameCode)Code);
			int depth = gameObject.GetComponent<UIPanel>().depth;
			pnlHistories.depth = depth + 1;
			BowlDisk.GetComponent<UIPanel>().depth = depth + 2;
			CanChangeSetting = true;
			// init must run before the state fields below are read, because it creates the tables
			// and flags they rely on.
			init();
			GameController.onLoadComplete();
			{
				int phase = (int)operationResponse[20];
				BoardNumber = (int)operationResponse[27];
				MoneyType = (TypeMoney)(int)operationResponse[21];
				long[] totalBets = (long[])operationResponse[25];
				player.BalanceZen = (long)operationResponse[22];
				player.BalanceGold = (long)operationResponse[36];
				long[] user_bet = (long[])operationResponse[26];
				int turn = (int)operationResponse[34];
				string[] shake_histories = (string[])operationResponse[24];
				// Cells are initialised and bound to the player before updateData fills them with
				// balances and stakes.
				for (int k = 0; k < Cells.Count; k++)
				{
					Cells[k].init();
					Cells[k].setUser(player);
				}
				updateData(player.BalanceZen, player.BalanceGold, user_bet, totalBets, turn, shake_histories);
				loadTimeColor(phase);
				loadDataCell(null, user_bet);
				// Joined while the result is showing: the last history entry is split on '/' and
				// rebuilds the dice, with unparsable parts becoming 0. For example, "1/4/4" gives
				// [1, 4, 4], which is then shown with the bowl open.
				if (phase == 6)
				{
					int parsed;
					int[] dice = (from s in shake_histories.Last().Split('/')
						select (int.TryParse(s, out parsed) ? parsed : 0)).ToArray();
					setAllButton(true);
					foreach (TccCell cell in Cells)
					{
						cell.resetUserBet();
						cell.IsClick = false;
					}
					BowlDisk.gameObject.SetActive(true);
					BowlDisk.showDices(dice);
					BowlDisk.doOpenBowl();
				}
				else if (phase == 5)
				{
					setAllButton(true);
					foreach (TccCell cell in Cells)
					{
						cell.resetUserBet();
						cell.IsClick = false;
					}
				}
			}
			break;
		// Broadcast of totals for a board; it is ignored unless the board matches the one shown.
		// totalBets is indexed by cell.
		case 10:
		{
			long[] totalBets = (long[])operationResponse[25];
			int board = (int)operationResponse[27];
			TypeMoney moneyType = (TypeMoney)(int)operationResponse[21];
			if (BoardNumber == board)
			{
				for (int i = 0; i < Cells.Count; i++)
				{
					Cells[i].updateTotalBet(totalBets[i]);
				}
			}
			break;
		}
		// The server accepted a bet: stakes it reports become confirmed, pending stakes for that
		// board are cleared, and the player's pending total moves to the confirmed total.
		case 3:
		{
			long[] userBets = (long[])operationResponse[26];
			int betBoard = (int)operationResponse[27];
			TypeMoney betMoneyType = (TypeMoney)(int)operationResponse[21];
			for (int n = 0; n < Cells.Count; n++)
			{
				if (betMoneyType == TypeMoney.Zen)
				{
					Cells[n].UserBetZen[BoardNumber] = userBets[n];
					Cells[n].TempUserBetZen[betBoard] = 0L;
					player.ZenBet = player.TempBetZen;
					player.TempBetZen = 0L;
				}
				else if (betMoneyType == TypeMoney.Gold)
				{
					Cells[n].UserBetGold[BoardNumber] = userBets[n];
					Cells[n].TempUserBetGold[betBoard] = 0L;
					player.GoldBet = player.TempBetGold;
					player.TempBetGold = 0L;
				}
			}
			loadDataCell(null, userBets);
			break;
		}
		// Reply to a board or currency change sent by onClickChooseBoard or onClickTypeMoney; only
		// here do BoardNumber and MoneyType actually change, before every display is refreshed.
		case 4:
		{
			long[] totalBets = (long[])operationResponse[25];
			BoardNumber = (int)operationResponse[27];
			MoneyType = (TypeMoney)(int)operationResponse[21];
			long[] listUserBet = (long[])operationResponse[26];
			loadDataCell(totalBets, listUserBet);
			loadHlChooseBoard();
			loadChooseValueIcon();
			loadMoneyIcon();
			onClickValueAmount();
			loadUserMoneyIcon();
			break;
		}
		// A new round starts: betting reopens, cells and player are reset, rebet and x2 are
		// allowed again, and the turn, history and bowl are refreshed.
		case 2:
		{
			setAllButton(false);
			CanChangeSetting = true;
			foreach (TccCell cell in Cells)
			{
				cell.resetUserBet();
				cell.IsClick = true;
			}
			// Zero means no result balance is waiting, so Mine keeps its value.
			if (CurrentMoneyZen != 0L)
			{
				Mine.Zen = CurrentMoneyZen;
				CurrentMoneyZen = 0L;
			}
			if (CurrentMoneyCoin != 0L)
			{
				Mine.Gold = CurrentMoneyCoin;
				CurrentMoneyCoin = 0L;
			}
			player.Reset();
			loadTimeColor(2);
			resetTurn();
			Utils.PopulateOneDimension<bool>(true, CanX2Rebet[TypeMoney.Zen], 0);
			Utils.PopulateOneDimension<bool>(true, CanX2Rebet[TypeMoney.Gold], 0);
			setAllButton(false);
			int turn = (int)operationResponse[34];
			lbTurn.text = turn.ToString();
			sprLucky.gameObject.SetActive(false);
			string[] shakeHistories = (string[])operationResponse[24];
			loadShakeHistory(shakeHistories);
			BowlDisk.doCloseBowl();
			break;
		}
		// Betting closes: buttons are hidden, clicks and pending stakes are dropped, and totals
		// update if they belong to the board shown.
		case 5:
		{
			setAllButton(true);
			CanChangeSetting = false;
			foreach (TccCell cell in Cells)
			{
				cell.IsClick = false;
			}
			loadTimeColor(5);
			setAllButton(true);
			foreach (TccCell cell in Cells)
			{
				cell.resetUserBet();
				cell.IsClick = false;
			}
			long[] totalBets = (long[])operationResponse[25];
			int board = (int)operationResponse[27];
			if (BoardNumber == board)
			{
				for (int j = 0; j < Cells.Count; j++)
				{
					Cells[j].updateTotalBet(totalBets[j]);
				}
			}
			// Element 0 is the lucky value, with -1 meaning none; element 1 picks the tint, 1
			// green, 2 blue, 3 red, and any other value leaves the colour unchanged.
			LuckyNumber = (int[])operationResponse[33];
			if (LuckyNumber[0] != -1)
			{
				sprLucky.gameObject.SetActive(true);
				switch (LuckyNumber[1])
				{
				case 1:
					sprLucky.GetComponent<UISprite>().color = Color.green;
					break;
				case 2:
					sprLucky.GetComponent<UISprite>().color = Color.blue;
					break;
				case 3:
					sprLucky.GetComponent<UISprite>().color = Color.red;
					break;
				}
				sprLucky.startDialing(LuckyNumber[0], LuckyNumber[1]);
			}
			break;
		}
		// The result arrives: dice, wins, per-cell results and balances are stored, and the bowl
		// shakes only while the board is visible.
		case 6:
			setAllButton(true);
			foreach (TccCell cell in Cells)
			{
				cell.IsClick = false;
			}
			loadTimeColor(6);
			ResultShake = (int[])operationResponse[30];
			if (operationResponse.Parameters.ContainsKey(31))
			{
				WinBalanceZen = (long)operationResponse[31];
			}
			if (operationResponse.Parameters.ContainsKey(35))
			{
				WinBalanceCoin = (long)operationResponse[35];
			}
			CurrentMoneyZen = (long)operationResponse[22];
			CurrentMoneyCoin = (long)operationResponse[36];
			if (operationResponse.Parameters.ContainsKey(32))
			{
				ListResults = (long[])operationResponse[32];
			}
			BowlDisk.gameObject.SetActive(true);
			BowlDisk.showDices(ResultShake);
			if (gameObject.activeSelf)
			{
				BowlDisk.doShake();
			}
			// Unlike in init, every value is copied, zeros included, so the next round's rebet
			// replays exactly this round's confirmed stakes. Then the current tables are passed to
			// PopulateTwoDimension with 0.
			for (int i = 0; i < ListValuesCurrent[TypeMoney.Zen].Length; i++)
			{
				for (int j = 0; j < ListValuesCurrent[TypeMoney.Zen][i].Length; j++)
				{
					ListValuesPre[TypeMoney.Zen][i][j] = ListValuesCurrent[TypeMoney.Zen][i][j];
				}
			}
			for (int l = 0; l < ListValuesCurrent[TypeMoney.Gold].Length; l++)
			{
				for (int m = 0; m < ListValuesCurrent[TypeMoney.Gold][l].Length; m++)
				{
					ListValuesPre[TypeMoney.Gold][l][m] = ListValuesCurrent[TypeMoney.Gold][l][m];
				}
			}
			Utils.PopulateTwoDimension<long>(0L, ListValuesCurrent[TypeMoney.Zen], 0, 0);
			Utils.PopulateTwoDimension<long>(0L, ListValuesCurrent[TypeMoney.Gold], 0, 0);
			break;
		// Cases 8 and 9 hand the row arrays from parameter 2 to the ranking and history views.
		case 8:
		{
			object[][] ranking = (object[][])operationResponse[2];
			Ranking.show(ranking);
			GameController.onLoadComplete();
			break;
		}
		case 9:
		{
			object[][] history = (object[][])operationResponse[2];
			History.show(history);
			GameController.onLoadComplete();
			break;
		}
		}
	}

	/// <summary>
	/// Picks the chip value from the table for the current board and currency, then gives it to
	/// every cell. For example, board 1 in Gold with index 2 uses TYPE_AMOUNT_COIN_2[2]. A
	/// BoardNumber outside 0–2 leaves Value unchanged.
	/// </summary>
	public void onClickValueAmount(int index = 0)
	{
		switch (BoardNumber)
		{
		case 0:
			Value = ((MoneyType == TypeMoney.Zen) ? TccConst.TYPE_AMOUNT_ZEN_1[index] : TccConst.TYPE_AMOUNT_COIN_1[index]);
			break;
		case 1:
			Value = ((MoneyType == TypeMoney.Zen) ? TccConst.TYPE_AMOUNT_ZEN_2[index] : TccConst.TYPE_AMOUNT_COIN_2[index]);
			break;
		case 2:
			Value = ((MoneyType == TypeMoney.Zen) ? TccConst.TYPE_AMOUNT_ZEN_3[index] : TccConst.TYPE_AMOUNT_COIN_3[index]);
			break;
		}
		rbAmountBet.onShowHighlightClick(index);
		foreach (TccCell cell in Cells)
		{
			cell.setAmount(Value);
		}
	}

	/// <summary>
	/// Sends only a request (sub-operation 4) with the new board and current currency; the local
	/// board changes when case 4 replies. It does nothing when bets are closed or when send_data is
	/// false.
	/// </summary>
	public void onClickChooseBoard(int numberBoard, bool send_data = true)
	{
		if (!CanChangeSetting)
		{
			GameController.showToast(Localization.Get("end_time_to_change"));
		}
		else
		{
			if (IsTimeOut || !send_data)
			{
				return;
			}
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			dictionary[102] = Code;
			dictionary[103] = 4;
			dictionary[27] = numberBoard;
			dictionary[21] = MoneyType;
			MiniGameManager.SendMessage(dictionary);
		}
	}

	/// <summary>
	/// Requests a switch between Zen and Gold on the current board through the same sub-operation
	/// 4.
	/// </summary>
	public void onClickTypeMoney()
	{
		if (!CanChangeSetting)
		{
			GameController.showToast(Localization.Get("end_time_to_change"));
			return;
		}
		TypeMoney type = (MoneyType != TypeMoney.Zen) ? TypeMoney.Zen : TypeMoney.Gold;
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary[102] = Code;
		dictionary[103] = 4;
		dictionary[27] = BoardNumber;
		dictionary[21] = type;
		MiniGameManager.SendMessage(dictionary);
	}

	/// <summary>
	/// sprStateMoney[1] marks Zen and sprStateMoney[0] marks Gold; cells get the currency too.
	/// </summary>
	public void loadMoneyIcon()
	{
		switch (MoneyType)
		{
		case TypeMoney.Zen:
			sprStateMoney[1].SetActive(true);
			sprStateMoney[0].SetActive(false);
			break;
		case TypeMoney.Gold:
			sprStateMoney[1].SetActive(false);
			sprStateMoney[0].SetActive(true);
			break;
		}
		for (int i = 0; i < Cells.Count; i++)
		{
			Cells[i].CellMoneyType = MoneyType;
		}
	}

	/// <summary>
	/// Writes each chip's label and currency sprite from the same tables used by
	/// onClickValueAmount. It needs a child named "Icon" and button names that parse as chip
	/// indexes.
	/// </summary>
	public void loadChooseValueIcon()
	{
		foreach (GameObject button in rbAmountBet.GameObjects)
		{
			UILabel label = button.GetComponentInChildren<UILabel>();
			UISprite icon = button.transform.FindChild("Icon").GetComponent<UISprite>();
			int index = int.Parse(button.name);
			switch (BoardNumber)
			{
			case 0:
				label.text = AppUtils.FormatMoney((MoneyType == TypeMoney.Zen) ? TccConst.TYPE_AMOUNT_ZEN_1[index] : TccConst.TYPE_AMOUNT_COIN_1[index]);
				icon.spriteName = ((MoneyType != TypeMoney.Zen) ? "gold" : "zen");
				break;
			case 1:
				label.text = AppUtils.FormatMoney((MoneyType == TypeMoney.Zen) ? TccConst.TYPE_AMOUNT_ZEN_2[index] : TccConst.TYPE_AMOUNT_COIN_2[index]);
				icon.spriteName = ((MoneyType != TypeMoney.Zen) ? "gold" : "zen");
				break;
			case 2:
				label.text = AppUtils.FormatMoney((MoneyType == TypeMoney.Zen) ? TccConst.TYPE_AMOUNT_ZEN_3[index] : TccConst.TYPE_AMOUNT_COIN_3[index]);
				icon.spriteName = ((MoneyType != TypeMoney.Zen) ? "gold" : "zen");
				break;
			}
		}
	}

	/// <summary>
	/// Null arrays are skipped. Non-null arrays are indexed by cell, so they need at least
	/// Cells.Count entries.
	/// </summary>
	public void loadDataCell(long[] listTotalBet = null, long[] listUserBet = null)
	{
		for (int i = 0; i < Cells.Count; i++)
		{
			Cells[i].BoardNumber = BoardNumber;
			Cells[i].CellMoneyType = MoneyType;
			if (listTotalBet != null)
			{
				Cells[i].updateTotalBet(listTotalBet[i]);
			}
			if (listUserBet != null)
			{
				Cells[i].updateUserBet(listUserBet[i]);
				Cells[i].lbUserBet.color = Color.cyan;
			}
		}
	}

	/// <summary>
	/// Rebuilds the history strip. Each entry is a '/'-separated list of indexes into
	/// TccConst.CellSprites, and face j goes into the child named j. Only the last entry gets its
	/// Light sprite turned on, and the grid is enabled so it lays out the new items.
	/// </summary>
	public void loadShakeHistory(string[] histories)
	{
		Utils.cleanAllChilds(ListHistories);
		for (int i = 0; i < histories.Length; i++)
		{
			GameObject item = Utils.createGO(ResourceControllers.prefabItemHistory, ListHistories, default(Vector3), default(Vector3));
			string[] faces = histories[i].Split('/');
			for (int j = 0; j < faces.Length; j++)
			{
				GameObject face = item.transform.FindChild(j.ToString()).gameObject;
				face.GetComponent<UISprite>().spriteName = TccConst.CellSprites[int.Parse(faces[j])];
				if (i == histories.Length - 1)
				{
					face.transform.FindChild("Light").GetComponent<UISprite>().enabled = true;
				}
			}
		}
		ListHistories.GetComponent<UIGrid>().enabled = true;
	}

	public void loadHlChooseBoard()
	{
		rbBoards.onShowHighlightClick(BoardNumber);
	}

	public void loadUserMoneyIcon()
	{
		if (MoneyType == TypeMoney.Zen)
		{
			player.showZen();
		}
		else
		{
			player.showCoin();
		}
	}

	/// <summary>
	/// States other than 2, 5 and 6 leave the timer colour as it is.
	/// </summary>
	public void loadTimeColor(int state)
	{
		switch (state)
		{
		case 2:
			lbTimer.GetComponent<UILabel>().color = Color.white;
			break;
		case 5:
			lbTimer.GetComponent<UILabel>().color = Color.yellow;
			break;
		case 6:
			lbTimer.GetComponent<UILabel>().color = Color.red;
			break;
		}
	}

	/// <summary>
	/// The flag is inverted: false shows the buttons and opens betting, true hides them and sets
	/// IsTimeOut.
	/// </summary>
	private void setAllButton(bool status)
	{
		if (!status)
		{
			IsTimeOut = false;
			btnConfirm.SetActive(true);
			btnCancelBet.SetActive(true);
			btnX2Value.SetActive(true);
			btnReBet.SetActive(true);
		}
		else
		{
			IsTimeOut = true;
			btnConfirm.SetActive(false);
			btnCancelBet.SetActive(false);
			btnX2Value.SetActive(false);
			btnReBet.SetActive(false);
		}
	}

	/// <summary>
	/// Collects pending stakes for the current board and currency into a six-slot array. For
	/// example, pending 0,100,0,50,0,0 sends bets [0,100,0,50,0,0] with total 150 under
	/// sub-operation 3. Cells with no pending stake get their label reset to cyan.
	/// </summary>
	public void onSendDataBet()
	{
		long[] bets = Utils.PopulateOneDimension<long>(0L, null, 6);
		bool hasStake = false;
		long total = 0L;
		for (int i = 0; i < Cells.Count; i++)
		{
			if (MoneyType == TypeMoney.Zen)
			{
				if (Cells[i].TempUserBetZen[BoardNumber] == 0L)
				{
					Cells[i].lbUserBet.color = Color.cyan;
				}
				else
				{
					bets[i] = Cells[i].TempUserBetZen[BoardNumber];
					total += bets[i];
					hasStake = true;
				}
			}
			else if (Cells[i].TempUserBetGold[BoardNumber] == 0L)
			{
				Cells[i].lbUserBet.color = Color.cyan;
			}
			else
			{
				bets[i] = Cells[i].TempUserBetGold[BoardNumber];
				total += bets[i];
				hasStake = true;
			}
		}
		if (hasStake)
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			dictionary[102] = Code;
			dictionary[103] = 3;
			dictionary[29] = bets;
			dictionary[28] = total;
			dictionary[27] = BoardNumber;
			dictionary[21] = MoneyType;
			MiniGameManager.SendMessage(dictionary);
			// Rebet and x2 are locked, and the stakes are added to ListValuesCurrent as soon as
			// the request is sent, before case 3 confirms it.
			CanX2Rebet[MoneyType][BoardNumber] = false;
			for (int j = 0; j < bets.Length; j++)
			{
				ListValuesCurrent[MoneyType][BoardNumber][j] += bets[j];
			}
		}
		else
		{
			GameController.showToast(Localization.Get("select_slot_to_bet"));
		}
	}

	/// <summary>
	/// Betting goes through a confirmation dialog; once time is out, only a toast appears.
	/// </summary>
	public void onConfirmClick()
	{
		if (!IsTimeOut)
		{
			GameController.showConfirm(false, Localization.Get("confirm_bet"), delegate
			{
				this.onSendDataBet();
			}, null);
		}
		else
		{
			GameController.showToast(Localization.Get("bet_time_out"));
		}
	}

	/// <summary>
	/// Pending stakes are cleared only while betting is open. Afterwards, if no positive confirmed
	/// stake exists for this board and currency, rebet and x2 are allowed again. First throws when
	/// nothing matches, so firstStake stays -1.
	/// </summary>
	public void onClearBetClick()
	{
		if (!IsTimeOut)
		{
			foreach (TccCell cell in Cells)
			{
				cell.clearCurrentBet();
			}
		}
		long firstStake = -1L;
		long[] source = ListValuesCurrent[MoneyType][BoardNumber];
		try
		{
			firstStake = source.First((long x) => x > 0L);
		}
		catch
		{
		}
		if (firstStake == -1)
		{
			CanX2Rebet[MoneyType][BoardNumber] = true;
		}
	}

	/// <summary>
	/// Adds the previous round's stakes for this board and currency to the cells as pending stakes,
	/// which are sent when the player confirms. The flag allows this once per board per round.
	/// </summary>
	public void onRebetClick()
	{
		if (CheckCanRebetX2())
		{
			if (CanX2Rebet[MoneyType][BoardNumber])
			{
				CanX2Rebet[MoneyType][BoardNumber] = false;
				for (int i = 0; i < ListValuesPre[MoneyType][BoardNumber].Length; i++)
				{
					Cells[i].addUserBet(ListValuesPre[MoneyType][BoardNumber][i]);
				}
			}
			else
			{
				GameController.showToast(Localization.Get("cannot_rebet"));
			}
		}
		else
		{
			GameController.showToast(Localization.Get("cannot_act"));
		}
	}

	/// <summary>
	/// Same as onRebetClick, but each previous stake is doubled; for example, 50 becomes a pending
	/// 100.
	/// </summary>
	public void onBetx2()
	{
		if (CheckCanRebetX2(false))
		{
			if (CanX2Rebet[MoneyType][BoardNumber])
			{
				CanX2Rebet[MoneyType][BoardNumber] = false;
				for (int i = 0; i < ListValuesPre[MoneyType][BoardNumber].Length; i++)
				{
					Cells[i].addUserBet(ListValuesPre[MoneyType][BoardNumber][i] * 2);
				}
			}
			else
			{
				GameController.showToast(Localization.Get("cannot_x2"));
			}
		}
		else
		{
			GameController.showToast(Localization.Get("cannot_act"));
		}
	}

	public void onRanking()
	{
		Ranking.gameObject.SetActive(true);
		Ranking.onTabZenClick();
	}

	public void onHistory()
	{
		History.gameObject.SetActive(true);
		History.onTabZenClick();
	}

	private void OnDisable()
	{
		BowlDisk.gameObject.SetActive(false);
	}

	/// <summary>
	/// Coroutines are started and stopped by name so stopCount can find this one; both calls do
	/// nothing while the object is inactive.
	/// </summary>
	private void startCount(int count)
	{
		if (gameObject.activeSelf)
		{
			StartCoroutine("countTime", count);
		}
	}

	private void stopCount()
	{
		if (gameObject.activeSelf)
		{
			StopCoroutine("countTime");
		}
	}

	/// <summary>
	/// Shows the count down to 0 inclusive, one step per second; a start of 3 shows 3, 2, 1, 0 and
	/// then ends.
	/// </summary>
	private IEnumerator countTime(int time)
	{
		while (time >= 0)
		{
			lbTimer.GetComponent<UILabel>().text = time.ToString();
			time--;
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Each dice value must be a valid index into Cells.
	/// </summary>
	public void changeColorCellAppear()
	{
		if (ResultShake == null)
		{
			return;
		}
		foreach (int index in ResultShake)
		{
			Cells[index].changeColorWin();
		}
	}

	/// <summary>
	/// Runs when the bowl finishes. It does nothing unless the win in the current currency is
	/// positive. Otherwise it shows an effect on each cell that has a confirmed stake and a
	/// positive entry in ListResults.
	/// </summary>
	private void makeEffectBalance()
	{
		long winBalance = (MoneyType == TypeMoney.Zen) ? WinBalanceZen : WinBalanceCoin;
		if (winBalance <= 0)
		{
			return;
		}
		for (int i = 0; i < Cells.Count; i++)
		{
			long bet = (MoneyType == TypeMoney.Zen) ? Cells[i].UserBetZen[BoardNumber] : Cells[i].UserBetGold[BoardNumber];
			if (bet > 0 && ListResults != null && ListResults[i] > 0)
			{
				Cells[i].showEffectBalance(ListResults[i], true);
			}
		}
	}

	/// <summary>
	/// Clears stakes and totals on every cell and makes them clickable for the new round.
	/// </summary>
	private void resetTurn()
	{
		foreach (TccCell cell in Cells)
		{
			cell.resetUserBet(false);
			cell.resetTotalBet();
			cell.IsClick = true;
		}
	}

	public void onBackClick()
	{
		OnCloseGame();
	}

	/// <summary>
	/// Fails if any cell has a pending stake in either currency, or if the previous round totals 0.
	/// For rebet the balance must cover the total; for x2, it must cover twice the total.
	/// Example: previous 100 and balance 150 pass rebet but fail x2.
	/// </summary>
	public bool CheckCanRebetX2(bool is_rebet = true)
	{
		for (int i = 0; i < Cells.Count; i++)
		{
			if (Cells[i].TempUserBetGold[BoardNumber] == 0L && Cells[i].TempUserBetZen[BoardNumber] == 0L)
			{
				continue;
			}
			return false;
		}
		long total = 0L;
		long[][] previous = ListValuesPre[MoneyType];
		for (int j = 0; j < previous[BoardNumber].Length; j++)
		{
			if (previous[BoardNumber][j] != 0)
			{
				total += previous[BoardNumber][j];
			}
		}
		long balance = (MoneyType == TypeMoney.Zen) ? player.BalanceZen : player.BalanceGold;
		if (total <= 0)
		{
			return false;
		}
		if ((!is_rebet || balance < total) && (is_rebet || balance < total * 2))
		{
			return false;
		}
		return true;
	}


	/// <summary>
	/// Hides the board and tells the server it closed (sub-operation 7). Case 301 also calls it on
	/// every other game when a different one opens.
	/// </summary>
	public void OnCloseGame()
	{
		gameObject.SetActive(false);
		MiniGameManager.Instance.MiniGameObject.GetComponent<PanelMiniGame>().hideMark();
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary[102] = Code;
		dictionary[103] = 7;
		MiniGameManager.SendMessage(dictionary);
	}
	/// <summary>
	/// Ignored while the board itself is hidden.
	/// </summary>
	public void onCloseTutorial()
	{
        if (!gameObject.activeSelf)
        {
            return;
        }
        Tutorial.SetActive(false);
	}

	public void onShowTutorial()
	{
		Tutorial.SetActive(true);
	}
}
