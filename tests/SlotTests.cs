/*
 * Drives the slot machine through its UI against the in-process server, whose ServerOptions seeds
 * fix what the spins roll and how large the jackpot pool starts. Every test opens the game through
 * Join, which logs in as "slot" and waits for five reels, and xUnit's Dispose stops the World
 * after each test. The helper properties look up the live singletons and the server account on
 * every use, because each World start loads a fresh scene. Wait steps the engine for up to 300
 * seconds in 0.05-second steps, so chains of spins can finish. OtherPlayerSpins writes raw
 * messages over TCP to act as a second player.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using GameServer;
using UnityEngine;
using Xunit;

public class SlotTests : IDisposable
{
	static SlotMachine Slot { get { return SlotMachine.Instance; } }

	static MiniSlotMachineManager Chests { get { return Slot.objMiniSlotMachine.GetComponent<MiniSlotMachineManager>(); } }

	static PopupConfirm2 Popup { get { return GameController.Instance.PopupConfirm2; } }

	/// <summary>
	/// The server-side account, compared with the client's Mine and labels to check what the server
	/// charged and paid.
	/// </summary>
	static Account Me { get { return World.Server.Accounts["slot"]; } }

	static string Toast { get { return GameController.Instance.Toast.text; } }

	/// <summary>
	/// Looks up localized text, so the assertions match whatever language table is loaded.
	/// </summary>
	static string L(string key) { return Localization.Get(key); }

	// Logged in, the slot machine opened by the lobby's join request, its reels built.
	static void Join(int seed = 1, long jackpotSeed = 1000000)
	{
		World.Start(new ServerOptions { SlotSeed = seed, SlotJackpotSeed = jackpotSeed });
		Assert.True(World.Login("slot", "pw"));
		MiniGameManager.JoinGameRequest(GameCode.SLOT_MACHINE);
		// listLine holding five entries shows the reels have been built.
		Assert.True(World.RunUntil(() => Slot.gameObject.activeSelf && Slot.listLine.Count == 5));
	}

	static bool Wait(Func<bool> condition)
	{
		// The 300-second limit with 0.05-second steps lets several spins and their animations run
		// inside one wait.
		return EngineHost.RunUntil(condition, 300f, 0.05f);
	}

	static void Click(Component c)
	{
		UICamera.Click(c.gameObject);
	}

	// A spin from the spin button, until its reels have stopped.
	static void Spin()
	{
		Click(Slot.btSpin);
		// The click itself is expected to set isRolling before any engine step, and the wait ends
		// once the reels stop.
		Assert.True(Slot.isRolling);
		Assert.True(Wait(() => !Slot.isRolling));
	}

	static void OkPopup(string text)
	{
		// The popup text is matched as a substring, so callers pass only the part of the message
		// they can predict.
		Assert.True(Wait(() => Popup.gameObject.activeSelf && Popup.lblMessage.text.Contains(text)));
		Click(Popup.btnOk);
	}

	public void Dispose()
	{
		// Runs after every test, so no server or connection outlives a test, even one whose
		// assertion failed.
		World.Stop();
	}

	[Fact]
	public void JoinShowsCurrencyPoolBalanceAndTheServersLines()
	{
		Join();
		// Switching to Tài Xỉu hides the machine. The two line clicks made while it is hidden are
		// not expected to count, because the rejoin shows the server's 5 lines.
		MiniGameManager.JoinGameRequest(GameCode.TAI_XIU);
		Assert.True(World.RunUntil(() => !Slot.gameObject.activeSelf));
		Click(Slot.btPlusLine);
		Click(Slot.btPlusLine);
		MiniGameManager.JoinGameRequest(GameCode.SLOT_MACHINE);
		Assert.True(World.RunUntil(() => Slot.gameObject.activeSelf && !TaiXiuBoardController.Instance.gameObject.activeSelf));
		Assert.Equal("zen1", Slot.sprTypeMoney.spriteName);
		// The pool shown is SlotJackpotSeed, which is 1000000 when Join gets the default.
		Assert.Equal(AppUtils.FormatMoney(1000000, true), Slot.txQuyThuong.text);
		Assert.Equal(100000, Mine.Zen);
		Assert.Equal(L("free_round_") + 0, Slot.txFreeRoll.text);
		Assert.Equal(L("phien_") + 0, Slot.txPhienId.text);
		Assert.Equal(L("line_") + 5, Slot.lanesLabel.text);
		Assert.True(Slot.objGameMain.activeSelf);
		Assert.True(PanelMiniGame.Instance.Mark.activeSelf);

		// One more line and then a spin puts 6 lines on record with the server, so the next join
		// shows session 1 and 6 lines.
		Click(Slot.btPlusLine);
		Spin();
		MiniGameManager.JoinGameRequest(GameCode.SLOT_MACHINE);
		Assert.True(World.RunUntil(() => Slot.txPhienId.text == L("phien_") + 1 && Slot.MoneyLb.text == AppUtils.FormatMoney(Me.Zen)));
		Assert.Equal(L("line_") + 6, Slot.lanesLabel.text);
	}

	[Fact]
	public void LinesAndBetChangeTheTotalsAndAreRefusedWhileSpinning()
	{
		Join();
		Click(Slot.btPlusLine);
		Assert.Equal(L("line_") + 6, Slot.lanesLabel.text);
		// The total is lines times the line bet: 6 × 100 = 600.
		Assert.Equal(L("total_") + 600, Slot.betLabel.text);
		// A typed 70 is clamped to 50 lines, for a total of 50 × 100 = 5,000. A typed 0 below
		// becomes 1 line.
		Slot.lanesLabel.GetComponent<UIInput>().value = "70";
		Slot.lanesLabel.GetComponent<EditLines>().OnChangeLine();
		Assert.Equal("50", Slot.lanesLabel.GetComponent<UIInput>().value);
		Assert.Equal(L("total_") + (5000).ToString("#,##0"), Slot.betLabel.text);
		Slot.lanesLabel.GetComponent<UIInput>().value = "0";
		Slot.lanesLabel.GetComponent<EditLines>().OnChangeLine();
		Assert.Equal(L("line_") + 1, Slot.lanesLabel.text);
		// From 100, one step up reaches 500. Max bet is 10,000, and with 50 lines that totals 50 ×
		// 10,000 = 500,000.
		Click(Slot.btPlusBet);
		Assert.Equal(L("bet_") + 500, Slot.lineBetLabel.text);
		Click(Slot.btMinusBet);
		Assert.Equal(L("bet_") + 100, Slot.lineBetLabel.text);
		Click(Slot.btMaxBet);
		Assert.Equal(L("bet_") + (10000).ToString("#,##0"), Slot.lineBetLabel.text);
		Assert.Equal(L("total_") + (500000).ToString("#,##0"), Slot.betLabel.text);

		// Two steps down from max bet keep the spin from being refused the way a max-bet spin is.
		// PlusLanes during the roll only shows a toast, and the lines stay at 50.
		Click(Slot.btMinusBet);
		Click(Slot.btMinusBet);
		Click(Slot.btSpin);
		Slot.PlusLanes();
		Assert.Equal(L("cannot_act_while_spin"), Toast);
		Assert.Equal(L("line_") + 50, Slot.lanesLabel.text);
	}

	[Fact]
	public void SpinTurnsTheReelsStopsOnTheServersSymbolsAndPays()
	{
		// Seed 6 makes the first spin a winning one, as the win > 0 check shows.
		Join(seed: 6);
		Click(Slot.btSpin);
		// Once the server's reply unlocks the machine, 0.4 seconds of rolling have moved the top
		// item off Tile001.
		Assert.True(Wait(() => !SlotMachine.locked));
		EngineHost.Run(0.4f);
		Assert.NotEqual("Tile001", Slot.listLine[0]._items[0].name);
		Assert.True(Wait(() => !Slot.isRolling));
		for (int r = 0; r < 5; r++)
		{
			// After the stop, each reel's first item is Tile001 again, and items 2–4 show the
			// rolled symbols as two-digit sprite names, 128 units apart. For example, j = 1 sits
			// at y = -(1 + 2) × 128 = -384.
			Assert.Equal("Tile001", Slot.listLine[r]._items[0].name);
			for (int j = 0; j < 3; j++)
			{
				Tile tile = Slot.listLine[r]._items[j + 2];
				Assert.Equal(SlotMachine.RolledItem[r][j].ToString("00"), tile.shapeRenderer.spriteName);
				Assert.Equal(-(j + 2) * 128f, tile.transform.localPosition.y, 1);
			}
		}
		// The default bet is 5 lines × 100 = 500, so the win is the balance above 100,000 − 500 =
		// 99,500.
		long win = Me.Zen - 99500;
		Assert.True(win > 0);
		Assert.Equal(L("win_") + win.ToString("#,##0"), Slot.winLabel.text);
		Assert.Equal(AppUtils.FormatMoney(Me.Zen), Slot.MoneyLb.text);
		Assert.Equal(Me.Zen, Mine.Zen);
		Assert.True(Slot.highlightLine.gameObject.activeSelf);
		// The highlighted line's path point for reel 4 lines up horizontally with that reel's
		// first visible item.
		Assert.Equal(Slot.listLine[4]._items[2].transform.position.x, Slot.highlightLine.path[4].x, 1);
		Assert.Contains(Slot.listLine[0]._items.Skip(2).Take(3), t => t.choice.gameObject.activeSelf);
		Assert.True(Wait(() => !Slot.highlightLine.gameObject.activeSelf));
	}

	[Fact]
	public void SpinWithTooLittleMoneyIsRefusedWithoutARequest()
	{
		Join();
		// The client refuses this spin itself: the balance stays at 100,000 and the session at 0
		// after half a second, so no request went out.
		Click(Slot.btMaxBet);
		Click(Slot.btSpin);
		Assert.Equal(L("not_enough_zen_to_spin"), Toast);
		Assert.False(Slot.isRolling);
		Assert.True(Slot.btPlusLine.enabled);
		EngineHost.Run(0.5f);
		Assert.Equal(100000, Me.Zen);
		Assert.Equal(L("phien_") + 0, Slot.txPhienId.text);
	}

	[Fact]
	public void AutoRepeatsSpinsAndRollAgainStopsIt()
	{
		Join();
		// Auto runs on its own, and the wait holds until the third session is rolling and its
		// reply has unlocked the machine.
		Click(Slot.btSelectAutos[0]);
		Assert.True(Slot.btSelectAutos[0].GetComponent<UIToggle>().value);
		Click(Slot.btSpin);
		Assert.Equal(L("stop"), Slot.btSpin.GetComponent<UILabel>().text);
		Assert.True(Wait(() => Slot.phienId == 3 && Slot.isRolling && !SlotMachine.locked));
		// Clicking spin during auto only ends auto and resets the toggle. The running spin
		// completes, and no new session starts within 8 seconds.
		Click(Slot.btSpin);
		Assert.False(Slot.isAuto);
		Assert.Equal(L("spin"), Slot.btSpin.GetComponent<UILabel>().text);
		Assert.False(Slot.btSelectAutos[0].GetComponent<UIToggle>().value);
		EngineHost.Run(8f, 0.05f);
		Assert.Equal(3, Slot.phienId);
		Assert.Equal(AppUtils.FormatMoney(Me.Zen), Slot.MoneyLb.text);
	}

	// Another player on a raw connection: logs in (tag 1), joins the slot machine and spins 5 lines at 100 Zen.
	static TcpClient OtherPlayerSpins()
	{
		// Raw messages carry their tag as a parameter: key 100 for the login, and key 103 next to
		// the game code in key 102 for the slot requests.
		TcpClient client = new TcpClient("127.0.0.1", World.Server.Port);
		Stream s = client.GetStream();
		Send(s, 200, new Dictionary<byte, object> { { 100, 1 }, { 1, 0 }, { 2, "other" }, { 3, null }, { 5, "pw" } });
		Send(s, 101, new Dictionary<byte, object> { { 102, Slot.Code }, { 103, 301 } });
		Send(s, 101, new Dictionary<byte, object> { { 102, Slot.Code }, { 103, 1 }, { 1, 0 }, { 2, 5 }, { 3, 1 }, { 4, 0 }, { 5, 0 } });
		return client;
	}

	// The Photon stand-in's own codec (the server links the same file, so the name alone is ambiguous here).
	static void Send(Stream s, byte code, Dictionary<byte, object> p)
	{
		// The message type is found by name in PhotonNetwork's assembly. Its Code and Parameters
		// fields are set, and then the static WireCodec.Write puts it on the stream.
		Type message = typeof(PhotonNetwork).Assembly.GetType("ExitGames.Client.Photon.Wire.WireMessage");
		object m = Activator.CreateInstance(message);
		message.GetField("Code").SetValue(m, code);
		message.GetField("Parameters").SetValue(m, p);
		message.Assembly.GetType("ExitGames.Client.Photon.Wire.WireCodec").GetMethod("Write").Invoke(null, new object[] { s, m });
	}

	[Fact]
	public void PoolUpdatesCurrencySwitchErrorsAndServerMessages()
	{
		// With a pool of 500, the other player's 5 × 100 = 500 spin is expected to grow the pool
		// to 505. Disposing the client closes that connection.
		Join(jackpotSeed: 500);
		using (TcpClient other = OtherPlayerSpins())
		{
			Assert.True(World.RunUntil(() => Slot.txQuyThuong.text == "505"));
		}
		// The gold pool stays at 500 because only Zen was bet, and switching back shows 505 again.
		Click(Slot.sprTypeMoney);
		Assert.True(World.RunUntil(() => Slot.sprTypeMoney.spriteName == "gold"));
		Assert.Equal("gold", Slot.PrizeMoneyIcon.spriteName);
		Assert.Equal("500", Slot.txQuyThuong.text);
		Assert.Equal(TypeMoney.Gold, Slot.typeMoneyRoll);
		Click(Slot.sprTypeMoney);
		Assert.True(World.RunUntil(() => Slot.sprTypeMoney.spriteName == "zen1"));
		Assert.Equal("505", Slot.txQuyThuong.text);

		// The bonus spin leaves chests to open, so the server refuses a further RollRequest with a
		// toast, leaving the machine unlocked and not rolling.
		Slot.SelectBonus1();
		Spin();
		Slot.RollRequest();
		Assert.True(World.RunUntil(() => Toast == "Bạn còn lượt mở rương thưởng"));
		Assert.False(SlotMachine.locked);
		Assert.False(Slot.isRolling);
	}

	[Fact]
	public void TheServerRefusesASpinItsBalanceCannotPay()
	{
		Join();
		// Only the server balance drops to 400, below the 500 bet, so the request goes out and the
		// refusal toast comes from the server, which charges nothing.
		Me.Zen = 400;
		Click(Slot.btSpin);
		Assert.True(World.RunUntil(() => Toast == "Bạn không đủ Zen để quay"));
		Assert.False(Slot.isRolling);
		Assert.True(Slot.btPlusLine.enabled);
		Assert.Equal(400, Me.Zen);
	}

	[Fact]
	public void HistoryRankingAndJackpotWinnersComeFromTheirButtons()
	{
		Join(seed: 6);
		Spin();
		long win = Me.Zen - 99500;
		HistorySlotMachine history = Slot.history.GetComponent<HistorySlotMachine>();
		history.show();
		Assert.True(World.RunUntil(() => Slot.listItemHistory.Count == 1));
		// The history row holds session 1, the account id and name, the 500 bet, and the win in
		// short money format.
		Assert.Equal(new[] { "1", Me.Id.ToString(), "slot", "500", AppUtils.FormatMoney(win, true) }, Slot.listItemHistory[0].listItemLabel.Select(l => l.text));
		Assert.False(history.TabZen.isEnabled);
		Click(history.TabGold);
		// The Zen tab is the current one and is disabled; the gold tab has no rows because nothing
		// was bet in gold.
		Assert.True(World.RunUntil(() => !Slot.listItemHistory[0].gameObject.activeSelf));
		history.onCloseHistory();

		Slot.slotRanking.show();
		Assert.True(World.RunUntil(() => Slot.slotRanking.Grid.transform.childCount == 1));
		RankingItem first = Slot.slotRanking.Grid.GetComponentInChildren<RankingItem>();
		Assert.Equal(new[] { "1", "slot", AppUtils.FormatMoney(win, true) }, new[] { first.rankLabel.text, first.nameLabel.text, first.moneyLabel.text });
		Slot.slotRanking.closeRanking();

		Slot.ShowJpHistory();
		Assert.True(Slot.historyJackPot.gameObject.activeSelf);
		Assert.False(Slot.historyJackPot.TabZen.isEnabled);
		Assert.True(World.RunUntil(() => !GameController.Instance.Loading.activeSelf));
		// No jackpot was won in this World, so the winners list shows no rows once loading ends.
		Assert.Equal(0, Slot.historyJackPot.Grid.transform.childCount);
	}

	[Fact]
	public void InfoPagesSlideAndWrapAndGoBack()
	{
		Join();
		InfoSlotMachine info = Slot.GetComponentInChildren<InfoSlotMachine>(true);
		info.showInfo();
		Assert.True(info.listPage[0].activeSelf);
		Assert.False(info.listPage[1].activeSelf);
		Assert.False(Slot.cameraEffectLine.gameObject.activeSelf);
		// Pages are 1250 units apart. Right moves page 1 to 0 and page 0 to -1250, and two lefts
		// from page 1 wrap past page 0 to page 3, leaving page 0 at +1250.
		info.btRight();
		EngineHost.Run(0.6f);
		Assert.Equal(0f, info.listPage[1].transform.localPosition.x);
		Assert.Equal(-1250f, info.listPage[0].transform.localPosition.x);
		info.btLeft();
		info.btLeft();
		EngineHost.Run(0.6f);
		Assert.Equal(0f, info.listPage[3].transform.localPosition.x);
		Assert.Equal(1250f, info.listPage[0].transform.localPosition.x);
		info.GotoMainGame();
		Assert.False(info.gameObject.activeSelf);
		Assert.True(Slot.cameraEffectLine.gameObject.activeSelf);
		// Reopened, the arrows start again from page 0.
		info.showInfo();
		info.btRight();
		EngineHost.Run(0.6f);
		Assert.Equal(0f, info.listPage[1].transform.localPosition.x);
	}

	[Fact]
	public void ABonusSpinOpensTheChestGameAndItsLastOpenPays()
	{
		Join();
		// SelectBonus1 makes the next spin a bonus. The popup then offers the chest game, and OK
		// swaps it in for the main game.
		Slot.SelectBonus1();
		Spin();
		Slot.SelectBonus4();
		OkPopup("SlotMachine " + L("can_play_mini_game"));
		Assert.True(Chests.gameObject.activeSelf);
		Assert.False(Slot.objGameMain.activeSelf);
		// The chest game starts with three opens and every chest closed.
		Assert.Equal("Số lần mở : 3", Chests.txSolanMoHom.text);
		Assert.All(Chests.listSprHom, s => Assert.Equal("homdong", s.spriteName));
		// A create reply that lists no chest to reset.
		Chests.createMiniSlotMachine(new ExitGames.Client.Photon.OperationResponse { Parameters = new Dictionary<byte, object> {
			{ 1, true }, { 2, Chests.phienId }, { 3, Chests.soLanMo }, { 4, Chests.tongThuong }, { 5, (long)Chests.NhanGiaiThuong }, { 6, new int[0] }, { 7, new int[0] } } });
		Click(Chests.listHom[0]);
		Assert.True(World.RunUntil(() => Chests.statusBox[0]));
		string left = Chests.txSolanMoHom.text;
		// Shown again, the chests are as the server's create reply has them.
		Chests.btShowMiniSlotMachine();
		Assert.True(World.RunUntil(() => Chests.statusBox[0] && Chests.txSolanMoHom.text == left));
		Assert.Equal("hommo", Chests.listSprHom[0].spriteName);
		// Opens chests in order until no opens remain. Each open either uses one or, as the opens
		// + 2 case shows, grants three while using one.
		for (int i = 1; Chests.soLanMo > 0; i++)
		{
			int opens = Chests.soLanMo;
			Click(Chests.listHom[i]);
			Assert.True(World.RunUntil(() => Chests.statusBox[i]));
			Assert.Equal("hommo", Chests.listSprHom[i].spriteName);
			Assert.True(Chests.listHom[i].GetComponent<Box>().sprValueThuong.gameObject.activeSelf);
			Assert.True(Chests.soLanMo == opens - 1 || Chests.soLanMo == opens + 2);
		}
		// The payout is the chest total times NhanGiaiThuong, and the closing popup shows it
		// followed by Zen.
		long reward = Chests.tongThuong * (long)Chests.NhanGiaiThuong;
		OkPopup(L("congrate_to_get") + reward + " Zen");
		Assert.True(World.RunUntil(() => Slot.objGameMain.activeSelf && !Chests.gameObject.activeSelf));
		Assert.Equal(Me.Zen, Mine.Zen);
		Assert.Equal(AppUtils.FormatMoney(Me.Zen), Slot.MoneyLb.text);
	}

	[Fact]
	public void ClosingDuringAutoMovesThePanelAwaySpinsGoOnAndAJoinBringsItBack()
	{
		Join();
		Click(Slot.btSelectAutos[0]);
		Click(Slot.btSpin);
		// Closing during auto keeps the object active but parks it at (10000, 10000) and hides the
		// line camera and the mark. Auto keeps spinning until session 3.
		Slot.btCloseSlotMachine();
		Assert.True(Slot.gameObject.activeSelf);
		Assert.Equal(new Vector3(10000, 10000, 0), Slot.transform.localPosition);
		Assert.False(Slot.cameraEffectLine.gameObject.activeSelf);
		Assert.False(PanelMiniGame.Instance.Mark.activeSelf);
		Assert.True(Wait(() => Slot.phienId == 3 && Slot.isRolling && !SlotMachine.locked));
		MiniGameManager.JoinGameRequest(GameCode.SLOT_MACHINE);
		// A join brings the panel back to the origin and turns auto off. Closing it again then
		// really hides it and stops the rolling.
		Assert.True(World.RunUntil(() => Slot.transform.localPosition.Equals(Vector3.zero)));
		Assert.True(Slot.cameraEffectLine.gameObject.activeSelf);
		Assert.False(Slot.isAuto);
		Slot.btCloseSlotMachine();
		Assert.False(Slot.gameObject.activeSelf);
		Assert.False(Slot.isRolling);
	}

	[Fact]
	public void LinesWrapBetween5And50AndTheBetThroughItsSteps()
	{
		Join();
		// Lines wrap between 5 and 50, and the bet wraps between 100 and 10,000.
		Click(Slot.btMinusLine);
		Assert.Equal(L("line_") + 50, Slot.lanesLabel.text);
		Click(Slot.btPlusLine);
		Assert.Equal(L("line_") + 5, Slot.lanesLabel.text);
		Click(Slot.btMinusBet);
		Assert.Equal(L("bet_") + (10000).ToString("#,##0"), Slot.lineBetLabel.text);
		Click(Slot.btPlusBet);
		Assert.Equal(L("bet_") + 100, Slot.lineBetLabel.text);
	}

	[Fact]
	public void ScattersGiveFreeSpinsCountedWithTheSpinPlayedAndTheirEndShowsTheTotal()
	{
		Join();
		Slot.SelectScactter1();
		Spin();
		// The scatter spin grants 5 free rounds, and lines are locked while free rounds remain.
		Assert.Equal(L("free_round_") + 5, Slot.txFreeRoll.text);
		Assert.EndsWith(" +5 Free", Slot.listItemTextPlus.Last().GetComponent<UILabel>().text);
		Assert.False(Slot.btPlusLine.enabled);
		long zen = Me.Zen;
		Spin();
		// The next free spin uses one round and grants 5 more (5 − 1 + 5 = 9), and it costs no
		// balance.
		Assert.Equal(L("free_round_") + 9, Slot.txFreeRoll.text);
		Assert.EndsWith(" +5 Free", Slot.listItemTextPlus.Last(t => t.activeSelf).GetComponent<UILabel>().text);
		Assert.True(Me.Zen >= zen);
		Slot.SelectScactter4();
		// Plays out the free rounds, waiting before each spin for the previous highlight to clear.
		while (Slot.freeRoll > 0)
		{
			Assert.True(Wait(() => !Slot.highlightLine.gameObject.activeSelf));
			Spin();
		}
		OkPopup("SlotMachine " + L("free_spin_result") + Slot.totalWinEndFree + " ");
		Assert.True(Slot.btPlusLine.enabled);
	}

	[Fact]
	public void AutoStopsAtItsCount()
	{
		// With seed 2, the first auto choice stops by itself after 25 sessions, and three more
		// seconds start none.
		Join(seed: 2);
		Click(Slot.btSelectAutos[0]);
		Click(Slot.btSpin);
		Assert.True(Wait(() => !Slot.isAuto));
		EngineHost.Run(3f, 0.05f);
		Assert.Equal(25, Slot.phienId);
		Assert.Equal(L("spin"), Slot.btSpin.GetComponent<UILabel>().text);
		Assert.Equal(L("phien_") + 25, Slot.txPhienId.text);
	}

	[Fact]
	public void AJoinWithAPendingBonusReopensTheChestsOpenedSoFar()
	{
		Join();
		Slot.SelectBonus1();
		Spin();
		OkPopup("SlotMachine " + L("can_play_mini_game"));
		// Chest 5 is opened, then the game is closed and rejoined. The server's state reopens the
		// chests with chest 5 showing its value, chest 4 closed, and session 1.
		Click(Chests.listHom[5]);
		Assert.True(World.RunUntil(() => Chests.statusBox[5]));
		string value = Chests.listHom[5].GetComponent<Box>().sprValueThuong.text;
		Slot.btCloseSlotMachine();
		MiniGameManager.JoinGameRequest(GameCode.SLOT_MACHINE);
		Assert.True(World.RunUntil(() => Slot.gameObject.activeSelf && Chests.gameObject.activeSelf));
		Assert.False(Slot.objGameMain.activeSelf);
		Assert.Equal("hommo", Chests.listSprHom[5].spriteName);
		Assert.Equal(value, Chests.listHom[5].GetComponent<Box>().sprValueThuong.text);
		Assert.Equal("homdong", Chests.listSprHom[4].spriteName);
		Assert.Equal(L("phien_") + 1, Chests.PhienId.text);
	}

	[Fact]
	public void AutoPlayOpensTheChestsItselfAndReturnsToTheSlot()
	{
		Join();
		// With AutoPlayMiniSlotMachine set, the bonus opens the chests with no popup, opens at
		// least one, and returns to the slot with auto still on at session 2.
		Slot.AutoPlayMiniSlotMachine = true;
		Slot.SelectBonus1();
		Click(Slot.btSelectAutos[4]);
		Click(Slot.btSpin);
		Slot.SelectBonus4();
		Assert.True(Wait(() => Chests.gameObject.activeSelf));
		Assert.False(Popup.gameObject.activeSelf);
		Assert.True(Wait(() => Slot.objGameMain.activeSelf && Slot.phienId == 2));
		Assert.Contains(true, Chests.statusBox);
		Assert.True(Slot.isAuto);
	}

	[Fact]
	public void BtLeftSlidesTheOutgoingPageAlongItsOwnRow()
	{
		Join();
		InfoSlotMachine info = Slot.GetComponentInChildren<InfoSlotMachine>(true);
		info.showInfo();
		// Page 3 is placed at y = 40. The btLeft slide keeps each page's own y, so page 0 stays at
		// 0 and page 3 at 40.
		info.listPage[3].transform.localPosition = new Vector3(10000, 40, 0);
		info.btLeft();
		EngineHost.Run(0.2f);
		Assert.Equal(0f, info.listPage[0].transform.localPosition.y);
		Assert.Equal(40f, info.listPage[3].transform.localPosition.y);
	}
}
