/*
 * Runs the Tai Xiu mini-game board as a Unity component: Awake stores it in the static Instance,
 * and OnOperationResponse dispatches server replies by sub-operation code into UI widgets owned by
 * TaiXiuManager.Instance. Outgoing requests for betting, switching money type and closing are
 * byte-keyed dictionaries, with Code at key 102 and a sub-operation number at key 103, sent
 * through MiniGameManager.SendMessage. curentTypeMoney is the shared state that decides whether
 * Zen or Gold figures are shown; it is set on join (400) and by onChangeTypeMoney (406). Bets are
 * checked locally against a cached minimum and the current balance before they are sent, while
 * round state arrives repeatedly through onJoinGame.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using UnityEngine;

public class TaiXiuBoardController : MonoBehaviour, IGame
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened board wins; OnBalanceChangeTaiXiu reads the
	/// money type through it rather than through this.
	/// </summary>
	public static TaiXiuBoardController Instance;

	public int Code { get; set; }

	public string Name { get; set; }

	public bool Enable { get; set; }

	public int Sort { get; set; }

	/// <summary>
	/// The getter always returns a fixed sprite name and the setter discards whatever is assigned.
	/// </summary>
	public string Icon
	{
		get
		{
			return "icon_game_ba_cay";
		}
		set
		{
		}
	}

	/// <summary>
	/// Read from parameter 1 on each join or update and handed to TaiXiuManager's countTime
	/// coroutine as its starting value, only in the WaitToBet state.
	/// </summary>
	private int TimeCount { get; set; }

	private long PhienId { get; set; }

	/// <summary>
	/// The per-currency player counts and bet totals below come from parameters 3 to 10 and are all
	/// cached, but only the pair matching curentTypeMoney is displayed.
	/// </summary>
	private long NumberPlayerTaiZen { get; set; }

	private long NumberPlayerXiuZen { get; set; }

	private long TotalBetTaiZen { get; set; }

	private long TotalBetXiuZen { get; set; }

	private long NumberPlayerTaiGold { get; set; }

	private long NumberPlayerXiuGold { get; set; }

	private long TotalBetTaiGold { get; set; }

	private long TotalBetXiuGold { get; set; }

	/// <summary>
	/// Filters incoming results: bet confirmations, refunds and win amounts for the other currency
	/// are ignored, and every total or bet label shows this currency's figures.
	/// </summary>
	public TypeMoney curentTypeMoney { get; set; }

	public BetType curentBetType { get; set; }

	public long valueBetTai { get; set; }

	public long valueBetXiu { get; set; }

	/// <summary>
	/// Balances copied from the server and pushed into Mine.Zen and Mine.Gold, which the bet checks
	/// later read as the maximum bet.
	/// </summary>
	public long MoneyZen { get; set; }

	public long MoneyGold { get; set; }

	/// <summary>
	/// Dice values are read from parameters 20 to 22 only when the round status is WaitToOpen.
	/// </summary>
	private int xucxac1 { get; set; }

	private int xucxac2 { get; set; }

	private int xucxac3 { get; set; }

	/// <summary>
	/// BetZenMin comes from parameter 15 on join; BetGoldMin is read from parameter 16 but is set
	/// to 1 by every Gold bet check.
	/// </summary>
	private long BetZenMin { get; set; }

	private long BetGoldMin { get; set; }

	/// <summary>
	/// Refreshed from the live balance at each bet request, so the largest allowed bet always
	/// equals what the player currently holds.
	/// </summary>
	private long BetZenMax { get; set; }

	private long BetGoldMax { get; set; }

	/// <summary>
	/// Holds the last detail list from response 448 even when the board is inactive.
	/// </summary>
	public object[] list_history;

	public TaiXiuRanking taiXiuRanking;

	public HistoryPlayerTX historyPlayerTx;

	public History100Phien _History100Phien;

	public List<int> listHistory100Phien = new List<int>();

	private List<ItemInfoPhien> listHistoryPhien = new List<ItemInfoPhien>();

	private void Start()
	{
	}

	/// <summary>
	/// Both balance events share one handler; OnDisable removes exactly these subscriptions so a
	/// hidden board does not keep writing to the money label.
	/// </summary>
	private void OnEnable()
	{
		Mine.OnZenChange += OnBalanceChangeTaiXiu;
		Mine.OnGoldChange += OnBalanceChangeTaiXiu;
	}

	private void OnDisable()
	{
		Mine.OnZenChange -= OnBalanceChangeTaiXiu;
		Mine.OnGoldChange -= OnBalanceChangeTaiXiu;
	}

	private void Awake()
	{
		Instance = this;
		// Code is sent as key 102 in every request and compared against other games in case 400,
		// so it must be set before any response arrives.
		Code = (int)GameCode.TAI_XIU;
	}

	private void OnBalanceChangeTaiXiu()
	{
		// Gold is shown only when the type is Gold; Zen and none both fall to the Zen balance.
		TaiXiuManager.Instance.txMoneyInGame.text = ((Instance.curentTypeMoney != TypeMoney.Gold) ? AppUtils.FormatMoney(Mine.Zen) : AppUtils.FormatMoney(Mine.Gold));
	}

	public void KetQuaBet(OperationResponse operation_response)
	{
		// Parameters: 1 is the bet value, 2 the bet type and 3 the money type; any type other than
		// TAI updates the Xiu label, replacing its text with the returned value.
		long valueBet = (long)operation_response.Parameters[1];
		BetType betType = (BetType)(int)operation_response.Parameters[2];
		TypeMoney typeMoney = (TypeMoney)(int)operation_response.Parameters[3];
		if (typeMoney != curentTypeMoney)
		{
			return;
		}
		if (betType == BetType.TAI)
		{
			TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney(valueBet);
		}
		else
		{
			TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney(valueBet);
		}
		GameController.showToast(Localization.Get("Thành Công"));
	}

	/// <summary>
	/// Serves both the initial join (400) and each update (401), so it can run many times per
	/// round; every status branch stops the running countdown before it hides it or starts a new
	/// one. Key 11 is skipped, and the status at key 14 chooses the branch.
	/// </summary>
	protected void onJoinGame(OperationResponse operation_response)
	{
		TimeCount = (int)operation_response.Parameters[1];
		PhienId = (long)operation_response.Parameters[2];
		NumberPlayerTaiZen = (long)operation_response.Parameters[3];
		NumberPlayerXiuZen = (long)operation_response.Parameters[4];
		TotalBetTaiZen = (long)operation_response.Parameters[5];
		TotalBetXiuZen = (long)operation_response.Parameters[6];
		NumberPlayerTaiGold = (long)operation_response.Parameters[7];
		NumberPlayerXiuGold = (long)operation_response.Parameters[8];
		TotalBetTaiGold = (long)operation_response.Parameters[9];
		TotalBetXiuGold = (long)operation_response.Parameters[10];
		MoneyZen = (long)operation_response.Parameters[12];
		MoneyGold = (long)operation_response.Parameters[13];
		BetZenMin = (long)operation_response.Parameters[15];
		BetGoldMin = (long)operation_response.Parameters[16];
		StatusWait statusWait = (StatusWait)(int)operation_response.Parameters[14];
		Mine.Zen = MoneyZen;
		Mine.Gold = MoneyGold;
		Debug.Log("Phien...... " + PhienId);
		TaiXiuManager.Instance.txPhien.text = Localization.Get("phien_") + PhienId;
		// With curentTypeMoney none, neither branch runs and the total labels keep their old text.
		if (curentTypeMoney == TypeMoney.Zen)
		{
			TaiXiuManager.Instance.txTotalMoneyTai.text = AppUtils.FormatMoney(TotalBetTaiZen);
			TaiXiuManager.Instance.txTotalMoneyXiu.text = AppUtils.FormatMoney(TotalBetXiuZen);
			TaiXiuManager.Instance.txNumUserTai.text = "( " + AppUtils.FormatMoney(NumberPlayerTaiZen) + " )";
			TaiXiuManager.Instance.txNumUserXiu.text = "( " + AppUtils.FormatMoney(NumberPlayerXiuZen) + " )";
		}
		else if (curentTypeMoney == TypeMoney.Gold)
		{
			TaiXiuManager.Instance.txTotalMoneyTai.text = AppUtils.FormatMoney(TotalBetTaiGold);
			TaiXiuManager.Instance.txTotalMoneyXiu.text = AppUtils.FormatMoney(TotalBetXiuGold);
			TaiXiuManager.Instance.txNumUserTai.text = "( " + AppUtils.FormatMoney(NumberPlayerTaiGold) + " )";
			TaiXiuManager.Instance.txNumUserXiu.text = "( " + AppUtils.FormatMoney(NumberPlayerXiuGold) + " )";
		}
		// Opening state: the roll coroutine starts with the three dice, and the countdown is
		// stopped and hidden.
		if (statusWait == StatusWait.WaitToOpen)
		{
			xucxac1 = (int)operation_response.Parameters[20];
			xucxac2 = (int)operation_response.Parameters[21];
			xucxac3 = (int)operation_response.Parameters[22];
			Debug.Log("Mở Đĩa..............." + Time.time);
			// The coroutine is started on this component, so deactivating this board stops it.
			TaiXiuManager.Instance.quayXucXac = StartCoroutine(TaiXiuManager.Instance.QuayXucXac(xucxac1, xucxac2, xucxac3));
			if (TaiXiuManager.Instance.countDownTime != null)
			{
				StopCoroutine(TaiXiuManager.Instance.countDownTime);
			}
			TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive(false);
		}
		else if (statusWait == StatusWait.WaitToCanKeo)
		{
			TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive(true);
			TaiXiuManager.Instance.sprXucXacQuay.gameObject.SetActive(false);
			TaiXiuManager.Instance.sprXucXac1.gameObject.SetActive(false);
			TaiXiuManager.Instance.sprXucXac2.gameObject.SetActive(false);
			TaiXiuManager.Instance.sprXucXac3.gameObject.SetActive(false);
			Debug.Log("Cân kèo.........." + Time.time);
			if (TaiXiuManager.Instance.countDownTime != null)
			{
				StopCoroutine(TaiXiuManager.Instance.countDownTime);
			}
			TaiXiuManager.Instance.txCountDownTime.text = "Cân kèo...";
		}
		else if (statusWait == StatusWait.WaitToReturnResult)
		{
			TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive(true);
			TaiXiuManager.Instance.sprXucXacQuay.gameObject.SetActive(false);
			TaiXiuManager.Instance.sprXucXac1.gameObject.SetActive(false);
			TaiXiuManager.Instance.sprXucXac2.gameObject.SetActive(false);
			TaiXiuManager.Instance.sprXucXac3.gameObject.SetActive(false);
			Debug.Log("Trả Thưởng............" + Time.time);
			if (TaiXiuManager.Instance.countDownTime != null)
			{
				StopCoroutine(TaiXiuManager.Instance.countDownTime);
			}
			TaiXiuManager.Instance.txCountDownTime.text = "Trả Thưởng...";
		}
		else
		{
			// Statuses outside the four handled ones leave the board untouched after the totals
			// update.
			if (statusWait != StatusWait.WaitToBet)
			{
				return;
			}
			// Bet labels and inputs are cleared only when all four totals are zero, that is,
			// before anyone has bet this round; with TotalBetTaiZen at 500 on a mid-round update,
			// the player's shown bets stay.
			if (TotalBetTaiZen == 0L && TotalBetTaiGold == 0L && TotalBetXiuZen == 0L && TotalBetXiuGold == 0L)
			{
				TaiXiuManager.Instance.txValueBetTai.text = "0";
				TaiXiuManager.Instance.txValueBetXiu.text = "0";
				TaiXiuManager.Instance.inputBetTai.value = "0";
				TaiXiuManager.Instance.inputBetXiu.value = "0";
				TaiXiuManager.Instance.inputBetTai.RemoveFocus();
				TaiXiuManager.Instance.inputBetXiu.RemoveFocus();
			}
			TaiXiuManager.Instance.txTongDiemXX.text = "0";
			TaiXiuManager.Instance.sprXucXacQuay.gameObject.SetActive(false);
			TaiXiuManager.Instance.sprXucXac1.gameObject.SetActive(false);
			TaiXiuManager.Instance.sprXucXac2.gameObject.SetActive(false);
			TaiXiuManager.Instance.sprXucXac3.gameObject.SetActive(false);
			// Turning off the tween alone would leave the winner highlight at whatever scale it
			// reached, so the scale is reset to one as well.
			TaiXiuManager.Instance.objTai.GetComponent<TweenScale>().enabled = false;
			TaiXiuManager.Instance.objXiu.GetComponent<TweenScale>().enabled = false;
			TaiXiuManager.Instance.objTai.transform.localScale = Vector3.one;
			TaiXiuManager.Instance.objXiu.transform.localScale = Vector3.one;
			TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive(true);
			if (TaiXiuManager.Instance.countDownTime != null)
			{
				StopCoroutine(TaiXiuManager.Instance.countDownTime);
			}
			// The handle is kept so the next call can stop it; StopCoroutine has to run on this
			// same component because the coroutine was started here.
			TaiXiuManager.Instance.countDownTime = StartCoroutine(TaiXiuManager.Instance.countTime(TaiXiuManager.Instance.txCountDownTime, TimeCount));
		}
	}

	/// <summary>
	/// Accepts a bet only within [minimum, balance] for the chosen currency. Example with BetZenMin
	/// 1000 and Mine.Zen 5000: 500 toasts the minimum, 6000 toasts zen_overflow, 3000 is sent. A
	/// bet type other than TAI or XIU, or a money type other than Zen or Gold, skips the checks and
	/// goes straight to MBetTaiXiu.
	/// </summary>
	public void betTaiXiuRequest(TypeMoney typeMoney, long valuebet, BetType betType)
	{
		if (betType == BetType.TAI)
		{
			if (typeMoney == TypeMoney.Zen)
			{
				BetZenMax = Mine.Zen;
				if (valuebet < BetZenMin || valuebet > BetZenMax)
				{
					if (valuebet < BetZenMin)
					{
						GameController.showToast(Localization.Get("small_than_bet_min") + " " + BetZenMin);
					}
					else
					{
						GameController.showToast(Localization.Get("zen_overflow"));
					}
					return;
				}
			}
			else if (typeMoney == TypeMoney.Gold)
			{
				BetGoldMax = Mine.Gold;
				BetGoldMin = 1L;
				if (valuebet < BetGoldMin || valuebet > BetGoldMax)
				{
					if (valuebet < BetGoldMin)
					{
						GameController.showToast(Localization.Get("small_than_bet_min") + " " + BetGoldMin);
					}
					else
					{
						GameController.showToast(Localization.Get("gold_overflow"));
					}
					return;
				}
			}
		}
		else if (betType == BetType.XIU)
		{
			if (typeMoney == TypeMoney.Zen)
			{
				BetZenMax = Mine.Zen;
				if (valuebet < BetZenMin || valuebet > BetZenMax)
				{
					if (valuebet < BetZenMin)
					{
						GameController.showToast(Localization.Get("small_than_bet_min") + " " + BetZenMin);
					}
					else
					{
						GameController.showToast(Localization.Get("zen_overflow"));
					}
					return;
				}
			}
			else if (typeMoney == TypeMoney.Gold)
			{
				BetGoldMax = Mine.Gold;
				BetGoldMin = 1L;
				if (valuebet < BetGoldMin || valuebet > BetGoldMax)
				{
					if (valuebet < BetGoldMin)
					{
						GameController.showToast(Localization.Get("small_than_bet_min") + " " + BetGoldMin);
					}
					else
					{
						GameController.showToast(Localization.Get("gold_overflow"));
					}
					return;
				}
			}
		}
		MBetTaiXiu(typeMoney, valuebet, betType);
	}

	/// <summary>
	/// Sends without any checks of its own; the enums go as objects at keys 1 to 3, and 445 is the
	/// sub-operation.
	/// </summary>
	public void MBetTaiXiu(TypeMoney type, long valueBet, BetType betType)
	{
		Debug.Log("M_BET_TAI_XIU");
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[1] = type;
		parameters[2] = valueBet;
		parameters[3] = betType;
		parameters[102] = Code;
		parameters[103] = 445;
		MiniGameManager.SendMessage(parameters);
		Debug.Log("request bet tai xiu " + valueBet);
	}

	/// <summary>
	/// Overwrites both balances with parameters 1 and 2 and updates the general panel's labels
	/// directly.
	/// </summary>
	public void KetThucPhienTaiXiu(OperationResponse operation_response)
	{
		long zen = (long)operation_response.Parameters[1];
		long gold = (long)operation_response.Parameters[2];
		Mine.Zen = zen;
		Mine.Gold = gold;
		PanelGeneral.Instance.lblBalanceZen.text = AppUtils.FormatMoney(zen);
		PanelGeneral.Instance.lblBalanceCoin.text = AppUtils.FormatMoney(gold);
	}

	public void btCloseTaiXiu()
	{
		OnCloseGame();
	}

	/// <summary>
	/// Sends the current type at key 1; the board itself changes only when a response handled by
	/// onChangeTypeMoney arrives.
	/// </summary>
	public void btChangeTypeMoney()
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[102] = Code;
		parameters[103] = 447;
		parameters[1] = curentTypeMoney;
		MiniGameManager.SendMessage(parameters);
	}

	/// <summary>
	/// Photon events are not handled by this game.
	/// </summary>
	public void OnEvent(EventData photonEvent)
	{
	}

	/// <summary>
	/// Shows the detail panel if it is hidden, then sets the index before loadData so the panel's
	/// curentIndex and its content agree.
	/// </summary>
	public void onChiTietPhien(object[] dataHistory, int index = 0)
	{
		if (!TaiXiuManager.Instance.objChiTietPhien.activeSelf)
		{
			TaiXiuManager.Instance.objChiTietPhien.SetActive(true);
		}
		ChiTietPhien chiTietPhien = TaiXiuManager.Instance.objChiTietPhien.GetComponent<ChiTietPhien>();
		chiTietPhien.curentIndex = index;
		chiTietPhien.loadData(dataHistory, index);
	}

	/// <summary>
	/// Most cases finish with GameController.onLoadComplete; case 452 does not call it.
	/// </summary>
	public void OnOperationResponse(int subOperationCode, OperationResponse operationResponse)
	{
		Debug.Log("subOperationCode = " + subOperationCode);
		switch (subOperationCode)
		{
		case 400:
		{
			Debug.Log("S_PLAYER_JOIN_TAI_XIU");
			// Every other registered game is closed first, so this board is the only one shown.
			foreach (IGame game in MiniGameManager.Instance.Games.Values)
			{
				if (game.Code != Code)
				{
					game.OnCloseGame();
				}
			}
			MiniGameManager.Instance.MiniGameObject.GetComponent<PanelMiniGame>().showBoard((GameCode)Code);
			base.gameObject.transform.localPosition = Vector3.zero;
			base.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			base.gameObject.SetActive(true);
			// Zen is the default; key 23, when present, overrides it, and none maps back to Zen.
			// This must happen before onJoinGame, which picks totals by this value.
			curentTypeMoney = TypeMoney.Zen;
			if (operationResponse.Parameters.ContainsKey(23))
			{
				curentTypeMoney = (TypeMoney)(int)operationResponse.Parameters[23];
			}
			if (curentTypeMoney == TypeMoney.none)
			{
				curentTypeMoney = TypeMoney.Zen;
			}
			if (curentTypeMoney == TypeMoney.Zen)
			{
				TaiXiuManager.Instance.sprBtTypeMoney.spriteName = "zen1";
				TaiXiuManager.Instance.sprBtTypeMoney.GetComponent<UIButton>().normalSprite = "zen1";
			}
			else if (curentTypeMoney == TypeMoney.Gold)
			{
				TaiXiuManager.Instance.sprBtTypeMoney.spriteName = "gold";
				TaiXiuManager.Instance.sprBtTypeMoney.GetComponent<UIButton>().normalSprite = "gold";
			}
			onJoinGame(operationResponse);
			// The tutorial is started on every join.
			TaiXiuManager.Instance.tutorial.StartTutorial();
			GameController.onLoadComplete();
			break;
		}
		case 407:
		{
			Debug.Log("S_INFO_PLAYER_BET");
			// Four bet values, Tai and Xiu for each currency; only the pair for curentTypeMoney is
			// shown.
			long betTaiZen = (long)operationResponse.Parameters[1];
			long betXiuZen = (long)operationResponse.Parameters[2];
			long betTaiGold = (long)operationResponse.Parameters[3];
			long betXiuGold = (long)operationResponse.Parameters[4];
			if (curentTypeMoney == TypeMoney.Zen)
			{
				TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney(betTaiZen);
				TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney(betXiuZen);
			}
			else if (curentTypeMoney == TypeMoney.Gold)
			{
				TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney(betTaiGold);
				TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney(betXiuGold);
			}
			GameController.onLoadComplete();
			break;
		}
		case 401:
			Debug.Log("S_UPDATE_BET_TAI_XIU");
			// Updates reaching a hidden board are dropped, but the load state is still completed.
			if (base.gameObject.active)
			{
				onJoinGame(operationResponse);
			}
			GameController.onLoadComplete();
			break;
		case 402:
			Debug.Log("S_KET_THUC_PHIEN");
			if (base.gameObject.active)
			{
				KetThucPhienTaiXiu(operationResponse);
			}
			GameController.onLoadComplete();
			break;
		case 403:
			Debug.Log("S_KET_QUA_BET");
			if (base.gameObject.active)
			{
				KetQuaBet(operationResponse);
			}
			GameController.onLoadComplete();
			break;
		case 404:
		{
			Debug.Log("S_KET_QUA_BET");
			if (base.gameObject.active)
			{
				// Refund handling: the countdown is always replaced by fixed text, while the bet
				// label and refund message appear only for the current currency.
				long refund = (long)operationResponse.Parameters[1];
				long totalBet = (long)operationResponse.Parameters[2];
				TypeMoney typeMoney = (TypeMoney)(int)operationResponse.Parameters[3];
				BetType betType = (BetType)(int)operationResponse.Parameters[4];
				TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive(true);
				if (TaiXiuManager.Instance.countDownTime != null)
				{
					StopCoroutine(TaiXiuManager.Instance.countDownTime);
				}
				TaiXiuManager.Instance.txCountDownTime.text = "Cân kèo...";
				if (typeMoney == curentTypeMoney)
				{
					if (betType == BetType.TAI)
					{
						TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney(totalBet);
						TaiXiuManager.Instance.showTextPlusMoney("Hoàn tiền " + AppUtils.FormatMoney(refund));
					}
					else if (betType == BetType.XIU)
					{
						TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney(totalBet);
						TaiXiuManager.Instance.showTextPlusMoney("Hoàn tiền " + AppUtils.FormatMoney(refund));
					}
				}
			}
			GameController.onLoadComplete();
			break;
		}
		case 449:
			Debug.Log("S_KET_QUA_BET");
			// Key 1 is the round list; the optional int array at key 2 is shown through
			// History100Phien.Instance, but only when _History100Phien is assigned.
			if (base.gameObject.activeSelf)
			{
				object[][] listPhien = (object[][])operationResponse.Parameters[1];
				PhiensManager.Instance.CreateList(PhiensManager.Instance.gameObject, PhiensManager.Instance.Item, listPhien);
				if (operationResponse.Parameters.ContainsKey(2) && operationResponse.Parameters[2] != null && _History100Phien != null)
				{
					int[] nHistory = (int[])operationResponse.Parameters[2];
					History100Phien.Instance.showHistory100Phien(nHistory);
				}
			}
			GameController.onLoadComplete();
			break;
		case 452:
		{
			// The win amount is shown only for the currency currently displayed.
			long winMoney = (long)operationResponse.Parameters[1];
			TypeMoney typeMoney = (TypeMoney)(int)operationResponse.Parameters[2];
			if (typeMoney == curentTypeMoney)
			{
				TaiXiuManager.Instance.showTextPlusMoney("+" + AppUtils.FormatMoney(winMoney));
			}
			break;
		}
		case 406:
			Debug.Log("S_KET_QUA_BET");
			if (base.gameObject.active)
			{
				onChangeTypeMoney(operationResponse);
			}
			GameController.onLoadComplete();
			break;
		case 448:
		{
			Debug.Log("M_HISTORY");
			// Reusing the panel's curentIndex makes a reload keep the page the player was viewing.
			ChiTietPhien chiTietPhien = TaiXiuManager.Instance.objChiTietPhien.GetComponent<ChiTietPhien>();
			if (operationResponse.Parameters.ContainsKey(2))
			{
				list_history = (object[])operationResponse.Parameters[2];
				if (base.gameObject.active)
				{
					onChiTietPhien(list_history, chiTietPhien.curentIndex);
				}
			}
			GameController.onLoadComplete();
			break;
		}
		case 451:
			// Key 2 is optional here; without it the history view is left as it was.
			if (operationResponse.Parameters.ContainsKey(2))
			{
				object[][] items = (object[][])operationResponse.Parameters[2];
				historyPlayerTx.ShowHistory(items);
			}
			GameController.onLoadComplete();
			break;
		case 450:
		{
			// Ranking rows are read from key 2 and passed straight to the ranking view.
			object[][] contents = (object[][])operationResponse.Parameters[2];
			taiXiuRanking.loadItemsRank(contents);
			GameController.onLoadComplete();
			break;
		}
		}
	}

	/// <summary>
	/// Reads counts and totals at keys 1 to 6, type at 9 and round id at 10. Only the new
	/// currency's balance is applied (key 7 for Zen, key 8 otherwise), and any non-Zen type takes
	/// the Gold branch.
	/// </summary>
	public void onChangeTypeMoney(OperationResponse operation_response)
	{
		long numberPlayerTai = (long)operation_response.Parameters[1];
		long numberPlayerXiu = (long)operation_response.Parameters[2];
		long totalBetTai = (long)operation_response.Parameters[3];
		long totalBetXiu = (long)operation_response.Parameters[4];
		long betTai = (long)operation_response.Parameters[5];
		long betXiu = (long)operation_response.Parameters[6];
		TypeMoney typeMoney = (TypeMoney)(int)operation_response.Parameters[9];
		long phienId = (long)operation_response.Parameters[10];
		// Set before the labels so later filtered responses already use the new currency.
		curentTypeMoney = typeMoney;
		TaiXiuManager.Instance.txNumUserTai.text = "( " + AppUtils.FormatMoney(numberPlayerTai) + " )";
		TaiXiuManager.Instance.txNumUserXiu.text = "( " + AppUtils.FormatMoney(numberPlayerXiu) + " )";
		TaiXiuManager.Instance.txTotalMoneyTai.text = AppUtils.FormatMoney(totalBetTai);
		TaiXiuManager.Instance.txTotalMoneyXiu.text = AppUtils.FormatMoney(totalBetXiu);
		TaiXiuManager.Instance.txPhien.text = "Phiên: " + phienId;
		if (typeMoney == TypeMoney.Zen)
		{
			MoneyZen = (long)operation_response.Parameters[7];
			Mine.Zen = MoneyZen;
			TaiXiuManager.Instance.sprBtTypeMoney.spriteName = "zen1";
			TaiXiuManager.Instance.sprBtTypeMoney.GetComponent<UIButton>().normalSprite = "zen1";
			TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney(betTai);
			TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney(betXiu);
		}
		else
		{
			MoneyGold = (long)operation_response.Parameters[8];
			Mine.Gold = MoneyGold;
			TaiXiuManager.Instance.sprBtTypeMoney.spriteName = "gold";
			TaiXiuManager.Instance.sprBtTypeMoney.GetComponent<UIButton>().normalSprite = "gold";
			TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney(betTai);
			TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney(betXiu);
		}
	}

	/// <summary>
	/// The guard means the close request is sent once, only while the board is showing; after
	/// deactivation further calls, such as from case 400 of another game, do nothing. Deactivating
	/// also stops coroutines started on this component.
	/// </summary>
	public void OnCloseGame()
	{
		if (TaiXiuManager.Instance != null && base.gameObject.activeSelf)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[102] = Code;
			parameters[103] = 446;
			MiniGameManager.SendMessage(parameters);
			TaiXiuManager.Instance.resetTaiXiu();
			base.gameObject.SetActive(false);
			MiniGameManager.Instance.MiniGameObject.hideMark();
		}
	}
}
