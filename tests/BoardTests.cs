/*
 * Exercises board screens end to end: World starts a local game server and the client, logs the
 * own account in, and Open adds Bot players that connect over raw TCP and quick-play before the
 * client quick-plays into the same board. Assertions then read the client's board and
 * general-controls singletons, while World.Server exposes the server's accounts and boards for
 * cross-checks. Most tests call World.Stop at the end. Tests that only need the engine call Engine
 * instead, which resets EngineHost and gives it a fresh PlayerPrefs file, and then build
 * components with Scene.Make.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

public class BoardTests
{
	// MessageTag values (the src class and the server's linked copy share the name).
	internal const int Login = 1, Play = 12, Exit = 15, Ready = 17, Setting = 23, Chat = 24, Move = 25;

	/// <summary>
	/// Read on every use, so it follows whichever board is open and is null after the client leaves
	/// one, as the idle-kick test expects.
	/// </summary>
	static BaseBoardController Board { get { return GameController.Instance.CurrentBoard; } }

	static GeneralBoardController General { get { return GeneralBoardController.GetInstance(); } }

	/// <summary>
	/// Indexes the client's seat list, which is rotated so that index 0 is always the own seat,
	/// whatever the server position.
	/// </summary>
	static BasePlayerController Slot(int i) { return Board.ListPlayers[i]; }

	/// <summary>
	/// A second player: a plain connection to the server stand-in that logs in and quick-plays. The
	/// wire codec is reached by reflection, as both the stand-ins and the server hold a copy.
	/// </summary>
	internal sealed class Bot : IDisposable
	{
		/// <summary>
		/// The field initializer connects before the constructor body runs, so the Login message
		/// already has an open stream; the port comes from the running server, so World.Start must
		/// have been called first.
		/// </summary>
		readonly TcpClient client = new TcpClient("127.0.0.1", World.Server.Port);

		public readonly string Name;

		public Bot(string name, GameCode game)
		{
			Name = name;
			// Login and then Play go out in that order on one stream. This call builds {100: 1, 1:
			// 0, 2: name, 3: name, 5: "pw"} before encoding.
			Send(Login, 1, 0, 2, name, 3, name, 5, "pw");
			Send(Play, 1, (int)game, 2, (int)TypeMoney.Zen);
		}

		/// <summary>
		/// Looked up through the server's accounts by name, so it only works once the server has
		/// handled this bot's login.
		/// </summary>
		public int Id { get { return World.Server.Accounts[Name].Id; } }

		public void Send(int tag, params object[] keysAndValues)
		{
			// Key 100 carries the message tag, and a pair that also uses key 100 would overwrite
			// it.
			Dictionary<byte, object> p = new Dictionary<byte, object> { { 100, tag } };
			for (int i = 0; i < keysAndValues.Length; i += 2)
			{
				// Keys are unboxed as int, so a key passed as a byte or a long throws
				// InvalidCastException, and an odd number of arguments throws on i + 1. Values go
				// through untouched, which is why callers pass 1000L when they want a long.
				p[(byte)(int)keysAndValues[i]] = keysAndValues[i + 1];
			}
			// The codec types are found by name in the assembly that defines PhotonNetwork, and
			// dynamic lets the test set Code and Parameters without referencing the type at
			// compile time.
			Assembly wire = typeof(PhotonNetwork).Assembly;
			dynamic m = Activator.CreateInstance(wire.GetType("ExitGames.Client.Photon.Wire.WireMessage"));
			m.Code = (byte)200;
			m.Parameters = p;
			wire.GetType("ExitGames.Client.Photon.Wire.WireCodec").GetMethod("Write").Invoke(null, new object[] { client.GetStream(), m });
		}

		public void Dispose() { client.Close(); }
	}

	/// <summary>
	/// Steps the engine until the condition holds or 30 seconds pass and returns false on timeout.
	/// Only calls wrapped in Assert.True fail the test when the wait runs out.
	/// </summary>
	static bool Wait(Func<bool> condition) { return World.RunUntil(condition, 30f); }

	/// <summary>
	/// Logged in as "an", the board of game opened by quick play (after the bots, who sit first).
	/// </summary>
	internal static Bot[] Open(GameCode game, ServerOptions options, params string[] bots)
	{
		World.Start(options);
		Assert.True(World.Login("an", "pw"));
		// Bots are created before the client asks to play, so they sit first and the own account
		// comes last in server order.
		Bot[] others = bots.Select(name => new Bot(name, game)).ToArray();
		// Waits until the server shows every bot seated, so the client's quick play lands on the
		// board they share.
		Wait(() => World.Server.Boards.Sum(b => b.Seated.Count()) == bots.Length);
		// onPlayZenClick reads CurrentGameId, so it has to be set first; with no game chosen the
		// lobby only shows a prompt, as QuickPlayNeedsAChosenGame shows.
		GameController.CurrentGameId = game;
		GameController.Instance.PanelGeneral.onPlayZenClick();
		// The board can exist before it is shown or before the own player is in its list, so all
		// three conditions are awaited.
		Assert.True(Wait(() => Board != null && Board.gameObject.activeSelf && Board.getPlayerById(Mine.Id) != null));
		return others;
	}

	[Fact]
	public void SnapshotSeatsTheOwnPlayerFirstWithOwnerBetAndJackpot()
	{
		using Bot bot = Open(GameCode.BA_CAY, null, "binh")[0];
		Assert.Equal(Mine.Id, Slot(0).Id);
		Assert.Equal("an", Slot(0).lblName.text);
		// The bot sat first, and after rotation it lands in the last slot, 5, while the own seat
		// is moved to slot 0.
		Assert.Equal(bot.Id, Slot(5).Id);
		Assert.Equal("binh", Slot(5).lblName.text);
		// Only the first sitter holds the owner mark here; slot 1 stays empty, so its info panel
		// is hidden.
		Assert.True(Slot(5).iconOwner.activeSelf);
		Assert.False(Slot(0).iconOwner.activeSelf);
		Assert.False(Slot(1).Info.activeSelf);
		Assert.Equal("Cược 100", General.lblBet.text);
		Assert.Equal("Ba Cây", General.lblGameName.text);
		Assert.False(General.lblViewing.activeSelf);
		// The jackpot label is found by child name, so renaming that child breaks this lookup.
		Assert.Equal("500K", General.Jackpot.transform.FindChild("txtJackPot").GetComponent<UILabel>().text);
		Assert.True(General.btnReady.activeSelf);
		World.Stop();
	}

	static void Engine()
	{
		// Reset clears engine state between tests, and the Guid in the file name keeps PlayerPrefs
		// from being shared with any other run.
		EngineHost.Reset();
		EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "unity-stand-in", "boards-" + Guid.NewGuid().ToString("N") + ".json");
	}

	static void Run(float seconds) { EngineHost.Run(seconds); }

	[Fact]
	public void AnotherPlayerFillsASeatThenLeavesItEmpty()
	{
		// Opened with no bots, so the own player sits first and the bot joining afterwards is
		// expected in slot 1.
		Open(GameCode.BA_CAY, null);
		using Bot bot = new Bot("binh", GameCode.BA_CAY);
		Assert.True(Wait(() => Slot(1).lblName.text == "binh"));
		Assert.True(Slot(1).Info.activeSelf);
		Assert.Equal(bot.Id, Slot(1).Id);
		bot.Send(Exit, 1, true, 2, false);
		Assert.True(Wait(() => !Slot(1).Info.activeSelf));
		// An emptied slot is expected to go back to Id -1, the same value that marks an empty seat
		// in the tutorial test.
		Assert.Equal(-1, Slot(1).Id);
		World.Stop();
	}

	[Fact]
	public void ReadyClickShowsTheReadyMark()
	{
		using Bot bot = Open(GameCode.BA_CAY, null, "binh")[0];
		UICamera.Click(General.btnReady);
		// The ready button hides at once on click, while the ready mark only appears after the
		// server answers, hence the wait.
		Assert.False(General.btnReady.activeSelf);
		Assert.True(Wait(() => Slot(0).iconReady.activeSelf));
		Assert.True(Slot(0).Ready);
		Assert.False(Slot(5).iconReady.activeSelf);
		World.Stop();
	}

	[Fact]
	public void NewOwnerAloneMarkedWithTheIconScaling()
	{
		using Bot bot = Open(GameCode.BA_CAY, null, "binh")[0];
		// The bot sat first and owns the board; its Exit is expected to pass ownership to the only
		// player left.
		Assert.False(Mine.IsBoardOwner);
		bot.Send(Exit, 1, true, 2, false);
		Assert.True(Wait(() => Slot(0).iconOwner.activeSelf));
		Assert.True(Mine.IsBoardOwner);
		Assert.True(Slot(0).iconOwner.GetComponent<TweenScale>().enabled);
		// Exactly one slot may show the owner mark after the handover.
		Assert.Equal(1, Board.ListPlayers.Count(p => p.iconOwner.activeSelf));
		World.Stop();
	}

	[Fact]
	public void StartOnceAllAreReadyClearsMarksAndHidesPopups()
	{
		using Bot bot = Open(GameCode.BA_CAY, new ServerOptions { BoardRoundSeconds = 60 }, "binh")[0];
		GameController.Instance.PopupInviteToPlay.gameObject.SetActive(true);
		GameController.Instance.PopupSlider.gameObject.SetActive(true);
		UICamera.Click(General.btnReady);
		Assert.True(Wait(() => Slot(0).iconReady.activeSelf));
		// With only one player ready, the board stays FINISHED; the round starts only after the
		// bot's Ready.
		Assert.Equal(BoardStatus.FINISHED, Board.Status);
		bot.Send(Ready, 1, true);
		Assert.True(Wait(() => Board.Status == BoardStatus.PLAYING));
		Assert.False(Slot(0).iconReady.activeSelf);
		Assert.False(Slot(5).iconReady.activeSelf);
		Assert.Equal(PlayerStatus.PLAYING, Slot(5).Status);
		Assert.False(General.btnReady.activeSelf);
		Assert.False(GameController.Instance.PopupInviteToPlay.gameObject.activeSelf);
		Assert.False(GameController.Instance.PopupSlider.gameObject.activeSelf);
		World.Stop();
	}

	[Fact]
	public void EachGameEndsItsRoundWithSettledBalancesBackToFinished()
	{
		foreach (GameCode game in new[] { GameCode.BA_CAY, GameCode.TIEN_LEN_MIEN_NAM, GameCode.PHOM, GameCode.SAM, GameCode.XOC_DIA, GameCode.POKER, GameCode.CO_TUONG })
		{
			using Bot bot = Open(game, new ServerOptions { BoardRoundSeconds = 0.3, BoardJackpotStart = 0 }, "binh")[0];
			BasePlayerController other = Board.getPlayerById(bot.Id);
			// Poker is expected to start its round without any ready clicks.
			if (game != GameCode.POKER)
			{
				UICamera.Click(General.btnReady);
				bot.Send(Ready, 1, true);
			}
			Assert.True(Wait(() => Board.Status == BoardStatus.PLAYING));
			// In Co Tuong the round is ended by the bot leaving mid-game rather than by the round
			// timer.
			if (game == GameCode.CO_TUONG)
			{
				bot.Send(Exit, 1, true, 2, false);
			}
			// Each account starts with 100000 Zen, so any settled result shows up as a change from
			// that value.
			Assert.True(Wait(() => Mine.Zen != 100000));
			Account me = World.Server.Accounts["an"], them = World.Server.Accounts["binh"];
			Assert.Equal(me.Zen, Mine.Zen);
			// Whatever moves between the two players, the pair is expected to end 2 below its
			// combined starting 200000.
			Assert.Equal(200000 - 2, me.Zen + them.Zen);
			Assert.Equal(AppUtils.FormatMoney(me.Zen, true), Slot(0).lblBalance.text);
			Assert.Equal(AppUtils.FormatMoney(them.Zen, true), other.lblBalance.text);
			// Co Tuong hides the jackpot and leaves its label empty; Poker shows "0" and the other
			// games "2".
			Assert.Equal(game != GameCode.CO_TUONG, General.Jackpot.activeSelf);
			Assert.Equal(game == GameCode.CO_TUONG ? "" : game == GameCode.POKER ? "0" : "2", General.Jackpot.transform.FindChild("txtJackPot").GetComponent<UILabel>().text);
			Assert.True(Wait(() => Board.Status == BoardStatus.FINISHED));
			// After the round, every game except Poker offers the ready button again.
			Assert.Equal(game != GameCode.POKER, General.btnReady.activeSelf);
			World.Stop();
		}
	}

	[Fact]
	public void LeavingDuringARoundIsQueuedThenWithdrawn()
	{
		using Bot bot = Open(GameCode.BA_CAY, new ServerOptions { BoardRoundSeconds = 60 }, "binh")[0];
		// The cast fails at once if quick play opened a different board type.
		BaCayBoardController baCay = (BaCayBoardController)Board;
		UICamera.Click(General.btnReady);
		bot.Send(Ready, 1, true);
		Assert.True(Wait(() => Board.Status == BoardStatus.PLAYING));
		// AutoReady is switched on so the test can check that queuing a leave turns it off.
		baCay.AutoReady.value = true;
		UICamera.Click(General.btnBackBg.gameObject);
		// During a round the back button does not leave; it only queues the leave and marks the
		// button red.
		Assert.True(Wait(() => General.waitToQuit));
		Assert.Equal((Color)new Color32(255, 0, 0, 255), General.btnBackBg.color);
		Assert.Equal(Localization.Get("cancel"), PopupSettings.GetInstance().lblQuitBoard.text);
		Assert.False(baCay.AutoReady.value);
		UICamera.Click(General.btnBackBg.gameObject);
		Assert.True(Wait(() => !General.waitToQuit));
		Assert.Equal(Color.white, General.btnBackBg.color);
		Assert.Equal(Localization.Get("quit"), PopupSettings.GetInstance().lblQuitBoard.text);
		// After withdrawing, the client is expected to still be on the very same board object.
		Assert.Same(baCay, Board);
		World.Stop();
	}

	[Fact]
	public void OwnerChangesTheBetAndEveryoneMustReadyAgain()
	{
		using Bot bot = Open(GameCode.BA_CAY, null, "binh")[0];
		UICamera.Click(General.btnReady);
		Assert.True(Wait(() => Slot(0).iconReady.activeSelf));
		// The bot sat first and owns the board, so its bet change is accepted. The change is
		// expected to clear the own ready mark and show the ready button again.
		bot.Send(Setting, 1, (int)BoardSettingCode.BET, 2, 1000L);
		Assert.True(Wait(() => Board.Bet == 1000));
		Assert.False(Slot(0).iconReady.activeSelf);
		Assert.True(General.btnReady.activeSelf);
		bot.Send(Setting, 1, (int)BoardSettingCode.MAX_PLAYER, 2, 4L);
		Assert.True(Wait(() => Board.MaxPlayer == 4));
		World.Stop();
	}

	[Fact]
	public void ChatShowsInTheSendersBubbleForAWhile()
	{
		using Bot bot = Open(GameCode.BA_CAY, null, "binh")[0];
		bot.Send(Chat, 1, "xin chào");
		// The bot's chat shows in slot 5, its rotated seat.
		Assert.True(Wait(() => Slot(5).Chat.activeSelf));
		Assert.Equal("xin chào", Slot(5).lblChat.text);
		Assert.Contains("xin chào", World.Screen());
		// The bubble is expected to be hidden once 3.1 seconds have passed.
		EngineHost.Run(3.1f);
		Assert.False(Slot(5).Chat.activeSelf);
		World.Stop();
	}

	[Fact]
	public void SeatsRotateSoTheOwnSeatComesFirst()
	{
		Bot[] bots = Open(GameCode.TIEN_LEN_MIEN_NAM, null, "a", "b", "c");
		// Bots sit at server positions 0 to 2 and the own player at 3; the list starts at the own
		// seat and then wraps around to the bots in server order.
		Assert.Equal(new[] { "an", "a", "b", "c" }, Board.ListPlayers.Select(p => p.lblName.text).ToArray());
		Assert.Equal(3, Mine.ServerPosition);
		foreach (Bot bot in bots) bot.Dispose();
		World.Stop();
	}

	[Fact]
	public void JoiningDuringARoundViewsUntilItEnds()
	{
		// A one-second round lets the test watch a round start among the bots and then end while
		// the own player waits.
		World.Start(new ServerOptions { BoardRoundSeconds = 1 });
		Assert.True(World.Login("an", "pw"));
		using Bot a = new Bot("a", GameCode.SAM), b = new Bot("b", GameCode.SAM);
		a.Send(Ready, 1, true);
		b.Send(Ready, 1, true);
		// The two bots ready up without the own player, so a round starts before the client joins.
		Assert.True(Wait(() => World.Server.Boards.Any(x => x.Status == (int)BoardStatus.PLAYING)));
		GameController.CurrentGameId = GameCode.SAM;
		GameController.Instance.PanelGeneral.onPlayZenClick();
		Assert.True(Wait(() => Board != null && General.lblViewing.activeSelf));
		Assert.Contains("Đang xem", World.Screen());
		// A player who joins mid-round is expected to view, without a ready button, until the
		// round ends and its status becomes FINISHED.
		Assert.Equal(PlayerStatus.VIEWING, Slot(0).Status);
		Assert.False(General.btnReady.activeSelf);
		Assert.True(Wait(() => !General.lblViewing.activeSelf && General.btnReady.activeSelf));
		Assert.Equal(PlayerStatus.FINISHED, Mine.Status);
		World.Stop();
	}

	[Fact]
	public void IdleKickSendsTheNotReadyBackToTheGameList()
	{
		using Bot bot = Open(GameCode.BA_CAY, null, "binh")[0];
		float joined = Time.time;
		Assert.True(Wait(() => GameController.CurrentScreen == ScreenCode.LIST_GAMES));
		// A player who has not readied is expected to be sent back to the game list between 10 and
		// 10.5 seconds after joining.
		Assert.InRange(Time.time - joined, 10f, 10.5f);
		Assert.Null(Board);
		GameController.Instance.PanelGeneral.onPlayZenClick();
		Assert.True(Wait(() => Board != null && Board.getPlayerById(Mine.Id) != null));
		UICamera.Click(General.btnReady);
		// After Ready, the same 10.5 seconds pass and the board is expected to stay open.
		EngineHost.Run(10.5f);
		Assert.NotNull(Board);
		World.Stop();
	}

	[Fact]
	public void CardValuesDecodePerGame()
	{
		// Builds a card from a game and a raw value and reports rank and suit, so the same raw
		// value can be checked to decode differently in each game.
		Func<GameCode, int, string> card = (game, value) => { CCard c = new CCard(game, value, 0); return c.Rank + " " + c.Suit; };
		Assert.Equal("ACE DIAMOND", card(GameCode.BA_CAY, 100));
		Assert.Equal("ACE CLUB", card(GameCode.BA_CAY, 10));
		Assert.Equal("NINE DIAMOND", card(GameCode.BA_CAY, 36));
		Assert.Equal("THREE SPADE", card(GameCode.TIEN_LEN_MIEN_NAM, 0));
		Assert.Equal("TWO HEART", card(GameCode.TIEN_LEN_MIEN_NAM, 51));
		Assert.Equal("FOUR DIAMOND", card(GameCode.SAM, 6));
		Assert.Equal("ACE SPADE", card(GameCode.PHOM, 0));
		Assert.Equal("KING HEART", card(GameCode.PHOM, 51));
		Assert.Equal("ACE CLUB", card(GameCode.POKER, 49));
		Assert.Equal("TWO SPADE", card(GameCode.POKER, 0));
		Assert.Equal("ACE SPADE", card(GameCode.CO_TUONG, 30));
		// SpriteName is checked as well as Rank and Suit, for two games.
		Assert.Equal("3_spade", new CCard(GameCode.TIEN_LEN_MIEN_NAM, 0, 4).SpriteName);
		Assert.Equal("13_heart", new CCard(GameCode.PHOM, 51, 4).SpriteName);
	}

	[Fact]
	public void InviteHintThenStepsFollowTheRoundThenCancelMarksTheGameSeen()
	{
		Engine();
		// The own id is set to 7 so that the seated player matches it and the saved count is keyed
		// by "7".
		Mine.Id = 7;
		BaCayTutorial tutorial = Scene.Make<BaCayTutorial>(null);
		tutorial.Tutorials = Enumerable.Range(0, 6).Select(i => new GameObject("Step" + i)).ToArray();
		BasePlayerController seated = Scene.Make<BasePlayerController>(null), empty = Scene.Make<BasePlayerController>(null);
		seated.Id = 7;
		empty.Id = -1;
		// The list holds the own seat and an empty one (Id -1).
		tutorial.StartInviteTutorial(new[] { seated, empty }.ToList());
		Run(2.1f);
		// The invite hint is expected to be showing after 2.1 seconds, gone by about 4.1 seconds,
		// and followed by the cancel button and step 0.
		Assert.True(tutorial.InviteTutorial.activeSelf);
		Run(2f);
		Assert.False(tutorial.InviteTutorial.activeSelf);
		Assert.True(tutorial.CancelTut.activeSelf);
		Assert.True(tutorial.Tutorials[0].activeSelf);
		Run(6f);
		Assert.False(tutorial.Tutorials[0].activeSelf);
		// After step 0 ends, step 1 waits until IsStart is set instead of following on the timer.
		Assert.False(tutorial.Tutorials[1].activeSelf);
		tutorial.IsStart = true;
		Run(0.1f);
		Assert.True(tutorial.Tutorials[1].activeSelf);
		tutorial.Cancel();
		Assert.False(tutorial.Tutorials[1].activeSelf);
		Assert.False(tutorial.CancelTut.activeSelf);
		// Cancel is expected to save a count of "1" in the JSON under "@TutCount", keyed by player
		// id and then game name, and that saved count stops the tutorial from being offered again.
		Assert.Equal("1", SimpleJSON.JSON.Parse(PlayerPrefs.GetString("@TutCount"))["7"]["BA_CAY"].Value);
		Assert.False(Tutorial.CanPlayTutorial(GameCode.BA_CAY));
	}

	[Fact]
	public void ChipsFallShowTheValueThenFlyToTheWinner()
	{
		Engine();
		Scene.Make<SoundController>(null);
		// A SoundController is made first, so that one exists while the chip effect plays.
		ChipEffect chips = Scene.Make<ChipEffect>(null);
		for (int i = 0; i < 4; i++)
		{
			UISprite chip = Scene.Make<UISprite>(chips.gameObject, "Chip" + i);
			// Each chip gets two disabled TweenPosition components before it joins ListChips.
			chip.gameObject.AddComponent<TweenPosition>().enabled = false;
			chip.gameObject.AddComponent<TweenPosition>().enabled = false;
			chips.ListChips.Add(chip);
		}
		// Betting 12500 is expected to read "12,5K", with a comma as the decimal mark.
		chips.onBet(0, 12500, true, new Vector3(10, 20, 0));
		Assert.Equal("12,5K", chips.lblValue.text);
		Assert.True(chips.PanelValue.activeSelf);
		Run(1.05f);
		// After about one second the chips are expected to have settled at their table places and
		// the effect at the given world position.
		Assert.Equal(new Vector3(-78, 8, 0), chips.ListChips[2].transform.localPosition);
		Assert.Equal(new Vector3(10, 20, 0), chips.transform.position);

		// The result hides the value panel, flies the chips to the second point, and deactivates
		// the effect shortly after they arrive.
		chips.onSetResult(new Vector3(0, 0, 0), new Vector3(300, -100, 0));
		Assert.False(chips.PanelValue.activeSelf);
		Run(2f);
		Assert.Equal(new Vector3(300, -100, 0), chips.ListChips[0].transform.position);
		Run(0.3f);
		Assert.False(chips.gameObject.activeSelf);
	}

	[Fact]
	public void SliderRoundsMapsIntoRangeAcceptsAndCloses()
	{
		Engine();
		CSlider slider = Scene.Make<CSlider>(null);
		// The change handler is added by hand because nothing else wires it up here.
		EventDelegate.Add(slider.Slider.onChange, slider.onSliderChange);
		long accepted = 0;
		slider.show(1000, 5000, 2345, v => accepted = v);
		// 2345 shows as "2,3K", and 0.325 is (2300 - 1000) / (5000 - 1000), so the value is
		// expected to come down to 2300 before it is placed in range.
		Assert.Equal("2,3K", slider.lblValue.text);
		Assert.Equal(0.325f, slider.Slider.value, 3);
		slider.Slider.value = 0.5f;
		// 0.5 of the range 1000 to 5000 gives 3000, shown as "3K" and handed to the callback on
		// accept.
		Assert.Equal("3K", slider.lblValue.text);
		slider.onAcceptClick();
		Assert.Equal(3000, accepted);
		Assert.False(slider.gameObject.activeSelf);

		slider.show(1000, 1000, 1000, v => accepted = v);
		// With min equal to max, the slider is expected to sit at 1.
		Assert.Equal(1f, slider.Slider.value);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Tick();
		Assert.False(slider.gameObject.activeSelf);
		// Escape closes the slider without calling the callback, so accepted keeps the earlier
		// 3000.
		Assert.Equal(3000, accepted);
	}

	[Fact]
	public void ButtonLookFollowsEnable()
	{
		Engine();
		GameObject go = new GameObject("Button");
		// The object stays inactive until both fields are set, so the look's activation code sees
		// a complete button.
		go.SetActive(false);
		UIButton button = go.AddComponent<UIButton>();
		CButton look = go.AddComponent<CButton>();
		look.Background = Scene.Make<UISprite>(go);
		look.lblTitle = Scene.Make<UILabel>(go);
		go.SetActive(true);
		Assert.Equal(UILabel.Effect.Outline, look.lblTitle.effectStyle);
		// Disabling greys the background and title, drops the outline, and turns off the UIButton
		// on the same object.
		look.setEnable(false);
		Assert.False(button.isEnabled);
		Assert.Equal((Color)new Color32(120, 120, 120, 255), look.Background.color);
		Assert.Equal((Color)new Color32(36, 36, 36, 255), look.lblTitle.color);
		Assert.Equal(UILabel.Effect.None, look.lblTitle.effectStyle);
		look.setEnable(true);
		Assert.True(button.isEnabled);
		Assert.Equal(Color.white, look.Background.color);
	}
}
