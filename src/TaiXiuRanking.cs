/*
 * Opening the panel sends a request for the current currency over the mini-game operation, and
 * loadItemsRank turns the reply into numbered rows drawn from a reused pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaiXiuRanking : MonoBehaviour
{
	public UIGrid grid;

	public GameObject itemPrefab;

	private List<itemHistory> rows = new List<itemHistory>();

	public void show()
	{
		base.gameObject.SetActive(true);
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[102] = TaiXiuBoardController.Instance.Code;
		// Sub-operation 450 under the Tài Xỉu code; key 1 carries the current currency.
		parameters[103] = 450;
		parameters[1] = TaiXiuBoardController.Instance.curentTypeMoney;
		MiniGameManager.SendMessage(parameters);
	}

	public void btClose()
	{
		base.gameObject.SetActive(false);
	}

	// Each item: the player's name and winnings, best first.
	public void loadItemsRank(object[][] contents)
	{
		List<object[]> data = new List<object[]>();
		for (int i = 0; i < contents.Length; i++)
		{
			// Each row holds its rank from the position (the third entry becomes 3), the name and
			// the formatted amount; contents[i][1] must be a boxed long, or the cast throws.
			data.Add(new object[] { i + 1, contents[i][0], AppUtils.FormatMoney((long)contents[i][1]) });
		}
		TaiXiuManager.FillRows(grid, itemPrefab, rows, data);
	}
}
