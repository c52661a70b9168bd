/*
 * Holds one seat's player data and mirrors it onto its labels and icons. init places the seat for
 * a game and seat index and resets ready, owner, chat, timer and status. setData then fills the
 * fields and refreshes the display through setBalance, setChip, onReady and setStatus. The turn
 * countdown is a single coroutine whose handle is kept in timer, so starting or stopping it always
 * acts on that one handle.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// One seat of a board. Id -1 is an empty seat: the player's panel is hidden.
/// </summary>
public class BasePlayerController : MonoBehaviour
{
	public GameObject Info;

	public UILabel lblName;

	public UILabel lblBalance;

	public UILabel lblChip;

	public GameObject iconOwner;

	public GameObject iconReady;

	public GameObject Chat;

	public UILabel lblChat;

	public UILabel lblTimer;

	/// <summary>
	/// Handle of the running countdown; null when none runs.
	/// </summary>
	private Coroutine timer;

	public int Id { get; set; }

	public string Name { get; set; }

	public string DisplayName { get; set; }

	public long Balance { get; set; }

	public long Bet { get; set; }

	public long Chip { get; set; }

	public long Zen { get; set; }

	public long Gold { get; set; }

	public bool Ready { get; set; }

	public PlayerStatus Status { get; set; }

	public int WinTime { get; set; }

	public int LoseTime { get; set; }

	public string RegisterTime { get; set; }

	public string StatusText { get; set; }

	public string DeviceOs { get; set; }

	public string Location { get; set; }

	public int Level { get; set; }

	public GameCode GameId { get; set; }

	public int Index { get; set; }

	public void init(GameCode game_id, int index)
	{
		GameId = game_id;
		Index = index;
		// The index must be below the seat count GameConfigs gives the game, e.g. 0 to 3 for PHOM.
		base.transform.localPosition = GameConfigs.PlayerUIPositions[game_id][index];
		Ready = false;
		onReady(false);
		setOwner(false);
		Chat.SetActive(false);
		stopTimer();
		setStatus(PlayerStatus.NONE);
	}

	public void setData(int id, string name, string display_name, long balance, long bet, PlayerStatus status, bool ready, int win_time, int lose_time, string register_time, string status_text, string device_os, string location, int level, long chip)
	{
		Id = id;
		Name = name;
		DisplayName = display_name;
		Bet = bet;
		WinTime = win_time;
		LoseTime = lose_time;
		RegisterTime = register_time;
		StatusText = status_text;
		DeviceOs = device_os;
		Location = location;
		Level = level;
		lblName.text = display_name;
		setBalance(balance);
		setChip(chip);
		Ready = ready;
		onReady(ready);
		// Status goes last: a NONE status overwrites the Id and ready state set above with -1 and
		// false.
		setStatus(status);
	}

	/// <summary>
	/// NONE empties the seat.
	/// </summary>
	public void setStatus(PlayerStatus status)
	{
		Status = status;
		if (status == PlayerStatus.NONE)
		{
			Id = -1;
			Ready = false;
			onReady(false);
			setOwner(false);
		}
		Info.SetActive(status != PlayerStatus.NONE);
	}

	public void setBalance(long balance)
	{
		Balance = balance;
		lblBalance.text = AppUtils.FormatMoney(balance, true, string.Empty, string.Empty);
	}

	public void setChip(long chip)
	{
		Chip = chip;
		lblChip.text = AppUtils.FormatMoney(chip, true, string.Empty, string.Empty);
	}

	public void onReady(bool ready)
	{
		iconReady.SetActive(ready);
	}

	public void setOwner(bool owner)
	{
		iconOwner.SetActive(owner);
	}

	public void onStartTurn(int time, int max_time, bool loop)
	{
		startTimer(time, max_time, loop);
	}

	/// <summary>
	/// Counts down from time each second; at 0 it restarts from max_time when loop is set, else
	/// it hides.
	/// </summary>
	public void startTimer(int time, int max_time, bool loop)
	{
		// Stopping first keeps two countdowns from writing the same label.
		stopTimer();
		timer = StartCoroutine(runTimer(time, max_time, loop));
	}

	private IEnumerator runTimer(int time, int max_time, bool loop)
	{
		lblTimer.gameObject.SetActive(true);
		do
		{
			// E.g. startTimer(3, 10, true) shows 3, 2, 1, then 10 down to 1 over and over; with
			// loop false it shows 3, 2, 1 and hides.
			for (int i = time; i > 0; i--)
			{
				lblTimer.text = i.ToString();
				yield return new WaitForSeconds(1f);
			}
			time = max_time;
		}
		while (loop);
		lblTimer.gameObject.SetActive(false);
		// The finished countdown drops its handle, so a later stopTimer only hides the label.
		timer = null;
	}

	public void stopTimer()
	{
		if (timer != null)
		{
			StopCoroutine(timer);
			timer = null;
		}
		lblTimer.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns a coroutine the caller must start; the bubble shows for three seconds, and an
	/// earlier message's end also hides a newer one.
	/// </summary>
	public IEnumerator onChat(string message)
	{
		lblChat.text = message;
		Chat.SetActive(true);
		yield return new WaitForSeconds(3f);
		Chat.SetActive(false);
	}
}
