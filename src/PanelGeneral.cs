/*
 * Runs the lobby's shared header and game list. It shows the player's Zen and Gold balances and
 * sends header buttons to popups, the shop, the top-up SDK or the login screen. It also builds one
 * NGUI grid that holds both main games and mini games. The balance labels follow Mine's change
 * events only while the panel is enabled, and grid items are ordered by the number in each
 * object's name, which showListGame sets from the game's Sort value. Play clicks made before login
 * are kept in LastMoneyTypePlayAction; loadlastAction replays that action and GameItem.LastAction
 * once the list is shown while logged in. Several actions first check the version config and
 * divert to processGooglePlayVersion when a feature flag is false.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using System.Text.RegularExpressions;

public class PanelGeneral : MonoBehaviour
{
    public static bool CANT_GIFT = true;
    public static bool CANT_OPEN_CASH_OUT = true;

    //Khi choi game, neu chua login, sau khi login xong se co 1 so logic
    public static System.Action LastMoneyTypePlayAction;

    /// <summary>
    /// Set in Awake, so it points at the last PanelGeneral that woke.
    /// </summary>
    public static PanelGeneral Instance;

    public UILabel lblUsername;
    public UILabel lblBalanceZen;
    public UILabel lblBalanceCoin;
    public CAvatar Avatar;

    public UIButton btnBack;
    public UIButton btnSetting;
    public UIButton btnBuyZen;
    public UIButton btnBuyGold;

    public ShopPanel ShopPanel;

    public UISprite MarkNewMail;

    public UIGrid Grid;
    public UIScrollView ScrollView;

    public GameObject GameItemObj;

    public GameObject LightEffect;

    /// <summary>
    /// Filled by showListGame. onMainGameItemClick ignores clicks while it is empty, and
    /// onResetChooseGame walks it to clear marks.
    /// </summary>
    private List<GameObject> MainGamesList;
    private List<GameObject> MiniGamesList;

    public LinearTutorial Tutorial;
    private bool checkTutorial = true;

    void Awake()
    {
        Instance = this;

        // EventDelegate.Set replaces any handlers already on onClick, so these buttons call only
        // OnBuyZen or OnBuyGold. The null checks let the panel work in layouts without the
        // buttons.
        if (btnBuyZen != null)
            EventDelegate.Set(btnBuyZen.onClick, OnBuyZen);

        if (btnBuyGold != null)
            EventDelegate.Set(btnBuyGold.onClick, OnBuyGold);

        MiniGamesList = new List<GameObject>();
        MainGamesList = new List<GameObject>();

    }

	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a panel toggled many times never
        // stacks duplicate handlers, and a hidden panel does not update its labels.
        Mine.OnZenChange += OnZenChange;
        Mine.OnGoldChange += OnGoldChange;
    }

    void OnDisable()
    {
        Mine.OnZenChange -= OnZenChange;
        Mine.OnGoldChange -= OnGoldChange;
    }

    public void OnZenChange()
    {
        lblBalanceZen.text = AppUtils.FormatMoney(Mine.Zen);
    }

    public void OnGoldChange()
    {
        lblBalanceCoin.text = AppUtils.FormatMoney(Mine.Gold);
    }

    public void show()
    { 
        gameObject.SetActive(true);
    }

    public void onUserInfosClick()
    {
        // A logged-in player gets the info popup. Otherwise login starts through the SDK when it
        // is enabled, or the screen switches to LOGIN. onListBoardClick, onGiftClick, onShopClick
        // and earnMoneyClick use the same fallback.
        if (GameController.IsLogin){
            GameController.Instance.PopupUserInfos.show();
        }else{
            if (WelsaLinSdk.Instance.EnableSDK){
                GameController.Instance.onLoginSDK();
            }else{
                GameController.Instance.setScreen(ScreenCode.LOGIN);
		    }
        }		
    }    

    public void onSettingClick()
    {
        GameController.Instance.PopupSettings.show();
    }    

    public void onChatLobbyClick()
    {
    }    

    public void onBackClick()
    {
        // On the game list, Back asks for confirmation: a logged-in player is logged out behind
        // the loading overlay, and a guest quits the app. On the board list it returns to the game
        // list. Other screens ignore it.
        if (GameController.CurrentScreen == ScreenCode.LIST_GAMES)
        {
            EndCallback callback_confirm = delegate()
            {
                if (GameController.IsLogin)
                {
                    MessageSender.MLogout(true);
                    GameController.onLoading(true);
                }
                else
                {
                    Application.Quit();
                }
            };

            string message = GameController.IsLogin ? Config.GetText("TXT_QUEST_LOGOUT") : Config.GetText("TXT_QUEST_QUIT_GAME");
            GameController.showConfirm(false, message, callback_confirm);
        }
        else if (GameController.CurrentScreen == ScreenCode.LIST_BOARDS)
        {
            GameController.Instance.setScreen(ScreenCode.LIST_GAMES);
        }
    }

    public void onTopupClick()
    {
        if (WelsaLinSdk.Instance.EnableSDK)
        {
            // Removing before adding keeps exactly one subscription per handler, however many
            // times top-up is opened.
            WelsaLinSdk.Instance.topupSuccessCallback -= onTopupSuccess;
            WelsaLinSdk.Instance.topupSuccessCallback += onTopupSuccess;
            WelsaLinSdk.Instance.topupErrorCallback -= OnTopupError;
            WelsaLinSdk.Instance.topupErrorCallback += OnTopupError;
            WelsaLinSdk.Instance.Topup();
        }else{
            ShopPanel.Show();
        }
    }

    private void onTopupSuccess()
    {

    }

    private void OnTopupError(string message)
    {
        Debug.LogFormat("OnTopupError - {0}", message);
    }

    public void OnBuyZen()
    {
        var dataVersion = GameController.GetVersionConfig();
        // A missing version config allows the purchase; only an explicit false for this key
        // diverts to processGooglePlayVersion. Zen goes through onTopupClick (SDK or shop), while
        // OnBuyGold opens the shop directly.
        if (dataVersion != null && !dataVersion["MuaZen"].AsBool)
        {
            GameController.Instance.PanelGeneral.processGooglePlayVersion();
            return;
        }
        onTopupClick();
    }

    public void OnBuyGold()
    {
        var dataVersion = GameController.GetVersionConfig();
        if (dataVersion != null && !dataVersion["MuaGold"].AsBool)
        {
            GameController.Instance.PanelGeneral.processGooglePlayVersion();
            return;
        }

        ShopPanel.Show();
    }

    public void showMark(int number)
    {
        MarkNewMail.gameObject.SetActive(true);
        // number + "" turns the count into label text, e.g. 3 shows "3".
        MarkNewMail.GetComponentInChildren<UILabel>().text = number + "";
    }

    public void hideMark()
    {
        MarkNewMail.gameObject.SetActive(false);
        GameController.Instance.CountMail = 0;
        // includeInactive is true because the mark was just deactivated; without it the label
        // under the mark would not be found.
        MarkNewMail.GetComponentInChildren<UILabel>(true).text = "0";
    }

    public void showListGame()
    {
        // The grid is built only once. Later calls only replay pending actions when logged in.
        if (Grid.gameObject.transform.childCount > 0)
        {
            if (GameController.IsLogin)
            {
                StartCoroutine(loadlastAction());
            }

            return;
        }

            //List Main Game
        for (int i = 0; i < GameController.ListGames.Count; i++)
        {
            CGame game = GameController.ListGames[i];

            GameObject gameItem = NGUITools.AddChild(Grid.gameObject, GameItemObj);
            // The name carries Sort as digits, e.g. Sort 4 gives "game4", which SortListGame reads
            // back to order the grid.
            gameItem.name = string.Format("{0}{1}", "game", game.Sort.ToString());
            GameItem itemController = gameItem.GetComponent<GameItem>();
            // game_id is a fresh local in each iteration, so each item's delegate keeps its own
            // game id.
            GameCode game_id = game.Id;

            EndCallback callback = delegate () { onMainGameItemClick(game_id); };
            // An inactive game still gets a tile, but clicking it only shows the in-development
            // toast.
            if (!game.Active)
            {
                callback = delegate () { GameController.showToast(Config.GetText("TXT_GAME_IN_DEVERLOPING")); };
            }

            itemController.init(game, game_id, callback);
            MainGamesList.Add(gameItem);
        }

        //MiniGame
        foreach (var game in MiniGameManager.Instance.Games)
        {   
            // Mini games come from MiniGameManager's dictionary, whose int keys are cast to
            // GameCode, and a click joins through JoinGameRequest instead of a board-list request.
            // They share the grid with main games, so their Sort values decide where they fall
            // among them.
            GameObject gameItem = NGUITools.AddChild(Grid.gameObject, GameItemObj);
            gameItem.name = string.Format("{0}{1}", "game", game.Value.Sort.ToString());
            GameItem itemController = gameItem.GetComponent<GameItem>();
            GameCode game_id = (GameCode)game.Key;

            EndCallback callback = delegate () { MiniGameManager.JoinGameRequest(game_id); };
            if (!game.Value.Enable)
            {
                callback = delegate () { GameController.showToast(Config.GetText("TXT_GAME_IN_DEVERLOPING")); };
            }
            itemController.init(game.Value, callback, false);
            MiniGamesList.Add(gameItem);
        }

        // The custom sort must be set before Reposition so the layout uses it. ResetPosition then
        // scrolls back to the start.
        Grid.onCustomSort = SortListGame;
        Grid.Reposition();
        ScrollView.ResetPosition();
        if (checkTutorial)
        {
            checkTutorial = false;
        }
        if (GameController.IsLogin)
        {
            StartCoroutine(loadlastAction());
        }


    }

    /// <summary>
    /// Compares the first run of digits in each name as numbers. For example, "game3" against
    /// "game12" gives 3 - 12 = -9, so game3 comes first, where a string compare would put game12
    /// first. A name with no digits makes int.Parse throw.
    /// </summary>
    public int SortListGame(Transform a, Transform b)
    {
        string sub_a = a.gameObject.name;
        string sub_b = b.gameObject.name;

        int numb_a = int.Parse(Regex.Match( sub_a, @"\d+").Value);
        int numb_b = int.Parse(Regex.Match(sub_b, @"\d+").Value);
        return numb_a - numb_b;
    }

	
    System.Collections.IEnumerator loadlastAction(){

        // Waiting one frame lets the freshly built grid settle before a saved item action runs.
        // Each action is nulled after it runs so it fires once, and the money-type action follows
        // 0.25 s after the item action.
        yield return 0;
        if (GameItem.LastAction != null){
            GameItem.LastAction();
        }
        GameItem.LastAction = null;

        yield return new WaitForSeconds(0.25f);
        if (LastMoneyTypePlayAction != null){
            LastMoneyTypePlayAction();
        }
        LastMoneyTypePlayAction = null;
    }

    private void onMainGameItemClick(GameCode game_id)
    {
        // Clicks that come before the list has been built are ignored.
        if (MainGamesList == null || MainGamesList.Count == 0){
            return;
        }

        GameController.onLoading(true);
        // The request uses the currently chosen room and bet money type.
        MessageSender.MBoardListRequest(game_id, GameController.CurrentRoomId, GameController.TypeMoneyBet);
    }

    //Remove tat ca choosing highlights cua list games
    public void onResetChooseGame()
    {
        // Only main-game items have their mark cleared; mini-game items are not touched.
        foreach (var item in MainGamesList)
        {
            GameItem itemController = item.GetComponent<GameItem>();
            itemController.setMarkVisible(false);
        }
    }

    public void showAllowBonus()
    {
        // The light effect is not shown while the gift popup is already open.
        if (!GameController.Instance.PopupGift.gameObject.activeSelf)
        {
            LightEffect.SetActive(true);
        }
    }

    public void hideAllowBonus()
    {
        LightEffect.SetActive(false);
    }

    public void onPlayZenClick()
    {
        GameController.onLoading(true);
        // Without a chosen game, the loading overlay is closed again and a toast is shown instead.
        if (GameController.CurrentGameId != GameCode.NONE)
        {
            MessageSender.MPlay(GameController.CurrentGameId, TypeMoney.Zen);
        }
        else
        {
            GameController.onLoadComplete();
            GameController.showToast("Vui lòng chọn game");
        }
        // Before login, the click is stored so loadlastAction replays it once showListGame runs
        // while logged in. onPlayGoldClick does the same with Gold.
        if (!GameController.IsLogin)
            LastMoneyTypePlayAction = onPlayZenClick;
    }

    public void onPlayGoldClick()
    {
        GameController.onLoading(true);
        if (GameController.CurrentGameId != GameCode.NONE)
        {
            MessageSender.MPlay(GameController.CurrentGameId, TypeMoney.Gold);
        }
        else
        {
            GameController.onLoadComplete();
            GameController.showToast("Vui lòng chọn game");
        }
        if (!GameController.IsLogin)
            LastMoneyTypePlayAction = onPlayGoldClick;
    }

    public void onListBoardClick()
    {
        if (GameController.IsLogin){
            GameController.onLoading(true);
            if (GameController.CurrentGameId != GameCode.NONE)
            {
                MessageSender.MBoardListRequest(GameController.CurrentGameId, GameController.CurrentRoomId, GameController.TypeMoneyBet);
            }else{
                GameController.showToast("Vui lòng chọn game");
            }
        }else{
            if (WelsaLinSdk.Instance.EnableSDK){
                GameController.Instance.onLoginSDK();
            }else{
                GameController.Instance.setScreen(ScreenCode.LOGIN);
		    }
        }		
    }


    public void onBoardClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

    public void onTournamentClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

    public void onArenaClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

   
    public void onVipClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }


    public void onEventClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

  
    public void onGiftClick()
    {
        if (GameController.IsLogin){
            if (!CANT_GIFT)
            {
                GameController.showToast(Localization.Get("comming_soon"));
            }else{
                GameController.Instance.PopupGift.gameObject.SetActive(true);
            }
        }else{
            if (WelsaLinSdk.Instance.EnableSDK){
                GameController.Instance.onLoginSDK();
            }else{
                GameController.Instance.setScreen(ScreenCode.LOGIN);
		    }
        }		
    }    

    public void onNewsClick()
    { 
        GameController.onLoading(true);
        MessageSender.MGetListAdvertisement();
    }    

    public void onShopClick()
    {
        var dataVersion = GameController.GetVersionConfig();
        // As in OnBuyZen, only a present config with this key false diverts to
        // processGooglePlayVersion; a missing config lets the shop flow continue.
        if (dataVersion != null && !dataVersion["NapThe"].AsBool)
        {
            processGooglePlayVersion();
            return;
        }

        if (GameController.IsLogin){
            onTopupClick();
        }else{
            if (WelsaLinSdk.Instance.EnableSDK){
                GameController.Instance.onLoginSDK();
            }else{
                GameController.Instance.setScreen(ScreenCode.LOGIN);
		    }
        }		
    }
    
    public void onRankingClick()
    {
        GameController.Instance.PopupRankings.show(0);
    }
    
    public void earnMoneyClick()
    {

        var dataVersion = GameController.GetVersionConfig();
        if (dataVersion != null && !dataVersion["DoiThuong"].AsBool)
        {
            processGooglePlayVersion();
            return;
        }

        if (GameController.IsLogin)
        {
            if (!CANT_OPEN_CASH_OUT)
            {
                GameController.showToast(Localization.Get("comming_soon"));
            }
            else
            {
                GameController.Instance.PopupCashOut.CheckMiniGameAuto();
                GameController.Instance.PopupCashOut.gameObject.SetActive(true);
            }
        }
        else
        {
            if (WelsaLinSdk.Instance.EnableSDK){
                GameController.Instance.onLoginSDK();
            }else{
                GameController.Instance.setScreen(ScreenCode.LOGIN);
		    }
        }
    }

    public void processGooglePlayVersion()
    {
        GameController.showConfirm2(false, "Để thực hiện thao tác này, bạn vui lòng tải phiên bản game tại trang chủ http://gameportal.example", delegate ()
        {
            // On confirm, the dialog opens Const.MainAndroidVersionLink, and does nothing when
            // that constant is empty.
            if (string.IsNullOrEmpty(Const.MainAndroidVersionLink))
                return;

             Application.OpenURL(Const.MainAndroidVersionLink);
        });
    }

    public void onOpenPnMG()
    {
        // Toggles the in-game mini list: a call while it is visible hides it and returns. When
        // opening, clear must run before show, because show builds nothing while the area still
        // has children. onRunAtion then replays the background tween.
        if (!GameController.Instance.PanelListMiniInGame.gameObject.activeSelf)
            GameController.Instance.PanelListMiniInGame.gameObject.SetActive(true);
        else
        {
            GameController.Instance.PanelListMiniInGame.gameObject.SetActive(false);
            return;
        }
        GameController.Instance.PanelListMiniInGame.clear();
        GameController.Instance.PanelListMiniInGame.show();
        GameController.Instance.PanelListMiniInGame.onRunAtion();
    }

    public void onClosePnMG()
    {
        // This null check makes closing do nothing when no list panel is assigned.
        if (GameController.Instance.PanelListMiniInGame != null)
        {
            GameController.Instance.PanelListMiniInGame.gameObject.SetActive(false);
        }
    }
}
