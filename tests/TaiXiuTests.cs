/*
 * Plays Tài Xỉu through its board against the in-process server. ServerOptions set each phase's
 * length in seconds: the bet phase (60 by default), then TaiXiuCanKeoSeconds, the dice opening,
 * and the result. Join logs in as "tx", opens the game and waits for the session label. Bet types
 * into a side's input and clicks that side's button, found by object name, and Dispose stops the
 * World after each test. Zen bets go through the inputs, while gold bets call betTaiXiuRequest
 * directly.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class TaiXiuTests : IDisposable
{
	static TaiXiuManager View { get { return TaiXiuManager.Instance; } }

	static TaiXiuBoardController Board { get { return TaiXiuBoardController.Instance; } }

	static string Money(long m) { return AppUtils.FormatMoney(m); }

	// Logged in, Tài Xỉu opened from the lobby's join request; the server's phases in real seconds.
	static void Join(double betSeconds = 60)
	{
		World.Start(new ServerOptions { TaiXiuBetSeconds = betSeconds, TaiXiuCanKeoSeconds = 0.5, TaiXiuOpenSeconds = 1.5, TaiXiuResultSeconds = 0.5 });
		Assert.True(World.Login("tx", "pw"));
		MiniGameManager.JoinGameRequest(GameCode.TAI_XIU);
		// The board is checked for null before use, and a non-empty session label shows the join
		// has been applied.
		Assert.True(World.RunUntil(() => Board != null && Board.gameObject.activeSelf && View.txPhien.text != ""));
	}

	static void Bet(string side, long value)
	{
		(side == "Tai" ? View.inputBetTai : View.inputBetXiu).value = value.ToString();
		// The buttons are found by the names BetTai and BetXiu.
		UICamera.Click(GameObject.Find("Bet" + side));
	}

	static void Click(string name)
	{
		UICamera.Click(GameObject.Find(name));
	}

	static bool Wait(Func<bool> condition)
	{
		// The 300-second limit lets a wait span the remaining phases of a round.
		return World.RunUntil(condition, 300f);
	}

	public void Dispose()
	{
		World.Stop();
	}

	[Fact]
	public void JoinShowsTheSessionPotsAndBetCountdown()
	{
		Join();
		Assert.Equal(Localization.Get("phien_") + "1", View.txPhien.text);
		Assert.Equal(Money(0), View.txTotalMoneyTai.text);
		Assert.Equal("( 0 )", View.txNumUserXiu.text);
		Assert.Equal("zen1", View.sprBtTypeMoney.spriteName);
		Assert.Equal(Money(100000), View.txMoneyInGame.text);
		Assert.True(View.txCountDownTime.gameObject.activeSelf);
		// The countdown starts from the 60-second bet phase and may have lost a few seconds by the
		// time it is read, hence 55 to 60.
		Assert.InRange(int.Parse(View.txCountDownTime.text), 55, 60);
		Assert.True(PanelMiniGame.Instance.Mark.activeSelf);
		Assert.True(View.tutorial.gameObject.activeSelf);
	}

	[Fact]
	public void BetUnderMinimumOrOverBalanceIsRefusedElseConfirmed()
	{
		Join();
		// Bets below the 1000 minimum or above the 100,000 balance are refused with toasts. The
		// 5000 bet is confirmed and lowers the balance to 95,000.
		Bet("Tai", 500);
		Assert.Equal(Localization.Get("small_than_bet_min") + " 1000", GameController.Instance.Toast.text);
		Bet("Tai", 100001);
		Assert.Equal(Localization.Get("zen_overflow"), GameController.Instance.Toast.text);
		Bet("Tai", 5000);
		Assert.True(World.RunUntil(() => View.txTotalMoneyTai.text == Money(5000)));
		Assert.Equal(Money(5000), View.txValueBetTai.text);
		Assert.Equal(Localization.Get("Thành Công"), GameController.Instance.Toast.text);
		Assert.Equal("( 1 )", View.txNumUserTai.text);
		Assert.Equal(95000, Mine.Zen);
		Assert.Equal(Money(95000), View.txMoneyInGame.text);
	}

	[Fact]
	public void RoundRefundsTheLargerSideRollsPaysAndSettles()
	{
		// With a 1-second bet phase, 1000 goes on Tài and 3000 on Xỉu. The larger side is cut to
		// match, refunding 3000 − 1000 = 2000 and leaving 1000 on Xỉu.
		Join(betSeconds: 1);
		Bet("Tai", 1000);
		Bet("Xiu", 3000);
		Assert.True(Wait(() => View.txPlusMoney.text.StartsWith("Hoàn")));
		Assert.Equal("Hoàn tiền " + Money(2000), View.txPlusMoney.text);
		Assert.Equal(Money(1000), View.txValueBetXiu.text);
		Assert.Equal("Cân kèo...", View.txCountDownTime.text);
		Assert.True(Wait(() => View.sprXucXac3.gameObject.activeSelf));
		// Each dice sprite name holds its face after two characters. A sum above 10 is Tài, and
		// that side's object pulses.
		int sum = new[] { View.sprXucXac1, View.sprXucXac2, View.sprXucXac3 }.Sum(s => int.Parse(s.spriteName.Substring(2)));
		Assert.Equal(sum.ToString(), View.txTongDiemXX.text);
		Assert.True((sum > 10 ? View.objTai : View.objXiu).GetComponent<TweenScale>().enabled);
		// The winning 1000 returns with 1000 won while the other side's 1000 is lost, so 96,000 +
		// 2,000 refund + 2,000 = 100,000.
		Assert.True(Wait(() => View.txPlusMoney.text.StartsWith("+")));
		Assert.Equal("+" + Money(1000), View.txPlusMoney.text);
		Assert.True(Wait(() => Mine.Zen == 100000));
		Assert.Equal(Money(100000), PanelGeneral.Instance.lblBalanceZen.text);
		// Once session 2 begins, the own-bet label is back at 0.
		Assert.True(Wait(() => View.txPhien.text.EndsWith("2")));
		Assert.Equal("0", View.txValueBetXiu.text);
	}

	[Fact]
	public void CurrencySwitchShowsTheGoldPotsBetsBalanceAndIcon()
	{
		Join();
		// Gold is bet directly because the inputs carry Zen. After the switch, the view shows the
		// 10 gold pot and bet, one user, and 1000 − 10 = 990 gold.
		Board.betTaiXiuRequest(TypeMoney.Gold, 10, BetType.XIU);
		Assert.True(World.RunUntil(() => Mine.Gold == 990));
		UICamera.Click(View.sprBtTypeMoney.gameObject);
		Assert.True(World.RunUntil(() => View.sprBtTypeMoney.spriteName == "gold"));
		Assert.Equal(TypeMoney.Gold, Board.curentTypeMoney);
		Assert.Equal(Money(10), View.txTotalMoneyXiu.text);
		Assert.Equal(Money(10), View.txValueBetXiu.text);
		Assert.Equal("( 1 )", View.txNumUserXiu.text);
		Assert.Equal(Money(990), View.txMoneyInGame.text);
	}

	[Fact]
	public void OwnBetsSessionListDetailStripHistoryAndRanking()
	{
		Join(betSeconds: 2);
		Bet("Tai", 1000);
		Bet("Xiu", 1000);
		Assert.True(World.RunUntil(() => View.txValueBetXiu.text == Money(1000)));
		// Closing and rejoining during the bet phase still shows the 1000 Tài bet, restored from
		// the server.
		Click("CloseTaiXiu");
		MiniGameManager.JoinGameRequest(GameCode.TAI_XIU);
		Assert.True(World.RunUntil(() => Board.gameObject.activeSelf && View.txValueBetTai.text == Money(1000)));

		// The session list gets its first entry once session 1 has ended.
		Assert.True(Wait(() => PhiensManager.Instance.GetComponentsInChildren<ItemInfoPhien>().Length == 1));
		ItemInfoPhien item = PhiensManager.Instance.GetComponentsInChildren<ItemInfoPhien>()[0];
		UICamera.Click(item.gameObject);
		ChiTietPhien detail = View.objChiTietPhien.GetComponent<ChiTietPhien>();
		Assert.True(World.RunUntil(() => detail.gameObject.activeSelf));
		Assert.Equal("Phiên: 1", detail.txPhien.text);
		bool tai = int.Parse(item.txTong.text) > 10;
		Assert.Equal((tai ? "Tài " : "Xỉu ") + item.txTong.text, detail.txKetQua.text);
		Assert.Equal(Money(1000), detail.txTotalTai.text);
		Assert.Equal("tx", detail.gridXiu.GetComponentInChildren<itemHistory>().listItemLabel[0].text);

		Click("History100");
		Assert.True(World.RunUntil(() => History100Phien.Instance != null && History100Phien.Instance.txSumTai.text != ""));
		Assert.Equal(tai ? "1" : "0", History100Phien.Instance.txSumTai.text);

		Click("HistoryTX");
		// The player's history holds two rows, one for each side bet in session 1.
		Assert.True(World.RunUntil(() => Board.historyPlayerTx.GetComponentsInChildren<itemHistory>().Length == 2));
		itemHistory row = Board.historyPlayerTx.GetComponentsInChildren<itemHistory>()[0];
		Assert.Equal("#1", row.listItemLabel[0].text);
		Assert.Equal(AppUtils.FormatMoney(1000, true), row.listItemLabel[3].text);

		Click("RankingTX");
		Assert.True(World.RunUntil(() => Board.taiXiuRanking.GetComponentsInChildren<itemHistory>().Length == 1));
		Assert.Equal(new[] { "1", "tx", Money(1000) }, Board.taiXiuRanking.GetComponentInChildren<itemHistory>().listItemLabel.Take(3).Select(l => l.text));
	}

	[Fact]
	public void CloseResetsAndHidesTheBoardAndTheMark()
	{
		Join();
		Bet("Tai", 2000);
		Assert.True(World.RunUntil(() => View.txValueBetTai.text == Money(2000)));
		// Closing hides the board and the mark at once, with no engine steps, and clears the
		// own-bet label.
		Click("CloseTaiXiu");
		Assert.False(Board.gameObject.activeSelf);
		Assert.False(PanelMiniGame.Instance.Mark.activeSelf);
		Assert.Equal("0", View.txValueBetTai.text);
	}

	[Fact]
	public void GoldBetsHaveMinimumOneAndTheGoldBalanceAsMaximum()
	{
		Join();
		// Gold limits run from a minimum of 1 to the 1000 gold balance.
		Board.betTaiXiuRequest(TypeMoney.Gold, 0, BetType.TAI);
		Assert.Equal(Localization.Get("small_than_bet_min") + " 1", GameController.Instance.Toast.text);
		Board.betTaiXiuRequest(TypeMoney.Gold, 1001, BetType.TAI);
		Assert.Equal(Localization.Get("gold_overflow"), GameController.Instance.Toast.text);
		Board.betTaiXiuRequest(TypeMoney.Gold, 1, BetType.TAI);
		Assert.True(World.RunUntil(() => Mine.Gold == 999));
	}

	[Fact]
	public void ABetReplyInTheOtherCurrencyLeavesTheLabelsAlone()
	{
		Join();
		Board.betTaiXiuRequest(TypeMoney.Gold, 10, BetType.TAI);
		Assert.True(World.RunUntil(() => Mine.Gold == 990));
		// Half a second more lets any late reply arrive. A gold reply while Zen is shown must
		// leave the Zen bet label at 0 and show no toast.
		World.RunUntil(() => false, 0.5f);
		Assert.Equal("0", View.txValueBetTai.text);
		Assert.False(GameController.Instance.Toast.gameObject.activeSelf);
	}
}
