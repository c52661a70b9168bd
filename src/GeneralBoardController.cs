using UnityEngine;

/// <summary>
/// The board screen's shared parts: info labels, ready, chat and back buttons, jackpot. One
/// instance lives in the scene; boards and mini games reach it through GetInstance.
/// </summary>
public class GeneralBoardController : MonoBehaviour
{
	private static GeneralBoardController instance;

	public GameObject iconDealer;

	public GameObject lblViewing;

	public UIButton btnChat;

	public UISprite btnBackBg;

	public GameObject btnReady;

	public GameObject Jackpot;

	public UILabel lblGameName;

	public UILabel lblBoardInfo;

	public UILabel lblBet;

	public bool waitToQuit;

	public static GeneralBoardController GetInstance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Clears what a previous board left: the ready button waits for onWait, the viewing label
	/// for the snapshot.
	/// </summary>
	public void init()
	{
		base.gameObject.SetActive(true);
		btnReady.SetActive(false);
		lblViewing.SetActive(false);
	}

	/// <summary>
	/// The board parts leave with the board.
	/// </summary>
	private void Update()
	{
		if (GameController.Instance.CurrentBoard == null)
		{
			base.gameObject.SetActive(false);
		}
	}

	public void setBoardInfos(CGame game, RoomType room_id, long board_id, long bet)
	{
		lblGameName.text = game.Name;
		lblBoardInfo.text = "Phòng " + (int)room_id + " - Bàn " + board_id;
		lblBet.text = "Cược " + AppUtils.FormatMoney(bet, true, string.Empty, string.Empty);
		// Cờ tướng has no jackpot.
		Jackpot.SetActive(game.Id != GameCode.CO_TUONG);
	}

	public void onReadyClick()
	{
		btnReady.SetActive(false);
		MessageSender.MReady(true);
	}

	/// <summary>
	/// Back asks to leave; while a leave waits for the round's end it withdraws it.
	/// </summary>
	public void onBackClick()
	{
		MessageSender.MExitBoardRequest(!waitToQuit, false);
	}

	/// <summary>
	/// The jackpot button of a mini game opens that game's list of jackpot winners.
	/// </summary>
	public void OnJackPotMiniGameClick(GameCode game_code)
	{
		if (game_code == GameCode.SLOT_MACHINE)
		{
			SlotMachine.Instance.historyJackPot.show();
		}
	}
}
