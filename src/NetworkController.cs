/*
 * Static gateway for sending custom Photon operations and for reconnecting. sendMessage stores the
 * message tag under parameter key 100 and sends the dictionary as operation code 200. Connect
 * starts a NetworkManager connection when offline and installs its callback as onJoinedRoom, or
 * runs the callback at once when already connected; doReconnect uses it to log in again after the
 * user confirms.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using ExitGames.Client.Photon;

public class NetworkController : MonoBehaviour
{
	[HideInInspector]
	public static NetworkController Instance;

	// debug
	public bool isDebug = false;

	public static bool IsCallSdk = true;

	public static bool isLoggedByAnother { get; set; }

	public static string printData(Dictionary<byte, object> msgData)
	{
		Dictionary<byte, object>.KeyCollection keys = msgData.Keys;
		string resultToPrint = string.Empty;

		foreach (byte key in keys)
		{
			if (msgData[key] != null)
			{
				// Null values are skipped; each other entry becomes one key:value line.
				resultToPrint += key + ":" + msgData[key].ToString() + "\n";
			}
		}
		return resultToPrint;       
	}

	public static string printData(ExitGames.Client.Photon.OperationResponse msgData)
	{
		return printData(msgData.Parameters);
	}

	public static void sendMessage(int message_tag, Dictionary<byte, object> msgData)
	{
		// debug
		if (Instance.isDebug) {
			Debug.Log ("Sending tag: " + message_tag + " " + printData (msgData));
		}

		// Writes into the caller's dictionary, replacing any value already at key 100.
		msgData [100] = message_tag;
		PhotonNetwork.networkingPeer.OpCustom(200, msgData, true);
	}

	public void doReconnect()
	{
		GameController.onLoadComplete ();

		EndCallback onOk = delegate() {
			Connect(delegate() {
				GameController.Instance.PanelLogin.doLogin(true);
			});
		};

		EndCallback onCancel = delegate() {
			MainApplication.getInst().quitApp();
		};

		string msg = Config.GetText("TXT_DISCONNECT");
		GameController.showConfirm(false, msg, onOk, onCancel);
	}

	#region Unity Events

	public virtual void Awake()
	{
		if (Instance != null)
		{
			UnityEngine.Object.Destroy(this.gameObject);
			return;
		}

		Instance = this;
		Instance.enabled = false;
	}

	#endregion

	internal virtual void Connect(Action callback = null)
	{
		if (!PhotonNetwork.connected) {
			NetworkManager.Instance.Connect ();
			if (callback != null) {
				// Assigned, not added, so it replaces any earlier onJoinedRoom handler.
				NetworkManager.Instance.onJoinedRoom = callback;
			}
		} else if (callback != null) {
			callback ();
		}
	}
}
