// Stand-in for the WelsaLin sign-in and top-up SDK (not on this machine): it takes no payment, so every top-up answers unpaid.
using System;

public class AccountSession
{
	public string AccountId;
	public string AccessToken;
}

public class WelsaLinSdk
{
	public static WelsaLinSdk Instance = new WelsaLinSdk();

	public bool EnableSDK;
	public AccountSession Session;
	public Action topupSuccessCallback;
	public Action<string> topupErrorCallback;

	public void Topup()
	{
		if (topupErrorCallback != null) {
			topupErrorCallback("Top-up not paid");
		}
	}

	public void Logout()
	{
		Session = null;
	}
}
