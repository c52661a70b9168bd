/*
 * Tests drive the TCC mini-game through its client UI against a server started by World,
 * simulating clicks and then polling with World.RunUntil until labels, colours and accounts reach
 * the expected state. Join starts the server with phase lengths in seconds, logs in and calls
 * Open, which sends the lobby join request, restarts the shared joined stopwatch and waits for the
 * board. xUnit builds a fresh instance per test and calls Dispose after it, so each test stops its
 * own world. The controller, toast and popup are all read through the MiniGameManager and
 * GameController singletons.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GameServer;
using UnityEngine;
using valdero;
using Xunit;

public class TccTests : IDisposable
{
	static TccBoardController Tcc { get { return MiniGameManager.Instance.Tcc; } }

	static string Money(long m) { return AppUtils.FormatMoney(m); }

	static string Toast { get { return GameController.Instance.Toast.text; } }

	/// <summary>
	/// Restarted by every Open, so a test that measures time since joining must do so before
	/// reopening.
	/// </summary>
	static Stopwatch joined;

	// Logged in, TCC opened by the lobby's join request; the server's phases in real seconds.
	static void Join(double bet = 60, double reveal = 0.6, double lucky = 0)
	{
		// The lock phase is fixed at 0.3 s; the 60 s default bet phase keeps betting open for the
		// whole test unless a test shortens it.
		World.Start(new ServerOptions { TccBetSeconds = bet, TccLockSeconds = 0.3, TccRevealSeconds = reveal, TccLuckyChance = lucky });
		Assert.True(World.Login("tcc", "pw"));
		Open();
	}

	static void Open()
	{
		MiniGameManager.JoinGameRequest(GameCode.TCC);
		joined = Stopwatch.StartNew();
		// Waiting for a non-empty turn label ensures the round state has arrived, not just that
		// the panel was activated.
		Assert.True(World.RunUntil(() => Tcc.gameObject.activeSelf && Tcc.lbTurn.text != ""));
	}

	static bool Wait(Func<bool> condition)
	{
		// Callers assert the result, so a condition that is never met fails the test rather than
		// hanging it.
		return World.RunUntil(condition, 1000f);
	}

	static void Click(GameObject go) { UICamera.Click(go); }

	static void Stake(params int[] cells)
	{
		// Each click adds the selected chip once: with the 100 chip, Stake(1, 1) shows 200 on cell
		// 1.
		foreach (int c in cells) Click(Tcc.Cells[c].gameObject);
	}

	static void Confirm()
	{
		Click(Tcc.btnConfirm);
		// The popup text is checked before OK is pressed, even when nothing is staked and the
		// server path ends in a toast.
		Assert.Equal(Localization.Get("confirm_bet"), GameController.Instance.PopupConfirm.lblMessage.text);
		Click(GameController.Instance.PopupConfirm.btnOk.gameObject);
	}

	static string Bet(int cell) { return Tcc.Cells[cell].lbUserBet.text; }

	static bool Highlighted(RadioButtonItem row, int i) { return row.GameObjects[i].transform.FindChild("Highlight").gameObject.activeSelf; }

	/// <summary>
	/// True only while betting is open, so Wait(() =&gt; Round(2)) passes after round 1 is fully
	/// revealed and round 2 has begun.
	/// </summary>
	static bool Round(int turn) { return Tcc.lbTurn.text == turn.ToString() && !Tcc.IsTimeOut; }

	static long ServerZen { get { return World.Server.Accounts["tcc"].Zen; } }

	public void Dispose()
	{
		World.Stop();
	}

	[Fact]
	public void JoinShowsTheBoardBalancesChipsAndOpensBetting()
	{
		Join();
		Assert.Equal("1", Tcc.lbTurn.text);
		// The range allows for seconds that pass between joining and this assert under the 60 s
		// default.
		Assert.InRange(int.Parse(Tcc.lbTimer.GetComponent<UILabel>().text), 55, 60);
		Assert.Equal(Money(100000), Tcc.player.lbBalance.text);
		Assert.Equal("zen", Tcc.player.sprMoney.spriteName);
		Assert.True(Tcc.sprStateMoney[1].activeSelf);
		Assert.False(Tcc.sprStateMoney[0].activeSelf);
		Assert.Equal(new[] { Money(100), Money(500), Money(1000), Money(5000) }, Tcc.rbAmountBet.GameObjects.Select(g => g.GetComponentInChildren<UILabel>().text));
		Assert.True(Highlighted(Tcc.rbAmountBet, 0) && Highlighted(Tcc.rbBoards, 0) && !Highlighted(Tcc.rbBoards, 1));
		Assert.All(Tcc.Cells, c => Assert.Equal(Money(0), c.lbTotalBet.text));
		Assert.True(Tcc.btnConfirm.activeSelf && Tcc.btnReBet.activeSelf && !Tcc.IsTimeOut);
		Assert.False(MiniGameManager.Instance.TaiXiu.gameObject.activeSelf);
		Assert.True(PanelMiniGame.Instance.Mark.activeSelf);
	}

	[Fact]
	public void ChipBoardAndCurrencyAreChosenUntilBettingCloses()
	{
		Join(bet: 2);
		Click(Tcc.rbAmountBet.GameObjects[2]);
		Assert.True(Highlighted(Tcc.rbAmountBet, 2) && !Highlighted(Tcc.rbAmountBet, 0));
		Stake(0);
		Assert.Equal(Money(1000), Bet(0));
		Click(Tcc.rbBoards.GameObjects[1]);
		Assert.True(Wait(() => Highlighted(Tcc.rbBoards, 1)));
		// Switching boards drops the pending stake, and the third chip now shows 10000 where board
		// 0 showed 1000.
		Assert.Equal("", Bet(0));
		Assert.Equal(Money(10000), Tcc.rbAmountBet.GameObjects[2].GetComponentInChildren<UILabel>().text);
		Tcc.onClickTypeMoney();
		Assert.True(Wait(() => Tcc.sprStateMoney[0].activeSelf));
		// After switching to gold, the balance and chip icons follow the other currency.
		Assert.Equal(Money(1000), Tcc.player.lbBalance.text);
		Assert.Equal("gold", Tcc.rbAmountBet.GameObjects[0].transform.FindChild("Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal(Money(10000), Tcc.rbAmountBet.GameObjects[0].GetComponentInChildren<UILabel>().text);
		Assert.True(Wait(() => Tcc.IsTimeOut));
		Tcc.onClickChooseBoard(2);
		// Once betting has closed, board changes are refused with a toast.
		Assert.Equal(Localization.Get("end_time_to_change"), Toast);
	}

	[Fact]
	public void CellClicksStakePendingConfirmSendsThemNothingStakedOrTimeOutToasts()
	{
		Join(bet: 2);
		Confirm();
		Assert.Equal(Localization.Get("select_slot_to_bet"), Toast);
		Stake(1, 1);
		Assert.Equal(Money(200), Bet(1));
		// Yellow marks a pending stake; cyan (below) marks one the server accepted, after which
		// the server balance is 100000 − 200 = 99800.
		Assert.Equal(Color.yellow, Tcc.Cells[1].lbUserBet.color);
		Confirm();
		Assert.True(Wait(() => Tcc.Cells[1].lbUserBet.color == Color.cyan));
		Assert.Equal(Money(200), Bet(1));
		Assert.True(Wait(() => Tcc.Cells[1].lbTotalBet.text == Money(200)));
		Assert.Equal(99800, ServerZen);
		Assert.True(Wait(() => Tcc.IsTimeOut));
		Assert.False(Tcc.btnConfirm.activeSelf);
		Tcc.onConfirmClick();
		Assert.Equal(Localization.Get("bet_time_out"), Toast);
	}

	[Fact]
	public void ClearRebetAndX2ReplayLastRoundOncePerRound()
	{
		Join(bet: 1.5);
		Stake(0, 3);
		Click(Tcc.btnCancelBet);
		// Cancel clears pending stakes, so rebet later replays only the confirmed cells 0 and 5,
		// not 3.
		Assert.Equal("", Bet(0) + Bet(3));
		Stake(0, 5);
		Confirm();
		Assert.True(Wait(() => Round(2)));
		Click(Tcc.btnReBet);
		Assert.Equal(new[] { Money(100), "", Money(100) }, new[] { Bet(0), Bet(3), Bet(5) });
		Click(Tcc.btnReBet);
		Assert.Equal(Localization.Get("cannot_act"), Toast);
		Click(Tcc.btnCancelBet);
		Click(Tcc.btnX2Value);
		// X2 doubles last round's 100 on cell 0 to 200; a second rebet or X2 in the same round is
		// refused.
		Assert.Equal(Money(200), Bet(0));
		Confirm();
		Assert.True(Wait(() => Tcc.Cells[0].lbUserBet.color == Color.cyan));
		Click(Tcc.btnX2Value);
		Assert.Equal(Localization.Get("cannot_x2"), Toast);
	}

	[Fact]
	public void RoundClosesWithLuckyCellRevealsDicePaysAndStartsAgain()
	{
		Join(bet: 1, lucky: 1);
		Stake(0, 1, 2, 3, 4, 5);
		Confirm();
		Assert.True(Wait(() => Tcc.IsTimeOut));
		Assert.Equal(Color.yellow, Tcc.lbTimer.GetComponent<UILabel>().color);
		Assert.False(Tcc.btnConfirm.activeSelf);
		// After time-out a click leaves the confirmed 100 unchanged.
		Stake(0);
		Assert.Equal(Money(100), Bet(0));
		Assert.True(Wait(() => Tcc.sprLucky.lbRate.text != ""));
		Color[] colors = { Color.green, Color.blue, Color.red };
		// The first character of the rate is dropped and the multiplier 2, 3 or 4 picks green,
		// blue or red; a rate ending in 3 gives index 1, blue.
		Assert.Equal(colors[int.Parse(Tcc.sprLucky.lbRate.text.Substring(1)) - 2], Tcc.sprLucky.GetComponent<UISprite>().color);
		Assert.Contains(Tcc.sprLucky.GetComponent<UISprite>().spriteName, TccConst.CellSprites);
		Assert.True(Wait(() => Tcc.BowlDisk.gameObject.activeSelf && !Tcc.BowlDisk.Bowl.activeSelf));
		Assert.Equal(Color.red, Tcc.lbTimer.GetComponent<UILabel>().color);
		string[] dice = Tcc.BowlDisk.Dices.Select(d => d.spriteName).ToArray();
		for (int i = 0; i < 6; i++)
		{
			// A cell counts as won when any of the three dice shows its sprite.
			bool won = dice.Contains(TccConst.CellSprites[i]);
			Assert.Equal(won ? Tcc.Cells[i].winColor : Color.white, Tcc.Cells[i].sprCell.color);
			Assert.Equal(won, Tcc.Cells[i].lbEffect.gameObject.activeSelf);
		}
		Assert.True(Wait(() => Round(2)));
		// By round 2 the client balance matches the server account.
		Assert.Equal(ServerZen, Mine.Zen);
		Assert.Equal(Money(ServerZen), Tcc.player.lbBalance.text);
		Assert.False(Tcc.sprLucky.gameObject.activeSelf);
		Assert.True(Tcc.BowlDisk.Bowl.activeSelf);
		Assert.All(Tcc.Cells, c => Assert.Equal("", c.lbUserBet.text));
		Assert.Equal(1, Tcc.ListHistories.transform.childCount);
		Transform last = Tcc.ListHistories.transform.GetChild(0);
		// Children named "0" to "2" of the newest history entry show the dice in order.
		Assert.Equal(dice, Enumerable.Range(0, 3).Select(i => last.FindChild(i.ToString()).GetComponent<UISprite>().spriteName));
		Assert.True(last.FindChild("0").FindChild("Light").GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void RankingAndHistoryTabsListTheRound()
	{
		Join(bet: 0.5);
		Stake(0, 1, 2, 3, 4, 5);
		Confirm();
		Assert.True(Wait(() => Round(2)));
		Tcc.onRanking();
		Assert.True(Wait(() => Tcc.Ranking.Grid.transform.childCount == 1));
		Assert.True(Tcc.Ranking.gameObject.activeSelf);
		Transform row = Tcc.Ranking.Grid.transform.GetChild(0);
		// A ranking row holds rank, name and amount in children "0" to "2".
		Assert.Equal(new[] { "1", "tcc", Money(300) }, Enumerable.Range(0, 3).Select(i => row.FindChild(i.ToString()).GetComponent<UILabel>().text));
		Tcc.onHistory();
		Assert.True(Wait(() => Tcc.History.Grid.transform.childCount == 1));
		row = Tcc.History.Grid.transform.GetChild(0);
		string[] texts = Enumerable.Range(0, 5).Select(i => row.FindChild(i.ToString()).GetComponent<UILabel>().text).ToArray();
		// History columns: round, a second "1", the dice as three faces, the total staked (6 × 100
		// = 600) and net change from the 100000 start.
		Assert.Equal(new[] { "1", "1", Money(600), Money(Mine.Zen - 100000) }, new[] { texts[0], texts[1], texts[3], texts[4] });
		Assert.Matches("^[0-5]/[0-5]/[0-5]$", texts[2]);
		Assert.False(GameController.Instance.Loading.activeSelf);
	}

	[Fact]
	public void TutorialOnFirstVisitHelpShownAndClosedBackLeaves()
	{
		Join();
		// The tutorial opens only on the first visit, closes by itself within the 20f wait, and
		// stays hidden on reopening.
		Assert.True(Tcc.TutorialGame.gameObject.activeSelf && Tcc.TutorialGame.Steps[0].activeSelf);
		Assert.True(World.RunUntil(() => !Tcc.TutorialGame.gameObject.activeSelf, 20f));
		Tcc.onShowTutorial();
		Assert.True(Tcc.Tutorial.activeSelf);
		Tcc.onCloseTutorial();
		Assert.False(Tcc.Tutorial.activeSelf);
		Tcc.onBackClick();
		Assert.False(Tcc.gameObject.activeSelf);
		Assert.False(PanelMiniGame.Instance.Mark.activeSelf);
		Open();
		Assert.False(Tcc.TutorialGame.gameObject.activeSelf);
	}

	[Fact]
	public void X2NeedsTheBalanceToCoverTwiceLastRound()
	{
		Join();
		// Seeds last round's stake directly for zen, board 0, cell 0: a balance of 150 covers a
		// 100 rebet but not the 200 that X2 needs.
		TccBoardController.ListValuesPre[TypeMoney.Zen][0][0] = 100;
		Mine.Zen = 150;
		Click(Tcc.btnReBet);
		Assert.Equal(Money(100), Bet(0));
		Click(Tcc.btnCancelBet);
		Click(Tcc.btnX2Value);
		Assert.Equal(Localization.Get("cannot_act"), Toast);
		Assert.Equal("", Bet(0));
	}

	[Fact]
	public void StakesOfARoundLeftBeforeItsRevealAreReplayedAfterReopening()
	{
		Join(bet: 1.5, reveal: 0.3);
		Stake(2);
		Confirm();
		Assert.True(Wait(() => Tcc.Cells[2].lbUserBet.color == Color.cyan));
		Tcc.onBackClick();
		// 2.3 s passes 1.5 bet + 0.3 lock + 0.3 reveal = 2.1 s, so round 2 is already betting when
		// the board reopens.
		Assert.True(Wait(() => joined.Elapsed.TotalSeconds > 2.3));
		Open();
		Assert.True(Round(2));
		Click(Tcc.btnReBet);
		Assert.Equal(Money(100), Bet(2));
	}

	[Fact]
	public void JoiningInTheRevealLocksBettingAndShowsTheLastDice()
	{
		// With a 3 s reveal the board is reopened while the dice are still shown, so it must
		// restore the locked state and the same dice.
		Join(bet: 0.5, reveal: 3);
		Assert.True(Wait(() => Tcc.BowlDisk.gameObject.activeSelf && !Tcc.BowlDisk.Bowl.activeSelf));
		string[] dice = Tcc.BowlDisk.Dices.Select(d => d.spriteName).ToArray();
		Tcc.onBackClick();
		Open();
		Assert.True(Tcc.IsTimeOut);
		Assert.False(Tcc.btnConfirm.activeSelf);
		Assert.True(Tcc.BowlDisk.gameObject.activeSelf && !Tcc.BowlDisk.Bowl.activeSelf);
		Assert.Equal(dice, Tcc.BowlDisk.Dices.Select(d => d.spriteName));
		Assert.Equal(1, Tcc.ListHistories.transform.childCount);
	}
}
