/*
 * Panel of the player's own Tài Xỉu bets: show sends 451 with the board's current currency under
 * key 1, and ShowHistory turns each reply item into a row that it hands to TaiXiuManager.FillRows.
 */
using System.Collections.Generic;
using UnityEngine;

public class HistoryPlayerTX : MonoBehaviour
{
	public UIGrid grid;

	public GameObject itemPrefab;

	private List<itemHistory> rows = new List<itemHistory>();

	public void show()
	{
		base.gameObject.SetActive(true);
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[102] = TaiXiuBoardController.Instance.Code;
		parameters[103] = 451;
		parameters[1] = TaiXiuBoardController.Instance.curentTypeMoney;
		MiniGameManager.SendMessage(parameters);
	}

	public void btClose()
	{
		base.gameObject.SetActive(false);
	}

	// Each item: session id, bet type, the three dice, the stake kept after cân kèo, the payout.
	public void ShowHistory(object[][] items)
	{
		List<object[]> data = new List<object[]>();
		foreach (object[] item in items)
		{
			// E.g. dice 2, 5, 6 show as "2-5-6"; a session id 42 shows as "#42".
			data.Add(new object[] { "#" + (long)item[0], ((BetType)(int)item[1] == BetType.TAI) ? "Tài" : "Xỉu", item[2] + "-" + item[3] + "-" + item[4], item[5], item[6] });
		}
		TaiXiuManager.FillRows(grid, itemPrefab, rows, data);
	}
}
