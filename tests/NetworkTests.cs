/*
 * Exercises the client's connection layer against the in-process server that World starts. It
 * covers joining the lobby room, sending a message, routing a mini-game reply, and the ways a
 * session ends: a lost server, no server at start, a login from elsewhere, and the reconnect
 * prompt. Each test starts a fresh World and stops it at the end. Budget reads the reconnect
 * allowance from PlayerPrefs to check when attempts are spent and when the allowance is restored.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	// MessageTag.S_LOGGED_BY_ANOTHER (the src class and the server's linked copy share the name).
	const int LoggedByAnother = 3;

	/// <summary>
	/// Returns the remaining reconnect attempts, or -1 if the key was never written, so an
	/// assertion that it equals MAX_RETRY_RECONNECT also proves the key was set.
	/// </summary>
	static int Budget()
	{
		return PlayerPrefs.GetInt(NetworkManager.RETRY_RECONNECT_KEY, -1);
	}

	[Fact]
	public void ConnectJoinsTheLobbyRoomThenCallsBack()
	{
		World.Start();
		EngineHost.Tick();
		bool joined = false;
		NetworkController.Instance.Connect(() => joined = true);
		Assert.True(World.RunUntil(() => joined));
		Assert.Equal("lobby", PhotonNetwork.room.Name);
		Assert.Equal(1, PhotonNetwork.room.PlayerCount);
		Assert.Equal(NetworkManager.MAX_RETRY_RECONNECT, Budget());
		// A second Connect while already in the room is expected to call back at once, with no
		// engine steps in between.
		bool again = false;
		NetworkController.Instance.Connect(() => again = true);
		Assert.True(again);
		World.Stop();
	}

	[Fact]
	public void SendMessageReachesTheServerUnderKey100()
	{
		Server server = World.Start();
		Dictionary<byte, object> received = null;
		server.OnMain(99, (s, p) => received = p);
		Assert.True(World.RunUntil(() => PhotonNetwork.room != null));
		NetworkController.sendMessage(99, new Dictionary<byte, object> { { 1, "xin chào" }, { 2, 5L } });
		Assert.True(World.RunUntil(() => received != null));
		// The server sees the message code added under key 100, beside the caller's own keys 1 and
		// 2.
		Assert.Equal(99, received[100]);
		Assert.Equal("xin chào", received[1]);
		Assert.Equal(5L, received[2]);
		World.Stop();
	}

	[Fact]
	public void PrintDataLeavesNullsOut()
	{
		// Each non-null entry becomes "key:value" plus a newline, and key 2 with a null value is
		// skipped, so the result has two lines.
		Assert.Equal("1:a\n3:5\n", NetworkController.printData(new Dictionary<byte, object> { { 1, "a" }, { 2, null }, { 3, 5 } }));
	}

	[Fact]
	public void MiniGameReplyReachesTheGameOfItsCode()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		MiniGameManager.JoinGameRequest(GameCode.TAI_XIU);
		Assert.True(World.RunUntil(() => MiniGameManager.Instance.TaiXiu.gameObject.activeSelf));
		Assert.True(PanelMiniGame.Instance.Mark.activeSelf);
		Assert.Equal("Tài Xỉu", PanelMiniGame.Instance.lblMark.text);
		Assert.False(GameController.Instance.Loading.activeSelf);
		World.Stop();
	}

	[Fact]
	public void ServerGoneRetriesThenShowsTheCause()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		// Clearing World.Server after stopping it makes the drop look like a lost host, and keeps
		// World.Stop from stopping the server a second time.
		World.Server.Stop();
		World.Server = null;
		Assert.True(World.RunUntil(() => GameController.Instance.Loading.activeSelf));
		// One attempt has been taken from the allowance by the time the loading overlay shows.
		Assert.Equal(NetworkManager.MAX_RETRY_RECONNECT - 1, Budget());
		// The 60-second limit gives the remaining attempts time to fail before the popup appears.
		Assert.True(World.RunUntil(() => GameController.Instance.PopupConfirm2.gameObject.activeSelf, 60));
		Assert.Contains("cause: ExceptionOnConnect", World.Screen());
		Assert.False(GameController.IsLogin);
		// Once the failure is shown, the user is logged out and the allowance is back at its
		// maximum.
		Assert.Equal(NetworkManager.MAX_RETRY_RECONNECT, Budget());
		World.Stop();
	}

	[Fact]
	public void NoServerAtStartGoesTheSameWay()
	{
		// With withServer false nothing listens, so the first connect fails the same way a lost
		// server does.
		World.Start(null, false);
		Assert.True(World.RunUntil(() => GameController.Instance.PopupConfirm2.gameObject.activeSelf, 60));
		Assert.Contains("cause: ExceptionOnConnect", World.Screen());
		World.Stop();
	}

	[Fact]
	public void LoggedInElsewhereAsksThenReloads()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		// The allowance is emptied here so that the check below shows the reload restoring it to
		// the maximum.
		PlayerPrefs.SetInt(NetworkManager.RETRY_RECONNECT_KEY, 0);
		// The server sends the logged-elsewhere tag and then drops the session within one
		// scheduled step, so the message arrives before the disconnect.
		World.Server.Schedule(0, () => {
			Session session = World.Server.Sessions[0];
			World.Server.SendMain(session, LoggedByAnother, null);
			World.Server.Kick(session);
		});
		Assert.True(World.RunUntil(() => GameController.Instance.PopupConfirm2.gameObject.activeSelf));
		Assert.Contains("Tài khoản của bạn hiện đang được đăng nhập trên thiết bị khác", World.Screen());
		GameController before = GameController.Instance;
		UICamera.Click(before.PopupConfirm2.btnOk.gameObject);
		// OK reloads the scene, which shows up as a new GameController instance.
		Assert.True(World.RunUntil(() => GameController.Instance != before));
		Assert.False(NetworkController.isLoggedByAnother);
		Assert.Equal(NetworkManager.MAX_RETRY_RECONNECT, Budget());
		World.Stop();
	}

	[Fact]
	public void ReconnectPromptLogsInAgainOrQuits()
	{
		World.Start();
		Assert.True(World.Login("nam", "123"));
		PhotonNetwork.Disconnect();
		// Disconnecting and clearing IsLogin by hand sets up the logged-out state that doReconnect
		// is run from.
		GameController.IsLogin = false;
		NetworkController.Instance.doReconnect();
		Assert.Contains(Config.GetText("TXT_DISCONNECT"), World.Screen());
		UICamera.Click(GameController.Instance.PopupConfirm.btnOk.gameObject);
		Assert.True(World.RunUntil(() => GameController.IsLogin));
		Assert.True(World.Server.Sessions.Exists(s => s.Account != null && s.Account.Name == "nam"));

		// The second prompt is cancelled instead, and cancelling asks the engine to quit.
		NetworkController.Instance.doReconnect();
		UICamera.Click(GameController.Instance.PopupConfirm.btnCancel.gameObject);
		Assert.True(EngineHost.QuitRequested);
		World.Stop();
	}
}
