/*
 * Covers the login screen: saved credentials and the hotline, a good login landing on the lobby,
 * refusals for a wrong password or an empty name, register and quit, and the SDK error and success
 * paths. Each test starts the world first and calls World.Stop at the end.
 */
using GameServer;
using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void LoginScreenShowsSavedCredentialsAndHotline()
	{
		World.Start();
		// Credentials are saved after Start but before the first tick, and the panel is expected
		// to pick them up on that tick.
		PlayerPrefs.SetString("Username", "nam");
		PlayerPrefs.SetString("Password", "123");
		EngineHost.Tick();
		PanelLogin login = GameController.Instance.PanelLogin;
		Assert.True(login.gameObject.activeSelf);
		Assert.Equal("nam", login.inputUsername.value);
		Assert.Equal("123", login.inputPassword.value);
		Assert.True(login.CheckBoxSavePassword.value);
		Assert.Contains(GameController.Instance.Hotline, World.Screen());
		Assert.Equal(LoginType.NORMAL, GameController.LoginType);
		World.Stop();
	}

	[Fact]
	public void LoginShowsLobbyWithBalancesAndGames()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		Assert.Equal(ScreenCode.LIST_GAMES, GameController.CurrentScreen);
		// A new account is expected to start with 100000 Zen, the same start the board tests rely
		// on.
		Assert.Equal(100000, Mine.Zen);
		string screen = World.Screen();
		Assert.Contains("nam", screen);
		Assert.Contains("100.000", screen);
		Assert.Contains("1.000", screen);
		Assert.Contains("Tiến Lên Miền Nam", screen);
		Assert.Contains("Tài Xỉu", screen);
		Assert.False(GameController.Instance.PanelLogin.gameObject.activeSelf);
		// A successful login saves the user name for the next start.
		Assert.Equal("nam", PlayerPrefs.GetString("Username"));
		World.Stop();
	}

	[Fact]
	public void WrongPasswordIsRefusedOnTheLoginScreen()
	{
		// The account is replaced with a known password so that the refusal is certain.
		World.Start().Accounts["nam"] = new Account { Id = 7, Name = "nam", Password = "123" };
		Assert.False(World.Login("nam", "124"));
		Assert.Contains("Sai mật khẩu", World.Screen());
		Assert.True(GameController.Instance.PanelLogin.gameObject.activeSelf);
		Assert.False(GameController.Instance.Loading.activeSelf);
		World.Stop();
	}

	[Fact]
	public void EmptyNameIsRefused()
	{
		World.Start();
		// A name of only spaces is expected to count as empty.
		Assert.False(World.Login("  ", ""));
		Assert.Contains("Vui lòng nhập tên đăng nhập", World.Screen());
		Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
		World.Stop();
	}

	[Fact]
	public void RegisterCancelAndHotline()
	{
		World.Start();
		EngineHost.Tick();
		PanelLogin login = GameController.Instance.PanelLogin;
		login.onHotlineClick();
		Assert.Equal("tel://" + GameController.Instance.Hotline, EngineHost.LastOpenedUrl);
		login.onRegisterClick();
		Assert.Equal(ScreenCode.REGISTER, GameController.CurrentScreen);
		Assert.True(GameController.Instance.PanelRegister.activeSelf);
		Assert.False(login.gameObject.activeSelf);
		login.clickCancel();
		Assert.True(EngineHost.QuitRequested);
		World.Stop();
	}

	[Fact]
	public void SdkErrorThenSdkLogin()
	{
		World.Start();
		Assert.True(World.RunUntil(() => PhotonNetwork.room != null));
		PanelLogin login = GameController.Instance.PanelLogin;
		// A session is set so the test can see it cleared when the error is confirmed.
		WelsaLinSdk.Instance.Session = new AccountSession();
		// The error arrives through SendMessage, the way a native plugin would call it.
		login.SendMessage("OnZalvaRenSDKLoginError", "Phiên đăng nhập hết hạn");
		Assert.Contains("Phiên đăng nhập hết hạn", World.Screen());
		UICamera.Click(GameController.Instance.PopupConfirm2.btnOk.gameObject);
		// Confirming the error is expected to log out of the SDK, which sets Session to null.
		Assert.Null(WelsaLinSdk.Instance.Session);
		Assert.False(GameController.Instance.PopupConfirm2.gameObject.activeSelf);

		// A successful SDK session logs in with login type VEGASDK, and the SDK account id is
		// expected on screen.
		login.OnZalvaRenSDKLoginSuccess(new AccountSession { AccountId = "sdk42", AccessToken = "token" });
		Assert.True(World.RunUntil(() => GameController.IsLogin));
		Assert.Equal(LoginType.VEGASDK, GameController.LoginType);
		Assert.Contains("sdk42", World.Screen());
		World.Stop();
	}
}
