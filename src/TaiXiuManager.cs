/*
 * Singleton that drives the Tài Xỉu panel. The bet buttons parse their input boxes and pass the
 * amount, the current currency and the side to TaiXiuBoardController. Coroutines run the countdown
 * label and the dice animation, while Update hides the plus-money label once its deadline passes.
 * resetTaiXiu returns every label, die and tween to its idle state. FillRows is the shared row
 * pool that TaiXiuRanking fills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaiXiuManager : MonoBehaviour
{
	public static TaiXiuManager Instance;

	public UILabel txMoneyInGame;

	public UILabel txPhien;

	public UILabel txValueBetTai;

	public UILabel txValueBetXiu;

	public UILabel txTotalMoneyTai;

	public UILabel txTotalMoneyXiu;

	public UILabel txNumUserTai;

	public UILabel txNumUserXiu;

	public UILabel txCountDownTime;

	public UILabel txTongDiemXX;

	public UILabel txPlusMoney;

	public UISprite sprXucXacQuay;

	public UISprite sprXucXac1;

	public UISprite sprXucXac2;

	public UISprite sprXucXac3;

	public UISprite sprBtTypeMoney;

	public UIInput inputBetTai;

	public UIInput inputBetXiu;

	public GameObject objTai;

	public GameObject objXiu;

	public GameObject objChiTietPhien;

	public LinearTutorial tutorial;

	/// <summary>
	/// Kept so a running countdown or dice coroutine can be stopped with StopCoroutine.
	/// </summary>
	public Coroutine countDownTime;

	public Coroutine quayXucXac;

	/// <summary>
	/// Time.time at which Update hides the plus-money label; showTextPlusMoney sets it two seconds
	/// ahead.
	/// </summary>
	private float timeHidePlusMoney;

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		// A new message moves the deadline back: shown at 10.0 and again at 11.5, the label stays
		// until 13.5.
		if (txPlusMoney.gameObject.activeSelf && Time.time >= timeHidePlusMoney)
		{
			txPlusMoney.gameObject.SetActive(false);
		}
	}

	public void btBetTai()
	{
		long value;
		// An empty or non-numeric entry such as "abc" leaves value at 0, and that 0 is still
		// passed on as the bet.
		long.TryParse(inputBetTai.value, out value);
		TaiXiuBoardController.Instance.betTaiXiuRequest(TaiXiuBoardController.Instance.curentTypeMoney, value, BetType.TAI);
	}

	public void btBetXiu()
	{
		long value;
		long.TryParse(inputBetXiu.value, out value);
		TaiXiuBoardController.Instance.betTaiXiuRequest(TaiXiuBoardController.Instance.curentTypeMoney, value, BetType.XIU);
	}

	public IEnumerator countTime(UILabel label, int time)
	{
		// Zero is shown too: time 3 shows 3, 2, 1 and 0 a second apart, and the coroutine ends one
		// second after showing 0.
		while (time >= 0)
		{
			label.text = time.ToString();
			time--;
			yield return new WaitForSeconds(1f);
		}
	}

	public IEnumerator QuayXucXac(int xx1, int xx2, int xx3)
	{
		// The result dice stay hidden for two seconds while the rolling sprite is shown.
		sprXucXac1.gameObject.SetActive(false);
		sprXucXac2.gameObject.SetActive(false);
		sprXucXac3.gameObject.SetActive(false);
		sprXucXacQuay.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		sprXucXacQuay.gameObject.SetActive(false);
		// Sprite names are "xx" followed by the value, for example xx4.
		sprXucXac1.spriteName = "xx" + xx1;
		sprXucXac2.spriteName = "xx" + xx2;
		sprXucXac3.spriteName = "xx" + xx3;
		sprXucXac1.gameObject.SetActive(true);
		sprXucXac2.gameObject.SetActive(true);
		sprXucXac3.gameObject.SetActive(true);
		// For dice 2, 3 and 5 the total is 10, which is not above 10, so objXiu's tween is the one
		// enabled.
		int tong = xx1 + xx2 + xx3;
		txTongDiemXX.text = tong.ToString();
		// 11 to 18 is Tài, 3 to 10 is Xỉu; the winning side pulses until the next round.
		((tong > 10) ? objTai : objXiu).GetComponent<TweenScale>().enabled = true;
	}

	public void showTextPlusMoney(string content)
	{
		txPlusMoney.text = content;
		txPlusMoney.gameObject.SetActive(true);
		timeHidePlusMoney = Time.time + 2f;
	}

	public void resetTaiXiu()
	{
		txValueBetTai.text = "0";
		txValueBetXiu.text = "0";
		txTotalMoneyTai.text = "0";
		txTotalMoneyXiu.text = "0";
		txNumUserTai.text = "( 0 )";
		txNumUserXiu.text = "( 0 )";
		txTongDiemXX.text = "0";
		inputBetTai.value = "0";
		inputBetXiu.value = "0";
		sprXucXacQuay.gameObject.SetActive(false);
		sprXucXac1.gameObject.SetActive(false);
		sprXucXac2.gameObject.SetActive(false);
		sprXucXac3.gameObject.SetActive(false);
		txPlusMoney.gameObject.SetActive(false);
		objChiTietPhien.SetActive(false);
		// Disabling the tweens stops them mid-pulse, so the scales are also set back to one.
		objTai.GetComponent<TweenScale>().enabled = false;
		objXiu.GetComponent<TweenScale>().enabled = false;
		objTai.transform.localScale = Vector3.one;
		objXiu.transform.localScale = Vector3.one;
	}

	// Fills a list's rows from the data, reusing the rows made before and hiding the ones left over.
	public static void FillRows(UIGrid grid, GameObject prefab, List<itemHistory> rows, List<object[]> data)
	{
		// Rows past data.Count are hidden first; the second loop adds rows when the data is
		// longer, e.g. 4 rows and 6 entries add two.
		for (int i = 0; i < rows.Count; i++)
		{
			rows[i].gameObject.SetActive(i < data.Count);
		}
		for (int i = 0; i < data.Count; i++)
		{
			if (i >= rows.Count)
			{
				rows.Add(NGUITools.AddChild(grid.gameObject, prefab).GetComponent<itemHistory>());
			}
			rows[i].ShowItemHistory(data[i]);
		}
		// Lays the grid out again after rows were shown, hidden or added.
		grid.Reposition();
	}
}
