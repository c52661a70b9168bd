/*
 * Wraps the Photon connection lifecycle for the client. Connect reaches the master server on a
 * fixed port over TCP, after which OnConnectedToMaster joins the lobby and OnJoinedLobby joins or
 * creates one shared room, at which point onJoinedRoom fires. Photon events are forwarded to the
 * public Action fields when they are set. On disconnect a coroutine spends a retry budget kept in
 * PlayerPrefs: while it lasts the client waits and checks maintenance, and once it is spent, or
 * the user logged out or was signed in elsewhere, it prompts or reloads the active scene.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon;
using UnityEngine.SceneManagement;

public class NetworkManager : PunBehaviour
{
	/// <summary>
	/// Key for the reconnect budget in PlayerPrefs; OnJoinedRoom resets it to MAX_RETRY_RECONNECT
	/// and each disconnect decrements it.
	/// </summary>
	public const string RETRY_RECONNECT_KEY = "RETRY_RECONNECT_KEY";
	public const int MAX_RETRY_RECONNECT = 2;

	public enum SERVER_ADDRESS
	{
		LOCALHOST,
		TIEN_TM,
		HOANG_KM,
		DEV_GLOBAL_SERVER,
		ANHNN,
		LIVE_GLOBAL_SERVER,
		ABT_GLOBAL_SERVER,
		LIVE_GLOBAL_SERVER_2,
		ZORO
	};

	public SERVER_ADDRESS ServerSelection = SERVER_ADDRESS.LOCALHOST;

	/// <summary>
	/// Any selection without a branch, LOCALHOST included, falls back to the loopback host.
	/// </summary>
	private string _masterIP
	{
		get
		{
			
			if (ServerSelection == SERVER_ADDRESS.TIEN_TM) {
				return "192.168.43.234";
			}

			if (ServerSelection == SERVER_ADDRESS.HOANG_KM) {
				return "192.168.43.69";
			}
			if (ServerSelection == SERVER_ADDRESS.DEV_GLOBAL_SERVER) {
				return "203.0.113.10";
			}

			if (ServerSelection == SERVER_ADDRESS.ANHNN) {
				return "192.168.43.235";
			}

			if (ServerSelection == SERVER_ADDRESS.LIVE_GLOBAL_SERVER)
			{
				return "s1.gameserver.example";
			}

			if (ServerSelection == SERVER_ADDRESS.ABT_GLOBAL_SERVER)
			{
				return "s1.testserver.example";
			}

			if (ServerSelection == SERVER_ADDRESS.LIVE_GLOBAL_SERVER_2)
			{
				return "s2.gameserver.example";
			}

			if (ServerSelection == SERVER_ADDRESS.ZORO)
			{
				return "203.0.113.20";
			}
			return "127.0.0.1";
		}
	}

	private int _masterPort = 4530;

	// debug
	public static bool responseDebug = true;

	public static NetworkManager Instance;

	ConnectionProtocol Protocol = ConnectionProtocol.Tcp;

	/// <summary>
	/// Set by Connect and cleared on disconnect; OnConnectedToMaster only moves on to the lobby
	/// while it is set.
	/// </summary>
	private bool isConnecting;

	[SerializeField]
	private string _gameVersion = "1";

	// public callback
	public Action<string> onCustomAuthenticationFailed;
	public Action onJoinedRoom;
	public Action<PhotonPlayer> onPhotonPlayerConnected;
	public Action<PhotonPlayer> onPhotonPlayerDisconnected;
	public Action<object[]> onPhotonRandomJoinFailed;

	/// <summary>
	/// Set when joining a room fails; the next lobby join reports failure through
	/// onPhotonRandomJoinFailed with an empty array instead of joining, then clears it.
	/// </summary>
	private bool forceCreateRoom = false;

	#region Override
	private void Awake()
	{
		// Each new instance replaces Instance.
		Instance = this;
		PhotonNetwork.automaticallySyncScene = false;
	}

	public void Connect() {
		isConnecting = true;
		// Already connected, so it goes straight to the lobby step.
		if (PhotonNetwork.connected) {
			LogFeedback("Joining Room...");
			PhotonNetwork.JoinLobby();
		} else {
			LogFeedback("Connecting...");

			// A fresh AuthValues with no custom authentication and the switch to TCP are set
			// before ConnectToMaster so the connection uses them.
			PhotonNetwork.AuthValues = new AuthenticationValues ();
			PhotonNetwork.AuthValues.AuthType = CustomAuthenticationType.None;
			PhotonNetwork.SwitchToProtocol(Protocol);
			PhotonNetwork.ConnectToMaster (_masterIP, _masterPort, string.Empty, _gameVersion);
		}
	}

	public static void LogFeedback(string message, bool error = false)
	{
		if (error)
		{
			Debug.LogError(message);
		}
		else
		{
			Debug.Log(message);
		}
	}

	public override void OnCustomAuthenticationFailed(string debugMessage)
	{
		LogFeedback("<Color=Red>OnCustomAuthenticationFailed</Color>: " + debugMessage, true);
		base.OnCustomAuthenticationFailed(debugMessage);

		if (onCustomAuthenticationFailed != null) {
			onCustomAuthenticationFailed(debugMessage);
		}
	}

	public override void OnConnectedToMaster()
	{
		LogFeedback("OnConnectedToMaster:" + PhotonNetwork.networkingPeer.MasterServerAddress);

		if (isConnecting) {
			LogFeedback("OnConnectedToMaster: Next -> try to Join Random Room");
			LogFeedback("DemoAnimator/Launcher: OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room.\n Calling: PhotonNetwork.JoinRandomRoom(); Operation will fail if no room found");
			PhotonNetwork.JoinLobby ();
		}
	}

	public override void OnJoinedLobby() {
		LogFeedback("OnJoinedLobby");

		if (forceCreateRoom) {
			if (onPhotonRandomJoinFailed != null) {
				onPhotonRandomJoinFailed(new object[]{});
			}
			forceCreateRoom = false;
		} else {
			base.OnJoinedLobby();
			string lobbyName = "lobby";
			// MaxPlayers 0 means no player limit in Photon, so every client lands in the same room
			// named lobby, which the first one creates.
			RoomOptions options = new RoomOptions() {MaxPlayers = 0};
			PhotonNetwork.JoinOrCreateRoom (lobbyName, options, null);
		}
	}

	public override void OnJoinedRoom()
	{
		// A successful join restores the full retry budget.
		PlayerPrefs.SetInt (RETRY_RECONNECT_KEY, MAX_RETRY_RECONNECT);
		PlayerPrefs.Save ();

		LogFeedback("<Color=Green>OnJoinedRoom</Color> with name " + PhotonNetwork.room.Name + " and have " + PhotonNetwork.room.PlayerCount + " Player(s)");

		if (onJoinedRoom != null) {
			onJoinedRoom ();
		}
		base.OnJoinedRoom();
	}

	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		if (onPhotonPlayerConnected != null) {
			onPhotonPlayerConnected (newPlayer);
		}

		base.OnPhotonPlayerConnected(newPlayer);
	}

	public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		if (onPhotonPlayerDisconnected != null) {
			onPhotonPlayerDisconnected (otherPlayer);
		}

		base.OnPhotonPlayerDisconnected(otherPlayer);
	}

	public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		LogFeedback("<Color=Red>OnPhotonRandomJoinFailed</Color>: Next -> Create a new Room", true);

		if (onPhotonRandomJoinFailed != null) {
			onPhotonRandomJoinFailed (codeAndMsg);
		}

		base.OnPhotonRandomJoinFailed(codeAndMsg);
	}

	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		LogFeedback("<Color=Red>OnPhotonJoinRoomFailed</Color>");

		forceCreateRoom = true;

		base.OnPhotonJoinRoomFailed(codeAndMsg);
	}

	/// <summary>
	/// Last failure cause, shown in the give-up popup; it reads InvalidRegion until a failure
	/// callback stores a cause.
	/// </summary>
	DisconnectCause cause = DisconnectCause.InvalidRegion;

	public override void OnConnectionFail(DisconnectCause cause) {
		LogFeedback("<Color=Red>OnConnectionFail: " + cause + "</Color>", true);
		this.cause = cause;

		base.OnConnectionFail (cause);
	}

	public override void OnFailedToConnectToPhoton(DisconnectCause cause) {
		LogFeedback("<Color=Red>OnFailedToConnectToPhoton: " + cause + "</Color>", true);
		this.cause = cause;

		base.OnFailedToConnectToPhoton (cause);
	}

	public override void OnDisconnectedFromPhoton() {
		
		// Handled in a coroutine so the waits below can run; it starts by yielding one frame.
		NetworkManager.Instance.StartCoroutine (onDisconect());

		isConnecting = false;
	}

	private IEnumerator onDisconect() {
		yield return 0;
		// Example with a budget of 2: the first drop reads 2 and stores 1, the second reads 1 and
		// stores 0, both retrying automatically; the third reads 0, stores -1 and takes the
		// give-up branch, which resets it to 2.
		int retry = PlayerPrefs.GetInt (RETRY_RECONNECT_KEY, MAX_RETRY_RECONNECT);
		PlayerPrefs.SetInt (RETRY_RECONNECT_KEY, retry - 1);
		PlayerPrefs.Save ();

		LogFeedback("<Color=Red>OnDisconnectedFromPhoton, retry count down: "+ retry + "</Color>");

		// Signed in on another device: once the budget is spent the user confirms before user info
		// is cleared, the budget reset and the scene reloaded; until then the info is cleared and
		// the scene reloaded after 5 s of loading.
		if (NetworkController.isLoggedByAnother) {
			if (retry <= 0) {
				GameController.showConfirm2 (
					false,
					"Tài khoản của bạn hiện đang được đăng nhập trên thiết bị khác",
					new EndCallback(() => 
						{
							NetworkController.isLoggedByAnother = false;
							Mine.clearUserInfor();
							GameController.onLoadComplete();
							PlayerPrefs.SetInt(RETRY_RECONNECT_KEY, MAX_RETRY_RECONNECT);
							PlayerPrefs.Save();
							SceneManager.LoadScene(SceneManager.GetActiveScene().name);
						}
					),
					null
				);
			} else {
				LogFeedback("<Color=Red>OnDisconnectedFromPhoton, auto 1</Color>");
				GameController.onLoading (true);
				yield return new WaitForSeconds (5);
				NetworkController.isLoggedByAnother = false;
				Mine.clearUserInfor();
				GameController.onLoadComplete();
				SceneManager.LoadScene (SceneManager.GetActiveScene().name);
			}
		} else if (retry <= 0 || GameController.IsLogout) {
			if (GameController.IsLogout) {
				PanelLogin.isReload = false;
				// Outside the login screen the scene is reloaded; on it, only
				// GameController.onLoadComplete runs.
				if (GameController.CurrentScreen != ScreenCode.LOGIN) {
					SceneManager.LoadScene (SceneManager.GetActiveScene().name);
				} else {
					GameController.onLoadComplete ();
				}
			} else {
				// Only a false result is handled: user info is cleared and a popup shows the
				// disconnect message and cause, reloading the scene on confirm.
				GameController.Instance.CheckMaintain (delegate(bool success) {
					if (!success) {
						NetworkController.isLoggedByAnother = false;
						Mine.clearUserInfor();
						EndCallback reloadGame = delegate {
							SceneManager.LoadScene (SceneManager.GetActiveScene().name);
						};
						GameController.Instance.PopupConfirm2.show (false, NetworkingPeer.disconnectMessage + "\ncause: " + cause, reloadGame, null);
						GameController.onLoadComplete ();
					}
				});
			}

			// Resets the budget for both the logout and the give-up case.
			PlayerPrefs.SetInt (RETRY_RECONNECT_KEY, MAX_RETRY_RECONNECT);
			PlayerPrefs.Save ();
		} else {
			LogFeedback("<Color=Red>OnDisconnectedFromPhoton, auto 2</Color>");
			GameController.onLoading (true);
			// Waits 5 s, then reloads the scene only if CheckMaintain reports false; otherwise
			// nothing more happens in this method.
			yield return new WaitForSeconds (5);
			Debug.Log ("Check maintain api");
			GameController.Instance.CheckMaintain (delegate(bool success) {
				Debug.Log ("Check maintain api response " + success);
				if (!success) {
					NetworkController.isLoggedByAnother = false;
					Mine.clearUserInfor();
					GameController.onLoadComplete();
					SceneManager.LoadScene (SceneManager.GetActiveScene().name);
				}
			});
		}
	}

	public override void OnPhotonMaxCccuReached()
	{
		base.OnPhotonMaxCccuReached();
		Debug.LogError("OnPhotonMaxCccuReached");
	}

	// debug
	public void OnOperationResponse(OperationResponse operationResponse)
	{
		// Responses with the MiniGameManager operation code go there; all others go to
		// MessageParser.
		if (operationResponse.OperationCode == MiniGameManager.OPERATION_CODE) {
			MiniGameManager.OnOperationResponse (operationResponse);
		} else {
			MessageParser.parse (operationResponse);
		}
	}

	#endregion
}
