/*
 * Runs the login screen. It fills the fields from saved preferences, connects to the Photon server
 * when needed and sends the login message in one of three forms. A NORMAL login sends the trimmed
 * typed username and password, and any other type sends an "fb_" name built from Mine.FacebookId.
 * A reconnect resends Mine.Name and the Mine.Password kept from the last non-reconnect login. When
 * the SDK is enabled, show starts login at once, doLogin sends nothing, and MLogin is sent from
 * OnZalvaRenSDKLoginSuccess with the session's account id and token.
 */
using UnityEngine;
using System.Text;
using System;

public class PanelLogin : MonoBehaviour
{
    public static bool isReload = false;
    public UIInput inputUsername;
    public UIInput inputPassword;
    public UILabel lblHotline;
    public UIToggle CheckBoxSavePassword;
	public static string username;
	public static string password;
    public UIPopupList popup;
	void Update()
	{
		// Update runs only while the panel is active and enabled, so Enter logs in only from the
		// visible login screen.
		if (Input.GetKeyDown(KeyCode.Return))
		{
			onLoginClick();
		}
	}

    public void loadUserLoginInfos()
    {
        // A non-null FacebookId selects Facebook mode. The id is re-read as the second
        // '_'-separated part of the saved Username, e.g. "fb_12345" gives "12345"; a saved value
        // with no underscore makes the [1] index throw.
        bool tryFacebook = Mine.FacebookId != null;
        
        if (tryFacebook){
            string savedFacebookId = PlayerPrefs.GetString("Username");

            Mine.FacebookId = savedFacebookId.Split('_')[1];

            inputUsername.value = "";
            inputPassword.value = "";
            CheckBoxSavePassword.value = true;

            GameController.LoginType = LoginType.FACEBOOK;
        }else{
            CheckBoxSavePassword.value = true;
            inputUsername.value = CheckBoxSavePassword.value ? PlayerPrefs.GetString("Username") : "";
            inputPassword.value = CheckBoxSavePassword.value ? PlayerPrefs.GetString("Password") : "";
            GameController.LoginType = LoginType.NORMAL;
        }
    }

    public void show()
    {
        loadUserLoginInfos();
        gameObject.SetActive(true);

        lblHotline.text = GameController.Instance.Hotline;

        // Runs after the panel is activated, so an enabled SDK starts login at once.
        onLoginWithSdk();
    }

    private bool ValidateInput()
    {
        string username = inputUsername.value.Trim();
        string password = inputPassword.value.Trim();

        return true;
    }

    public void onLoginClick()
    {
        if (NetworkController.Instance.isDebug){
            Debug.Log("onLoginClick");
        }

        GameController.onLoading(true);
        if (GameController.LoginType == LoginType.NORMAL && !ValidateInput()) return;

        // When not yet connected, doLogin runs from the Connect callback, so the login message is
        // never sent before the connection exists.
        if (!PhotonNetwork.connected)
        {
            NetworkController.Instance.Connect(delegate () { doLogin(false); });
        }
        else
        {
            doLogin(false);
        }
    }

    public void doLogin(bool reconnect)
    {
        GameController.onLoading(true);
        // reconnect is checked before the SDK, so a reconnect always resends the stored
        // credentials.
        if (reconnect) {            
            NormalLogin(reconnect);
        } else if (WelsaLinSdk.Instance.EnableSDK)
        {
            Debug.LogFormat("doLogin | EnableSDK: {0}", WelsaLinSdk.Instance.EnableSDK);
        }
        else {            
            NormalLogin();
        }
    }

    private void OnZalvaRenSDKLoginError(string message)
    {
        if (NetworkController.Instance.isDebug){
            Debug.Log("OnZalvaRenSDKLoginError");
        }
            
        GameController.onLoadComplete();
        // Confirming the error dialog logs out of the SDK.
        EndCallback callbak = delegate ()
        {
            WelsaLinSdk.Instance.Logout();
        };

        GameController.Instance.PopupConfirm2.show(false, message, callbak);
    }

    public void OnZalvaRenSDKLoginSuccess(AccountSession session)
    {
        if (NetworkController.Instance.isDebug){
            Debug.Log("OnZalvaRenSDKLoginSuccess");
        }

        GameController.LoginType = LoginType.VEGASDK;
        MessageSender.MLogin(GameController.LoginType,session.AccountId, "", Mine.FacebookId, session.AccessToken, GameController.Instance.Version, GameController.getDeviceOs(), SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceModel.ToString(),
            ApplicationConfig.CP_ID);
    }

    private void NormalLogin(bool reconnect = false) {
        if (reconnect) {
            
            MessageSender.MLogin(GameController.LoginType,Mine.Name, "", Mine.FacebookId, Mine.Password, GameController.Instance.Version, GameController.getDeviceOs(), SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceModel.ToString(),
                ApplicationConfig.CP_ID);
        }
        else {
			// Any type other than NORMAL sends "fb_" plus the Facebook id, an empty password and
			// the Facebook name, e.g. id 123 gives the username "fb_123".
			string username =  GameController.LoginType == LoginType.NORMAL ? inputUsername.value.Trim() : "fb_" + Mine.FacebookId;
			string password = GameController.LoginType == LoginType.NORMAL ? inputPassword.value.Trim() : "";
			string name = GameController.LoginType == LoginType.NORMAL ? "" : Mine.FacebookName;
            // Kept so a later doLogin(true) can resend it through the reconnect branch.
            Mine.Password = password;

            MessageSender.MLogin(GameController.LoginType,username, name, Mine.FacebookId, password, GameController.Instance.Version, GameController.getDeviceOs(), SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceModel.ToString(),
                ApplicationConfig.CP_ID);
        }

		
    }

    public void onRegisterClick()
    {
        GameController.Instance.setScreen(ScreenCode.REGISTER);
    }

    public void clickCancel()
    {
        Application.Quit();
    }

    public void onLoginFacebookClick()
    { 
       
    }

    public void onHotlineClick()
    {
        Application.OpenURL(string.Format("tel://{0}", GameController.Instance.Hotline));
    }

    private void OnEnable()
    {
        var serverAddresses = Enum.GetValues(typeof(NetworkManager.SERVER_ADDRESS));
        popup.Clear();
    }

    public void onLoginWithSdk()
    {
        Debug.LogFormat("WelsaLinSdk.Instance.EnableSDK: {0}", WelsaLinSdk.Instance.EnableSDK);

        // Setting LoginType to VEGASDK first means onLoginClick skips the NORMAL-only input check.
        if (WelsaLinSdk.Instance.EnableSDK)
        {
            GameController.LoginType = LoginType.VEGASDK;
            onLoginClick();
        }
    }

    public void onInvisible()
    {
        gameObject.SetActive(false);
    }

	
}
