using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using SimpleJSON;
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static GameController Instance;

	public static List<CGame> ListGames = new List<CGame>();

	public static LoginType LoginType = LoginType.NORMAL;

	public static bool IsLogin;

	public static bool IsLogout;

	public static ScreenCode CurrentScreen;

	public static GameCode CurrentGameId = GameCode.NONE;

	public static RoomType CurrentRoomId = RoomType.BINH_DAN;

	public static TypeMoney TypeMoneyBet = TypeMoney.Zen;

	public static bool Resume;

	private static JSONNode versionConfig;

	private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

	private const float TOAST_TIME = 2.5f;

	public string Hotline = "19001234";

	public string Version = "1.0";

	public int CountMail;

	public PanelLogin PanelLogin;

	public GameObject PanelRegister;

	public PanelGeneral PanelGeneral;

	public PanelListGame PanelListGame;

	public PanelListBoard PanelListBoard;

	public PanelListMiniInGame PanelListMiniInGame;

	public PopupConfirm PopupConfirm;

	public PopupConfirm2 PopupConfirm2;

	public PopupUserInfos PopupUserInfos;

	public PopupSettings PopupSettings;

	public PopupGift PopupGift;

	public PopupRankings PopupRankings;

	public PopupCashOut PopupCashOut;

	public PopupInviteToPlay PopupInviteToPlay;

	public PopupSlider PopupSlider;

	public JackpotWinEffect JackpotWinEffect;

	public GameObject PopupNews;

	public UILabel lblNews;

	public UILabel Toast;

	public GameObject Loading;

	public GameObject BoardArea;

	private float toastEndTime;

	public BaseBoardController CurrentBoard { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The app opens on the login screen and connects at once. After a reload that followed a
	/// dropped session (PanelLogin.isReload) it logs in again with the saved name and password.
	/// </summary>
	private void Start()
	{
		setScreen(ScreenCode.LOGIN);
		StartCoroutine(loadVersionConfig());
		NetworkController.Instance.Connect(delegate
		{
			if (PanelLogin.isReload && !IsLogin)
			{
				PanelLogin.onLoginClick();
			}
		});
	}

	private void Update()
	{
		if (Toast.gameObject.activeSelf && Time.time >= toastEndTime)
		{
			Toast.gameObject.SetActive(false);
		}
	}

	public void setScreen(ScreenCode screen)
	{
		CurrentScreen = screen;
		PanelLogin.gameObject.SetActive(false);
		PanelRegister.SetActive(false);
		PanelGeneral.gameObject.SetActive(false);
		PanelListGame.gameObject.SetActive(false);
		PanelListBoard.gameObject.SetActive(false);
		if (screen != ScreenCode.BOARD)
		{
			closeBoard();
		}
		switch (screen)
		{
		case ScreenCode.LOGIN:
			PanelLogin.show();
			break;
		case ScreenCode.REGISTER:
			PanelRegister.SetActive(true);
			break;
		case ScreenCode.LIST_GAMES:
			PanelGeneral.show();
			PanelGeneral.lblUsername.text = Mine.Name;
			PanelGeneral.OnZenChange();
			PanelGeneral.OnGoldChange();
			PanelGeneral.showListGame();
			break;
		case ScreenCode.LIST_BOARDS:
			PanelGeneral.show();
			PanelListBoard.gameObject.SetActive(true);
			break;
		case ScreenCode.LIST_MINI_GAMES:
			PanelGeneral.show();
			PanelListGame.gameObject.SetActive(true);
			PanelListGame.showMiniGame();
			break;
		}
	}

	/// <summary>
	/// The board of game_id, created from its prefab when another game's board (or none) is open.
	/// </summary>
	public BaseBoardController openBoard(GameCode game_id)
	{
		if (CurrentBoard == null || CurrentBoard.GameId != game_id)
		{
			closeBoard();
			GameObject board = Utils.createGO(Resources.Load<GameObject>("Prefabs/Boards/" + game_id), BoardArea, Vector3.one, Vector3.zero);
			CurrentBoard = board.GetComponent<BaseBoardController>();
			CurrentBoard.GameId = game_id;
		}
		setScreen(ScreenCode.BOARD);
		return CurrentBoard;
	}

	public void closeBoard()
	{
		if (CurrentBoard != null)
		{
			Destroy(CurrentBoard.gameObject);
			CurrentBoard = null;
		}
	}

	public void showNews(List<CAds> list_ads)
	{
		string news = string.Empty;
		foreach (CAds ads in list_ads)
		{
			news += ads.Title + "\n" + ads.Detail + "\n";
		}
		lblNews.text = news.TrimEnd('\n');
		PopupNews.SetActive(true);
	}

	public void onLoginSDK()
	{
		PanelLogin.onLoginWithSdk();
	}

	public static void showToast(string message)
	{
		Instance.Toast.text = message;
		Instance.Toast.gameObject.SetActive(true);
		Instance.toastEndTime = Time.time + TOAST_TIME;
	}

	public static void onLoading(bool show)
	{
		Instance.Loading.SetActive(show);
	}

	public static void onLoadComplete()
	{
		Instance.Loading.SetActive(false);
	}

	public static void showConfirm(bool invite_play, string message, EndCallback action_ok, EndCallback action_cancel = null)
	{
		Instance.PopupConfirm.show(invite_play, message, action_ok, action_cancel);
	}

	public static void showConfirm2(bool invite_play, string message, EndCallback action_ok, EndCallback action_cancel = null)
	{
		Instance.PopupConfirm2.show(invite_play, message, action_ok, action_cancel);
	}

	public static string getDeviceOs()
	{
#if UNITY_ANDROID
		return "android";
#elif UNITY_IOS
		return "ios";
#else
		return "pc";
#endif
	}

	/// <summary>
	/// The version config read from the web at start; null until it has arrived.
	/// </summary>
	public static JSONNode GetVersionConfig()
	{
		return versionConfig;
	}

	private IEnumerator loadVersionConfig()
	{
		Task<string> request = http.GetStringAsync(Const.VersionConfigUrl);
		while (!request.IsCompleted)
		{
			yield return null;
		}
		if (request.Status == TaskStatus.RanToCompletion)
		{
			versionConfig = JSON.Parse(request.Result);
		}
	}

	/// <summary>
	/// callback(true) when the server reports maintenance, after its notice is shown; false when
	/// it does not, or cannot be reached.
	/// </summary>
	public void CheckMaintain(Action<bool> callback)
	{
		StartCoroutine(checkMaintain(callback));
	}

	private IEnumerator checkMaintain(Action<bool> callback)
	{
		Task<string> request = http.GetStringAsync(Const.MaintainUrl);
		while (!request.IsCompleted)
		{
			yield return null;
		}
		bool maintain = false;
		if (request.Status == TaskStatus.RanToCompletion)
		{
			JSONNode data = JSON.Parse(request.Result);
			maintain = data["Maintain"].AsBool;
			if (maintain)
			{
				onLoadComplete();
				showConfirm2(false, data["Message"].Value, null);
			}
		}
		callback(maintain);
	}
}
