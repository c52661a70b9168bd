/*
 * Shows one Tài Xỉu session from a history array: its id, the three dice, the result, and each
 * side's bets with their totals, counting only bets in the currency the board shows. loadData
 * keeps the whole array and the index, so btNext steps to the lower index and btPrev to the
 * higher, each stopping at the ends. The rows are drawn by TaiXiuManager.FillRows.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChiTietPhien : MonoBehaviour
{
	public int curentIndex;

	public UILabel txPhien;

	public UILabel txKetQua;

	public UILabel txTotalTai;

	public UILabel txTotalXiu;

	public UISprite sprXucXac1;

	public UISprite sprXucXac2;

	public UISprite sprXucXac3;

	public UIGrid gridTai;

	public UIGrid gridXiu;

	public GameObject itemPrefab;

	private object[] dataHistory;

	/// <summary>
	/// Kept across loads and handed to TaiXiuManager.FillRows with each new list.
	/// </summary>
	private List<itemHistory> rowsTai = new List<itemHistory>();

	private List<itemHistory> rowsXiu = new List<itemHistory>();

	// Each entry: session id, the three dice, then the bets as (name, bet type, money type, amount);
	// only the bets in the currency shown on the board are listed.
	public void loadData(object[] dataHistory, int index)
	{
		this.dataHistory = dataHistory;
		curentIndex = index;
		object[] phien = (object[])dataHistory[index];
		int xx1 = (int)phien[1];
		int xx2 = (int)phien[2];
		int xx3 = (int)phien[3];
		int tong = xx1 + xx2 + xx3;
		txPhien.text = "Phiên: " + (long)phien[0];
		// E.g. dice 4, 5, 3 total 12, shown as "Tài 12"; a total of 10 or less is Xỉu.
		txKetQua.text = ((tong > 10) ? "Tài " : "Xỉu ") + tong;
		sprXucXac1.spriteName = "xx" + xx1;
		sprXucXac2.spriteName = "xx" + xx2;
		sprXucXac3.spriteName = "xx" + xx3;
		List<object[]> tai = new List<object[]>();
		List<object[]> xiu = new List<object[]>();
		long totalTai = 0L;
		long totalXiu = 0L;
		foreach (object[] bet in (object[])phien[4])
		{
			// Bets in another currency are skipped and left out of both totals.
			if ((TypeMoney)(int)bet[2] != TaiXiuBoardController.Instance.curentTypeMoney)
			{
				continue;
			}
			long amount = (long)bet[3];
			// A row holds only the player name and the formatted amount.
			object[] row = new object[] { bet[0], AppUtils.FormatMoney(amount) };
			if ((BetType)(int)bet[1] == BetType.TAI)
			{
				tai.Add(row);
				totalTai += amount;
			}
			else
			{
				xiu.Add(row);
				totalXiu += amount;
			}
		}
		txTotalTai.text = AppUtils.FormatMoney(totalTai);
		txTotalXiu.text = AppUtils.FormatMoney(totalXiu);
		TaiXiuManager.FillRows(gridTai, itemPrefab, rowsTai, tai);
		TaiXiuManager.FillRows(gridXiu, itemPrefab, rowsXiu, xiu);
	}

	public void btNext()
	{
		if (curentIndex > 0)
		{
			loadData(dataHistory, curentIndex - 1);
		}
	}

	public void btPrev()
	{
		// btPrev reads dataHistory.Length, so loadData must have run first.
		if (curentIndex < dataHistory.Length - 1)
		{
			loadData(dataHistory, curentIndex + 1);
		}
	}

	public void btClose()
	{
		base.gameObject.SetActive(false);
	}
}
