/*
 * Drives the lobby after a login through World: balance labels, the game grid and its clicks, the
 * game and mini-game panels, board lists, quick play before and after login, the back button, the
 * shop, popups, mail marks and the in-board mini-game panel. Several tests change the server's
 * game list or options through the value World.Start returns before logging in, and each test ends
 * with World.Stop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	static PanelGeneral Lobby
	{
		get { return GameController.Instance.PanelGeneral; }
	}

	static GameObject Item(GameCode game)
	{
		// First throws if no item in the grid has that game id.
		return Lobby.Grid.GetComponentsInChildren<GameItem>().First(item => item.GameId == game).gameObject;
	}

	[Fact]
	public void BalanceChangesShowFormatted()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		Mine.Zen = 1234567;
		Mine.Gold = 2500;
		// Setting the balances is expected to update the lobby labels, with dots grouping
		// thousands.
		Assert.Equal("1.234.567", Lobby.lblBalanceZen.text);
		Assert.Equal("2.500", Lobby.lblBalanceCoin.text);
		World.Stop();
	}

	[Fact]
	public void GameListBySortAndItsClicks()
	{
		// Start returns the server, so a game can be switched off before the login loads the list.
		World.Start().Games[2].Active = false;
		Assert.True(World.Login("nam", "123"));
		Assert.Equal(10, Lobby.Grid.transform.childCount);
		// Item positions show the sort order: Co Tuong is placed before Tai Xiu and Ba Cay before
		// Phom.
		Assert.True(Item(GameCode.CO_TUONG).transform.localPosition.x < Item(GameCode.TAI_XIU).transform.localPosition.x);
		Assert.True(Item(GameCode.BA_CAY).transform.localPosition.x < Item(GameCode.PHOM).transform.localPosition.x);
		UICamera.Click(Item(GameCode.PHOM));
		Assert.Contains(Config.GetText("TXT_GAME_IN_DEVERLOPING"), World.Screen());
		UICamera.Click(Item(GameCode.BA_CAY));
		// Picking a card game shows the loading cover until the board list arrives.
		Assert.True(GameController.Instance.Loading.activeSelf);
		Assert.True(World.RunUntil(() => GameController.Instance.PanelListBoard.gameObject.activeSelf));
		Assert.Equal(GameCode.BA_CAY, GameController.CurrentGameId);
		UICamera.Click(Item(GameCode.TAI_XIU));
		// A mini-game item opens its own window instead of a board list.
		Assert.True(World.RunUntil(() => MiniGameManager.Instance.TaiXiu.gameObject.activeSelf));
		World.Stop();
	}

	[Fact]
	public void GameAndMiniGamePanels()
	{
		// Reversing the server list puts Co Tuong first in the panel, as the next click shows.
		World.Start().Games.Reverse();
		Assert.True(World.Login("nam", "123"));
		PanelListGame panel = GameController.Instance.PanelListGame;
		panel.show();
		GameItem[] items = panel.ListGameArea.GetComponentsInChildren<GameItem>();
		Assert.Equal(7, items.Length);
		UICamera.Click(items[0].gameObject);
		Assert.True(World.RunUntil(() => GameController.CurrentScreen == ScreenCode.LIST_BOARDS));
		Assert.Equal(GameCode.CO_TUONG, GameController.CurrentGameId);
		// The game area is emptied so that only the items added by going back from the slot
		// machine are counted.
		Utils.cleanAllChilds(panel.ListGameArea);
		SlotMachine.Instance.onBackClick();
		Assert.True(Lobby.gameObject.activeSelf);
		Assert.Equal(new[] { "Tài Xỉu", "Tôm Cua Cá", "Slot" }, panel.ListGameArea.GetComponentsInChildren<GameItem>().Select(item => item.lblName.text));
		World.Stop();
	}

	[Fact]
	public void BoardListThenABoardOpens()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		MessageSender.MBoardListRequest(GameCode.TIEN_LEN_MIEN_NAM, RoomType.BINH_DAN, TypeMoney.Zen);
		Assert.True(World.RunUntil(() => GameController.CurrentScreen == ScreenCode.LIST_BOARDS));
		BoardItem[] boards = GameController.Instance.PanelListBoard.ListBoardArea.GetComponentsInChildren<BoardItem>();
		// The server is expected to offer four boards at 500 Zen, each with seats 0/4.
		Assert.Equal(4, boards.Length);
		Assert.Contains("500 Zen", World.Screen());
		Assert.Contains("0/4", World.Screen());
		// Opening a board from the list shows the loading cover and then hides the list once the
		// board opens.
		UICamera.Click(boards[1].gameObject);
		Assert.True(GameController.Instance.Loading.activeSelf);
		Assert.True(World.RunUntil(() => GameController.Instance.CurrentBoard != null && GameController.Instance.CurrentBoard.gameObject.activeSelf));
		Assert.Equal(GameCode.TIEN_LEN_MIEN_NAM, GameController.Instance.CurrentBoard.GameId);
		Assert.Equal(500, GameController.Instance.CurrentBoard.Bet);
		Assert.False(GameController.Instance.PanelListBoard.gameObject.activeSelf);
		World.Stop();
	}

	[Fact]
	public void QuickPlayNeedsAChosenGame()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		// With no game chosen, quick play only prompts and does not show the loading cover.
		Lobby.onPlayZenClick();
		Assert.Contains("Vui lòng chọn game", World.Screen());
		Assert.False(GameController.Instance.Loading.activeSelf);
		GameController.CurrentGameId = GameCode.SAM;
		Lobby.onPlayGoldClick();
		Assert.True(World.RunUntil(() => GameController.Instance.CurrentBoard != null));
		Assert.Equal(GameCode.SAM, GameController.Instance.CurrentBoard.GameId);
		// Quick play with Gold is expected to record Gold as the bet currency.
		Assert.Equal(TypeMoney.Gold, GameController.TypeMoneyBet);
		World.Stop();
	}

	[Fact]
	public void QuickPlayBeforeLoginIsReplayedAfterLogin()
	{
		World.Start();
		// Waits for the room connection without logging in, so the quick play below runs while
		// logged out.
		Assert.True(World.RunUntil(() => PhotonNetwork.room != null));
		GameController.Instance.setScreen(ScreenCode.LIST_GAMES);
		GameController.CurrentGameId = GameCode.BA_CAY;
		Lobby.onPlayZenClick();
		Assert.True(World.RunUntil(() => GameController.Instance.Toast.gameObject.activeSelf));
		Assert.Contains("Bạn chưa đăng nhập", World.Screen());
		Assert.True(World.Login("nam", "123"));
		// The quick play refused before login is expected to run by itself once the login
		// succeeds.
		Assert.True(World.RunUntil(() => GameController.Instance.CurrentBoard != null));
		Assert.Equal(GameCode.BA_CAY, GameController.Instance.CurrentBoard.GameId);
		World.Stop();
	}

	[Fact]
	public void BackGoesUpThenLogsOutOrQuits()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		GameController.Instance.setScreen(ScreenCode.LIST_BOARDS);
		// Back goes up one screen at a time: from the board list to the game list, then to a
		// logout question.
		Lobby.onBackClick();
		Assert.Equal(ScreenCode.LIST_GAMES, GameController.CurrentScreen);
		Lobby.onBackClick();
		Assert.Contains(Config.GetText("TXT_QUEST_LOGOUT"), World.Screen());
		GameController before = GameController.Instance;
		UICamera.Click(before.PopupConfirm.btnOk.gameObject);
		// Confirming logout replaces the GameController, so the test waits for a new instance
		// rather than reading the old one.
		Assert.True(World.RunUntil(() => GameController.Instance != before && GameController.Instance.PanelLogin.gameObject.activeSelf));
		Assert.False(GameController.IsLogin);

		GameController.Instance.setScreen(ScreenCode.LIST_GAMES);
		Lobby.onBackClick();
		// Logged out, back from the game list asks to quit instead, and confirming requests the
		// engine to quit.
		Assert.Contains(Config.GetText("TXT_QUEST_QUIT_GAME"), World.Screen());
		UICamera.Click(GameController.Instance.PopupConfirm.btnOk.gameObject);
		Assert.True(EngineHost.QuitRequested);
		World.Stop();
	}

	[Fact]
	public void ShopFollowsTheVersionConfig()
	{
		// The card top-up option is turned off before login, and the shop is then expected to send
		// the player to the Android app link.
		World.Start().Options.NapThe = false;
		Assert.True(World.Login("nam", "123"));
		// The version config may arrive late, so this wait is longer than the default.
		Assert.True(World.RunUntil(() => GameController.GetVersionConfig() != null, 60));
		Lobby.onShopClick();
		UICamera.Click(GameController.Instance.PopupConfirm2.btnOk.gameObject);
		Assert.Equal(Const.MainAndroidVersionLink, EngineHost.LastOpenedUrl);
		Lobby.OnBuyZen();
		Assert.True(Lobby.ShopPanel.gameObject.activeSelf);
		Lobby.earnMoneyClick();
		Assert.True(GameController.Instance.PopupCashOut.gameObject.activeSelf);
		// Without a login, the earn-money button goes to the login screen instead of the cash-out
		// popup.
		GameController.IsLogin = false;
		Lobby.earnMoneyClick();
		Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
		World.Stop();
	}

	[Fact]
	public void PopupsNewsAndToasts()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		Lobby.onUserInfosClick();
		// The user-info popup is expected to show the account's id.
		Assert.Contains("ID: 1", World.Screen());
		Lobby.onSettingClick();
		Lobby.onRankingClick();
		Lobby.onGiftClick();
		Assert.True(GameController.Instance.PopupSettings.gameObject.activeSelf);
		Assert.True(GameController.Instance.PopupRankings.gameObject.activeSelf);
		Assert.True(GameController.Instance.PopupGift.gameObject.activeSelf);
		Lobby.onNewsClick();
		// The news popup opens only after its content arrives, so it is awaited.
		Assert.True(World.RunUntil(() => GameController.Instance.PopupNews.activeSelf));
		Assert.Contains("Chào mừng tân thủ", World.Screen());
		Lobby.onVipClick();
		Assert.Contains("Sắp ra mắt", World.Screen());
		World.Stop();
	}

	[Fact]
	public void MailMarkAndBonusLight()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		GameController.Instance.CountMail = 3;
		// showMark is given the count and is expected to put it on screen.
		Lobby.showMark(3);
		Assert.Contains("3", World.Screen());
		Lobby.hideMark();
		Assert.False(Lobby.MarkNewMail.gameObject.activeSelf);
		// Hiding the mark also resets the mail count to 0.
		Assert.Equal(0, GameController.Instance.CountMail);
		Lobby.showAllowBonus();
		Assert.True(Lobby.LightEffect.activeSelf);
		Lobby.hideAllowBonus();
		Assert.False(Lobby.LightEffect.activeSelf);
		World.Stop();
	}

	[Fact]
	public void MiniGamesPanelInABoard()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		PanelListMiniInGame panel = GameController.Instance.PanelListMiniInGame;
		Lobby.onOpenPnMG();
		Assert.True(panel.gameObject.activeSelf);
		Assert.Equal(3, panel.ListGameArea.transform.childCount);
		Assert.True(panel.Background.GetComponent<TweenScale>().enabled);
		// A second open call while the panel is open toggles it shut.
		Lobby.onOpenPnMG();
		Assert.False(panel.gameObject.activeSelf);
		Lobby.onOpenPnMG();
		Lobby.onClosePnMG();
		Assert.False(panel.gameObject.activeSelf);
		World.Stop();
	}
}
