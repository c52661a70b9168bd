/*
 * Runs the client side of a five-reel slot machine mini game built on Unity and NGUI. At start it
 * builds the reel grid. While no spin is in flight it lets the player pick lines, bet step,
 * currency and an auto-spin count, and it sends roll requests through MiniGameManager. Server
 * replies come into OnOperationResponse, which dispatches by sub-operation code to handlers that
 * store balances, jackpot fund, free spins and winning lines, then start every reel. FindMatch
 * shows the stored result, cycles win-line highlights through RepeatAction, and opens the bonus
 * game or schedules the next auto roll. The static locked flag and isRolling together keep at most
 * one roll request outstanding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class SlotMachine : MonoBehaviour, IGame
{
    /// <summary>
    /// Set in Awake to the most recently awakened machine; FindMatch starts its delayed auto rolls
    /// through this reference.
    /// </summary>
    public static SlotMachine Instance;
    public UISprite PrizeMoneyIcon;
    public UIPanel slotMachinePanel;
    public GameObject history, itemHistory, scrollviewHistory;
    /// <summary>
    /// Pool of history rows that showHistory reuses and grows when a history response has more
    /// entries than rows.
    /// </summary>
    public List<itemHistory> listItemHistory;
    public SlotRanking slotRanking;
    public HistoryJPSlot historyJackPot;
    #region BaseMiniGame

    public UILabel MoneyLb;
    /// <summary>
    /// When true, a join response starts an unlimited auto run and rolls at once, and a bonus
    /// result opens the mini game without asking.
    /// </summary>
    public bool AutoPlayMiniSlotMachine;
    /// <summary>
    /// Free spins gained on the last roll, computed in RollResponseHandler and shown by FindMatch
    /// as "+N Free" only when positive.
    /// </summary>
    public long deltaFreeRoll;
    public LinearTutorial tutorial;
    /// <summary>
    /// Set only to 0, 3, 4 or 5 by the SelectScactter methods, and sent unchanged with every roll
    /// request.
    /// </summary>
    public int num_scacctter = 0;
    public int num_bonnus = 0;

    public UISprite sprTypeMoney;//nút đổi tiền cược
    public GameObject objGameMain;
    public DragBtRoll dragBtRoll;
    public UILabel txFreeRoll;
    public UILabel txPhienId;
    public UILabel txQuyThuong;
    public UIButton btSpin;
    public UIButton btPlusLine;//nút tăng số dòng cược
    public UIButton btMinusLine;//nút giảm số dòng cược
    public UIButton btPlusBet;//nút tăng tiền cược
    public UIButton btMinusBet;//nút giảm tiền cược
    public UIButton btMaxBet;
    /// <summary>
    /// Pool of floating result labels; showTextPlusMoney reuses an inactive one before it
    /// instantiates another.
    /// </summary>
    public List<GameObject> listItemTextPlus = new List<GameObject>();
    public GameObject listTextPlusMoney,itemPlusMoney;


    public Camera cameraEffectLine;


    /// <summary>
    /// Jackpot fund of the active currency, shown in txQuyThuong; set on join, on fund updates for
    /// the same currency and on each roll response.
    /// </summary>
    public long quyThuong;
    /// <summary>
    /// Balance reported by the server for the active currency; FindMatch copies it into Mine.Zen or
    /// Mine.Gold once the result is shown.
    /// </summary>
    public long moneySlotMachine;

    public int solanmoMSM = 0;
    /// <summary>
    /// Results counted in the current auto run; FindMatch compares it with maxAuto and calls reset
    /// when the target is reached.
    /// </summary>
    public int countAuto = 0;
    /// <summary>
    /// True from the moment RollRequest sends until FindMatch, an error or a reset clears it; while
    /// true, bet, line and currency changes are refused.
    /// </summary>
    public bool isRolling;
    public int Code { get; set; }
    public string Name { get; set; }
    public bool Enable { get; set; }
    public string Icon { get { return "icon_game_phom"; } set { } }

    public TypeMoney typeMoneyRoll { get; set; }
    /// <summary>
    /// Set only by RollResponseHandler and cleared by restartStatus; onJoinSlotMachine reads the
    /// join flag into a local variable of the same name.
    /// </summary>
    private bool statusBonus { get; set; }
    private int curentType = -1;

    public GameObject objMiniSlotMachine;

    /// <summary>
    /// Amount won on the last roll, stored by RollResponseHandler and shown by FindMatch in the win
    /// label and the floating text.
    /// </summary>
    long totalWinValue = 0;
    /// <summary>
    /// Set from each roll response; when true, FindMatch shows the free-spin summary with
    /// totalWinEndFree and then clears it.
    /// </summary>
    public bool statusEndFreeRoll = false;
    public long totalWinEndFree = 0;
    public long nhanGiaiThuong { get; set; }
    public long tongThuong { get; set; }
    /// <summary>
    /// Jackpot amount of the last roll: 0 unless the response carries key 25. It is shown with the
    /// jackpot effect only when the roll also starts a bonus.
    /// </summary>
    public long WinQuyThuong = 0;
    /// <summary>
    /// Target number of spins for the current run. 1 is a single spin, and -1 means no count limit,
    /// because FindMatch never counts toward -1.
    /// </summary>
    public int maxAuto = 1;//số lần auto >0 hoặc bằng bonus thì -1
    public long phienId { get; set; }
    /// <summary>
    /// kiểm tra đủ tiền hoặc còn lượt miễn phí để quay
    /// </summary>
    /// <returns></returns>
    public bool checkCanRoll()
    {
        // A player with free spins left always passes, whatever the balance. Otherwise both checks
        // run for the active currency, and any failure shows a toast and calls reset, which also
        // ends an auto run. Example: Gold balance 400 with totalBet 500 fails the second check. A
        // currency other than Zen or Gold passes with no balance check.
        if (freeRoll <= 0)
        {
            if (typeMoneyRoll == TypeMoney.Zen)
            {
                if (Mine.Zen <= 0)
                {
                    GameController.showToast(Localization.Get("out_of_zen"));
                    reset();
                    return false;
                }
                else if (Mine.Zen < totalBet)
                {
                    GameController.showToast(Localization.Get("not_enough_zen_to_spin"));
                    reset();
                    return false;
                }
            }
            else if (typeMoneyRoll == TypeMoney.Gold)
            {
                if (Mine.Gold <= 0)
                {
                    GameController.showToast(Localization.Get("out_of_gold"));
                    reset();
                    return false;
                }
                else if (Mine.Gold < totalBet)
                {
                    GameController.showToast(Localization.Get("not_enough_gold_to_spin"));
                    reset();
                    return false;
                }
            }
        }
        return true;
    }

    public List<Line> listLine;
    public GameObject cellItemPrefab, listCellsItem;
    Vector3 cellSize = new Vector3(158, 128, 1);
    public Vector3 cellScale = new Vector3(1, 1, 1);
    int totalCol = 5, totalRow = 7;
    public int lanes = 5;
    int bet = 1;
    Transform[] lines;
    Line[] lineList;
    public Tile[] items;
    public bool isAuto = false;
    /// <summary>
    /// reset trạng thái auto, spin
    /// </summary>
    public void reset()
    {
        // Touches only UI and auto fields, not locked. The bet controls stay locked while free
        // spins remain, matching onJoinSlotMachine and RollResponseHandler, which lock them
        // whenever freeRoll is above 0.
        isAuto = false;
        btSpin.enabled = true;
        countAuto = 0;
        selectAuto = false;
        btSpin.GetComponent<UILabel>().text = Localization.Get("spin");
        isRolling = false;
        maxAuto = 1;

        openSelectAuto();
        if (freeRoll <= 0)
        {
            setStatusBtUnder(true);

        }

    }
    /// <summary>
    /// khóa các nút chọn auto khi bấm spin
    /// </summary>
    public void lockSelectAuto()
    {
        // Disables both the toggle and the button of each auto selector, so the chosen count
        // cannot change while a spin or run is under way.
        for (int i = 0; i < btSelectAutos.Length; i++)
        {
            btSelectAutos[i].GetComponent<UIToggle>().enabled = false;
            btSelectAutos[i].enabled = false;
        }
    }
    /// <summary>
    /// mở khóa nút chọn auto, reset nút chọn auto
    /// </summary>
    public void openSelectAuto() //unlockSelectAuto
    {
        // Each selector is unchecked before it is re-enabled; the selectAuto flag itself is
        // cleared by callers such as reset and Roll.
        for (int i = 0; i < btSelectAutos.Length; i++)
        {
            btSelectAutos[i].GetComponent<UIToggle>().Set(false);
            btSelectAutos[i].GetComponent<UIToggle>().enabled = true;
            btSelectAutos[i].enabled = true;
        }
    }
    /// <summary>
    /// khóa và mở khóa các nút điều khiển tiền cược
    /// </summary>
    /// <param name="status"></param>
    public void setStatusBtUnder(bool status)
    {
        // Enables or disables the bet and line buttons, their toggles and the line label's
        // collider as one group. Roll passes false when a spin starts, and the free-spin paths
        // pass false as well.
        btMaxBet.enabled = status;
        btMinusBet.enabled = status;
        btPlusBet.enabled = status;
        btMinusLine.enabled = status;
        btPlusLine.enabled = status;
        lanesLabel.GetComponent<BoxCollider>().enabled = status;
        btMinusBet.GetComponent<UIToggle>().enabled = status;
        btPlusBet.GetComponent<UIToggle>().enabled = status;
        btMinusLine.GetComponent<UIToggle>().enabled = status;
        btPlusLine.GetComponent<UIToggle>().enabled = status;

    }

    /// <summary>
    /// Takes the first inactive pooled label. If none is free, it instantiates one from
    /// itemPlusMoney under listTextPlusMoney and adds it to the pool, so the pool grows only to the
    /// largest number of labels active at once.
    /// </summary>
    public void showTextPlusMoney(string conten)
    {
        GameObject textPlusMoney = null;
        for(int i=0;i< listItemTextPlus.Count; i++)
        {
            if (listItemTextPlus[i].active==false)
            {
                textPlusMoney = listItemTextPlus[i];
                break;
            }
        }
        if (textPlusMoney == null)
        {
            textPlusMoney = GameObject.Instantiate(itemPlusMoney);
            textPlusMoney.name = "textPlusMoney" + (listItemTextPlus.Count + 1);
            textPlusMoney.transform.parent = listTextPlusMoney.transform;
            textPlusMoney.transform.localScale = Vector3.one;
            textPlusMoney.SetActive(true);
            textPlusMoney.GetComponent<UILabel>().text = conten;
            listItemTextPlus.Add(textPlusMoney);
        }
        else
        {
            textPlusMoney.SetActive(true);
            textPlusMoney.GetComponent<UILabel>().text = conten;
        }
    }
    public void btCloseSlotMachine()
    {
        OnCloseGame();
    }
    /// <summary>
    /// thay đổi kiểu tiền đặt cược
    /// </summary>
    public void btChangeTypeMoney()
    {
        // Refused during auto, during a spin or while free spins remain. Otherwise it only sends a
        // request; typeMoneyRoll and the icons change when the ChangeTypeMoney response arrives.
        if (isAuto)
        {
            GameController.showToast(Localization.Get("cannot_change_while_spin"));
            return;
        }
        else if (isRolling)
        {
            GameController.showToast(Localization.Get("cannot_act_while_spin"));
            return;
        }
        else if (freeRoll > 0)
        {
            GameController.showToast(Localization.Get("still_have_free"));
            return;
        }
        // Sends the current currency; the new currency, balance and fund come back in the
        // ChangeTypeMoney case of OnOperationResponse.
        MiniGameManager.SendMessage(new Dictionary<byte, object>() { { 102, Code }, { 103, SlotMachineTag.ChangeTypeMoney }, { 1, typeMoneyRoll } });

    }
    /// <summary>
    /// bắt dữ liệu trả về khi join game và gán giá trị
    /// </summary>
    /// <param name="operationResponse">dữ liệu trả về từ sever</param>
    public void onJoinSlotMachine(OperationResponse operationResponse)
    {
        // Key 2 of the join response chooses between resuming the bonus mini game and showing the
        // main reels. On the main path it restores currency, free spins and line count, and reads
        // only the fund/balance pair of the active currency: keys 5 and 7 for Zen, 6 and 8 for
        // Gold. UpdateTotalBet runs last so the labels match the restored lines and bet.
        bool statusBonus = (bool)operationResponse[2];
        gameObject.SetActive(true);
        txPhienId.text = Localization.Get("phien_") + (Int64)operationResponse[3];
        if (statusBonus)
        {
            objGameMain.SetActive(false);
            objMiniSlotMachine.SetActive(true);
            objMiniSlotMachine.GetComponent<MiniSlotMachineManager>().joinMiniSlotMachine(operationResponse);
        }
        else
        {
            objGameMain.SetActive(true);
            btSpin.enabled = true;
            if (objMiniSlotMachine.active==true)
            {
                objMiniSlotMachine.SetActive(false);
            }
            TypeMoney typeMoney = (TypeMoney)(int)operationResponse[1];
            typeMoneyRoll = typeMoney;
            objMiniSlotMachine.SetActive(false);
            freeRoll = (int)operationResponse[4];
            int betIndexJoin = (int)(operationResponse.Parameters)[24];
            int linesJoin = (int)(operationResponse.Parameters)[25];
            lanes = linesJoin;
            lanesLabel.GetComponent<UIInput>().value = Localization.Get("line_") + lanes;

            // The saved bet index is applied only with free spins pending. Example: freeRoll 3 and
            // betIndexJoin 2 set betIndex to 2 and lock the bet controls; with freeRoll 0 the
            // current betIndex stays.
            if (freeRoll > 0)
            {
                betIndex = betIndexJoin;
                setStatusBtUnder(false);
            }
            txFreeRoll.text = Localization.Get("free_round_") + freeRoll;
            if (typeMoney == TypeMoney.Zen)
            {
                PrizeMoneyIcon.spriteName = "zen1";
                sprTypeMoney.spriteName = "zen1";
                sprTypeMoney.gameObject.GetComponent<UIButton>().normalSprite= "zen1";
                quyThuong = (long)operationResponse[5];
                moneySlotMachine = (long)operationResponse[7];
                Mine.Zen = moneySlotMachine;
            }
            else
            {
                PrizeMoneyIcon.spriteName = "gold";
                sprTypeMoney.spriteName = "gold";
                sprTypeMoney.gameObject.GetComponent<UIButton>().normalSprite = "gold";
                quyThuong = (long)operationResponse[6];
                moneySlotMachine = (long)operationResponse[8];
                Mine.Gold = moneySlotMachine;
            }
            txQuyThuong.text = AppUtils.FormatMoney(quyThuong, true);
            UpdateTotalBet();
        }
        // Case 301 in OnOperationResponse has already run restartStatus and reset, so AutoBonus is
        // not blocked; it sets maxAuto to -1 and selectAuto, and Roll then enters auto mode.
        if (AutoPlayMiniSlotMachine == true)
        {
            AutoBonus();
            Roll();
        }
    }

    public int freeRoll { get; set; }

    public int Sort { get; set; }

    /// <summary>
    /// load lại lịch sử trò chơi
    /// </summary>
    /// <param name="listContentHistory"></param>
    public void showHistory(object[][] listContentHistory)
    {
        // Every pooled row is hidden first. An empty array therefore leaves no rows visible and
        // does not turn the history panel on. A new row i is placed at y = 180 - i * 60 (itemWidth
        // is 0), so row 4 sits at -60. Odd rows enable their background sprite, which gives
        // alternating stripes.
        float itemWidth = 0;
        float posYInit = 180;
        float padding = 60;
        for (int i = 0; i < listItemHistory.Count; i++)
        {
            listItemHistory[i].gameObject.SetActive(false);
        }
        if (listContentHistory.Length > 0)
        {
            history.SetActive(true);
            for (int i = 0; i < listContentHistory.Length; i++)
            {
                if (i < listItemHistory.Count)
                {
                    listItemHistory[i].ShowItemHistory(listContentHistory[i]);
                    if (i % 2 != 0)
                    {
                        listItemHistory[i].GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        listItemHistory[i].GetComponent<UISprite>().enabled = false;
                    }
                }
                else
                {
                    GameObject temp = GameObject.Instantiate(itemHistory);
                    temp.transform.parent = scrollviewHistory.transform;
                    temp.transform.localScale = Vector3.one;
                    temp.transform.localPosition = new Vector3(0, posYInit - i * (padding + itemWidth), 0);
                    itemHistory item = temp.GetComponent<itemHistory>();
                    listItemHistory.Add(item);
                    if (i % 2 != 0)
                    {
                        temp.GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        temp.GetComponent<UISprite>().enabled = false;
                    }
                    item.ShowItemHistory(listContentHistory[i]);
                }
            }
        }
    }
    /// <summary>
    /// update quỹ thưởng khi có lần quay thưởng
    /// </summary>
    /// <param name="operationResponse"></param>
    public void onUpdateQuyThuong(OperationResponse operationResponse)
    {
        // Updates for the other currency are ignored. For the active one, key 2 holds the Zen fund
        // and key 1 the Gold fund.
        TypeMoney typeMoneyFollowUpdateQuyThuong = (TypeMoney)(int)operationResponse[3];
        if (typeMoneyFollowUpdateQuyThuong == typeMoneyRoll)
        {
            if (typeMoneyFollowUpdateQuyThuong == TypeMoney.Zen)
            {
                quyThuong = (long)operationResponse[2];
            }
            else
            {
                quyThuong = (long)operationResponse[1];
            }
            txQuyThuong.text = AppUtils.FormatMoney(quyThuong, true);
        }
    }
    /// <summary>
    /// reset trạng thái
    /// </summary>
    public void restartStatus()
    {
        // Clears the state flags, including the static locked, without touching any UI; join,
        // currency change and CheckMoney call it together with reset.
        isAuto = false;
        isRolling = false;
        statusBonus = false;
        countAuto = 0;
        maxAuto = 1;
        locked = false;
    }

    /// <summary>
    /// Dispatches server replies by sub-operation code. Each list-style response (history, ranking,
    /// jackpot) and the join and fund updates call GameController.onLoadComplete when done.
    /// </summary>
    public void OnOperationResponse(int subOperationCode, OperationResponse operationResponse)
    {
        switch (subOperationCode)
        {
            // Every other registered mini game with a different Code is closed. The state is reset
            // before the join data is read, and the panel is moved back to the origin at scale 1,
            // which undoes the off-screen parking that OnCloseGame uses during auto.
            case 301:
                Debug.Log("S_MINIGAME_JOIN_GAME_RES");
                foreach (var item in MiniGameManager.Instance.Games.Values)
                {
                    if (item.Code != Code)
                    {
                        item.OnCloseGame();
                    }
                }
                restartStatus();
                reset();//update hệ số chọn auto về 1
                onJoinSlotMachine(operationResponse);
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
                cameraEffectLine.gameObject.SetActive(true);

                MiniGameManager.Instance.MiniGameObject.GetComponent<PanelMiniGame>().showBoard((GameCode)Code);
                tutorial.StartTutorial();
                GameController.onLoadComplete();
                break;
            case SlotMachineTag.ROLL:
                Debug.Log("SlotMachineTag.ROLL");
                RollResponseHandler(operationResponse);
                break;
            case SlotMachineTag.ERROR:
                ErrorResponseHandler(operationResponse);
                break;
            // Only resets the controls; the locked flag is left as it is.
            case 601:
                reset();
                break;
            // Shows the server's text from key 1 and releases the roll lock, so the player can
            // change the bet and roll again.
            case SlotMachineTag.CheckMoney:
                locked = false;
                string toast = (string)operationResponse[1];
                GameController.showToast(toast);
                restartStatus();
                reset();//update hệ số chọn auto về 1
                break;
            case MiniSlotMachineTag.S_CREATE_MINI_SLOT_MACHINE:
                Debug.Log("SlotMachineTag.S_CREATE_MINI_SLOT_MACHINE");
                objMiniSlotMachine.SetActive(true);
                MiniSlotMachineManager.Instance.createMiniSlotMachine(operationResponse);
                break;
            case MiniSlotMachineTag.S_OPEN_BOX_MINI_SLOT_MACHINE:
                Debug.Log("SlotMachineTag.S_OPEN_BOX_MINI_SLOT_MACHINE");
                MiniSlotMachineManager.Instance.openBoxMSM(operationResponse);
                break;
            case SlotMachineTag.S_UPDATE_QUY_THUONG:
                onUpdateQuyThuong(operationResponse);
                GameController.onLoadComplete();
                break;
            // State is reset before the currency swap, so an auto run does not continue in the new
            // currency. Key 1 holds the fund and key 3 the balance. Only the fund label is written
            // here; the quyThuong field is next set by onUpdateQuyThuong or a roll response.
            case SlotMachineTag.ChangeTypeMoney:
                restartStatus();//reset trạng thái Auto
                reset();//update hệ số chọn auto về 1
                Debug.Log("SlotMachineTag.ChangeTypeMoney");
                typeMoneyRoll = (TypeMoney)(int)operationResponse[2];
                long moneySlotMachinetypeMoney = (long)operationResponse[3];
                long quyThuongTypeMoney = (long)operationResponse[1];
                moneySlotMachine = moneySlotMachinetypeMoney;
                txQuyThuong.text = AppUtils.FormatMoney(quyThuongTypeMoney, true);
                if (typeMoneyRoll != TypeMoney.Zen)
                {
                    PrizeMoneyIcon.spriteName = "gold";
                    sprTypeMoney.spriteName = "gold";
                    sprTypeMoney.gameObject.GetComponent<UIButton>().normalSprite = "gold";
                    Mine.Gold = moneySlotMachinetypeMoney;
                }
                else
                {
                    PrizeMoneyIcon.spriteName = "zen1";
                    sprTypeMoney.gameObject.GetComponent<UIButton>().normalSprite = "zen1";
                    sprTypeMoney.spriteName = "zen1";
                    Mine.Zen = moneySlotMachinetypeMoney;
                }
                break;
            // Key 2 is optional; the loading state is completed either way.
            case SlotMachineTag.S_HISTORY:
                if (operationResponse.Parameters.ContainsKey(2))
                {
                    object[][] listHistory = (object[][])operationResponse[2];
                    showHistory(listHistory);
                    Debug.Log(LitJson.JsonMapper.ToJson(listHistory));
                }
                GameController.onLoadComplete();
                break;
            case SlotMachineTag.S_RANKING:
                object[][] listRanking = (object[][])operationResponse[2];
                slotRanking.loadItemsRank(listRanking);
                GameController.onLoadComplete();
                break;
           case SlotMachineTag.S_JACKPOT_SLOT:
                object[][] listJackpotRanking = (object[][])operationResponse[2];
                historyJackPot.loadItemsJackPot(listJackpotRanking);
                GameController.onLoadComplete();
                break;
        }
    }

    public void OnEvent(EventData photonEvent)
    {
    }

    /// <summary>
    /// Each SelectScactter and SelectBonus method stores one fixed value that RollRequest sends
    /// with every following roll.
    /// </summary>
    public void SelectScactter1()
    {
        num_scacctter = 3;
    }
    public void SelectScactter2()
    {
        num_scacctter = 4;
    }
    public void SelectScactter3()
    {
        num_scacctter = 5;
    }
    public void SelectScactter4()
    {
        num_scacctter = 0;
    }

    public void SelectBonus1()
    {
        num_bonnus = 3;
    }
    public void SelectBonus2()
    {
        num_bonnus = 4;
    }
    public void SelectBonus3()
    {
        num_bonnus = 5;
    }
    public void SelectBonus4()
    {
        num_bonnus = 0;
    }

    #endregion
    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
        slotMachinePanel = this.gameObject.GetComponent<UIPanel>();
    }
    private void OnBalanceChangeSlot()
    {
        if (typeMoneyRoll == TypeMoney.Gold)
        {
            MoneyLb.text = AppUtils.FormatMoney(Mine.Gold);
        }
        else
        {
            MoneyLb.text = AppUtils.FormatMoney(Mine.Zen);
        }
    }
    public void onBackClick()
    {
        slotMachinePanel.depth = -100;
        GameController.Instance.setScreen(ScreenCode.LIST_MINI_GAMES);
    }
    private void Start()
    {
        // InitArena runs once here, so lineList and the tiles exist only after the first frame of
        // an active object.
        InitLabels();
        InitArena();
    }

    private void OnDisable()
    {
        Mine.OnZenChange -= OnBalanceChangeSlot;
        Mine.OnGoldChange -= OnBalanceChangeSlot;
    }

    private void OnEnable()
    {
        Mine.OnZenChange += OnBalanceChangeSlot;
        Mine.OnGoldChange += OnBalanceChangeSlot;
        restartStatus();
        reset();
    }

    public IEnumerator DelayAction(float dTime, System.Action callback)
    {
        yield return new WaitForSeconds(dTime);
        callback();
    }

    /// <summary>
    /// A recursive coroutine. callback1 runs on every pass while count is above 1, callback3 runs
    /// on the last pass, and callback2 runs just before the final wait. While the static locked is
    /// true, count is raised by one before the decrement, so the sequence holds its step until the
    /// pending roll is answered. Example, count 3 and unlocked: callback1, wait; callback1,
    /// callback2, wait; callback3, stop.
    /// </summary>
    public IEnumerator RepeatAction(float dTime, int count, System.Action callback1, System.Action callback2, System.Action callback3)
    {

        if (locked)
        {
            count = count + 1;
        }
        if (count > 1)
        {
            callback1();
        }
        else
        {
            callback3();
        }
        if (--count > 0)
        {
            if (count == 1)
            {
                callback2();
            }
            yield return new WaitForSeconds(dTime);
            StartCoroutine(RepeatAction(dTime, count, callback1, callback2, callback3));
        }

    }


    void InitLabels()
    {
        UpdateTotalBet();
        SetWin(0);
    }

    void InitArena()
    {
        lines = new Transform[totalCol];
        lineList = new Line[totalCol];
        for (int c = 0; c < totalCol; c++)
        {
            GameObject nodeParent = new GameObject();
            nodeParent.name = "Base" + (c + 1).ToString("000");
            nodeParent.transform.parent = listCellsItem.transform;
            nodeParent.transform.localPosition = new Vector3(0, -31, 0);
            nodeParent.transform.localScale = Vector3.one;
            GameObject node = new GameObject();
            node.name = "Line" + (c + 1).ToString("000");
            node.transform.parent = nodeParent.transform;
            node.transform.localScale = Vector3.one;
            node.transform.localPosition = new Vector2((c - totalCol / 2) * cellSize.x, cellSize.y * (totalCol+1) / 2 + cellSize.y / 4);
            lines[c] = node.transform;
            Line line = node.AddComponent<Line>();
            line.idx = c;
            listLine.Add(line);
            line._items = new Tile[totalRow];
            for (int t = 0; t < totalRow; t++)
            {
                GameObject item = GameObject.Instantiate(cellItemPrefab);
                item.name = "Tile" + (t + 1).ToString("000");
                item.transform.parent = node.transform;
                item.transform.localScale = cellScale;
                item.transform.localPosition = Vector3.down * t * cellSize.y;
                Tile tile = item.transform.GetComponent<Tile>();
                tile.height = cellSize.y;
                tile.slotMachine = this;
                // Random.Range with int bounds excludes the upper bound, so the symbol is already
                // 0 to totalSymbols - 1 and the modulo leaves it unchanged.
                tile.SetTileType(UnityEngine.Random.Range(0, PayData.totalSymbols) % PayData.totalSymbols);
                tile.lineScript = line;
                tile.idx = t;

                line._items[t] = tile;
            }
            line.idx = c;
            lineList[c] = line;
        }
        items = GetComponentsInChildren<Tile>();

        // Needs lineList to be complete, so it runs after the loop.
        ClearChoice();
    }


    public void PlusLanes()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;
        lanes++;
        if (lanes > 50)
        {
            lanes = 5;
        }
        UpdateTotalBet();
        lanesLabel.GetComponent<UIInput>().value = Localization.Get("line_") + lanes;
    }
    public void MinusLanes()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;
        lanes--;
        if (lanes == 4)
        {
            lanes = 50;
        }
        UpdateTotalBet();
        lanesLabel.GetComponent<UIInput>().value = Localization.Get("line_") + lanes;
    }

    public void Auto25()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;
        maxAuto = 25;
        countAuto = 0;
        selectAuto = true;
    }

    public void Auto50()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;
        maxAuto = 50;
        countAuto = 0;
        selectAuto = true;
    }
    public void Auto100()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;
        countAuto = 0;
        maxAuto = 100;
        selectAuto = true;
    }
    public void Auto200()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;
        countAuto = 0;
        maxAuto = 200;
        selectAuto = true;
    }
    public void AutoBonus()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;
        countAuto = 0;
        maxAuto = -1;//max bonus
        selectAuto = true;
    }
    /// <summary>
    /// check xem có tình trạng đang auto và đang quay ko
    /// </summary>
    /// <returns></returns>
    public bool checkAutoAndRolling()
    {
        // Returns true when the caller must abort, after showing the matching toast.
        if (isAuto)
        {
            GameController.showToast(Localization.Get("cannot_change_while_spin"));
            return true;
        }
        else if (isRolling)
        {
            GameController.showToast(Localization.Get("cannot_act_while_spin"));
            return true;
        }
        return false;
    }
    public void PlusBetLine()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;

        // Wraps from the last bet step back to 0.
        betIndex = (betIndex + 1) % PayData.betting.Length;
        UpdateTotalBet();
    }
    public void MinusBetLine()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;

        // From step 0 it wraps to the last step; otherwise it moves down one.
        if (betIndex > 0)
            betIndex = (betIndex - 1) % PayData.betting.Length;
        else
            betIndex = PayData.betting.Length - 1;
        UpdateTotalBet();
    }

    public void MaxBet()
    {
        bool checkStatus = checkAutoAndRolling();
        if (checkStatus)
            return;
        // Sets the highest bet step and 50 lines in one press.
        betIndex = PayData.betting.Length - 1;
        lanes = 50;
        UpdateTotalBet();
    }

    /// <summary>
    /// Index into PayData.betting. Every roll response overwrites it with the server's value.
    /// </summary>
    public int betIndex = 0;

    public void UpdateTotalBet()
    {
        // Example: if betting[betIndex] is 100 and lanes is 20, totalBet is 2000, which is the
        // amount checkCanRoll compares with the balance.
        int bet = PayData.betting[betIndex];
        totalBet = bet * lanes;

        lanesLabel.text = Localization.Get("line_") + lanes.ToString("#,##0");
        lineBetLabel.text = Localization.Get("bet_") + bet.ToString("#,##0");
        betLabel.text = Localization.Get("total_") + totalBet.ToString("#,##0");
    }
    private void SetWin(long val)
    {
        // Negative values show as 0.
        if (val < 0)
        {
            val = 0;
        }
        winLabel.text = Localization.Get("win_") + val.ToString("#,##0");
    }

    /// <summary>
    /// Per-spin stake, kept up to date by UpdateTotalBet and read by checkCanRoll.
    /// </summary>
    private int totalBet;
    public bool selectAuto = false;
    /// <summary>
    /// Static, so it is shared across all instances. RollRequest sets it and the roll, error and
    /// CheckMoney paths clear it; RepeatAction holds its step while it is true.
    /// </summary>
    public static bool locked = false;

    public UILabel moneyLabel, lanesLabel, lineBetLabel, betLabel, winLabel;
    public UIButton[] btSelectAutos;

    public void ShowJpHistory()
    {
        GeneralBoardController.GetInstance().OnJackPotMiniGameClick(GameCode.SLOT_MACHINE);
    }

    public virtual void Roll()
    {

        if (!(locked))
        {
            ClearChoice();
            ClearHighlight();
            if (isAuto == true)//hủy auto
            {
                Debug.Log("isAuto = true");
                isAuto = false;
                btSpin.GetComponent<UILabel>().text = Localization.Get("spin");
                selectAuto = false;
                maxAuto = 1;
                countAuto = 0;
                openSelectAuto();//mở khóa nút chọn auto
                if (freeRoll <= 0)
                {
                    setStatusBtUnder(true);//mở khóa nút cược

                }
            }
            else//bấm auto
            {
                Debug.Log("isAuto = false");
                lockSelectAuto();//khóa các nút chọn auto khi bấm Spin
                setStatusBtUnder(false);//khóa các nút cược khi bấm spin
                if (isRolling)
                {
                    GameController.showToast(Localization.Get("cannot_act_while_spin"));
                    return;
                }
                if (selectAuto == true)//có tích chọn auto trước khi bấm Spin
                {
                    isAuto = true; //bắt đầu auto
                    btSpin.GetComponent<UILabel>().text = Localization.Get("stop");
                    RollRequest();
                }
                else
                {
                    RollRequest();
                }

            }
        }
    }

    public void FindMatch()
    {

        SetWin(totalWinValue);
        string content = "";
        // Example: a win of 1500 with 2 new free spins gives the formatted "+1500" followed by "
        // +2 Free"; with neither, no label appears.
        if (totalWinValue > 0)
        {
            content += "+" + AppUtils.FormatMoney(totalWinValue);
        }
        if (deltaFreeRoll > 0)
        {
            content += " +"+deltaFreeRoll + " Free";
        }
        if(content!="")
            showTextPlusMoney(content);
        txFreeRoll.text = Localization.Get("free_round_") + freeRoll;
        txQuyThuong.text = AppUtils.FormatMoney(quyThuong, true);

        if (typeMoneyRoll == TypeMoney.Zen)
        {
            Mine.Zen = moneySlotMachine;
        }

        else if (typeMoneyRoll == TypeMoney.Gold)
        {
            Mine.Gold = moneySlotMachine;
        }
        isRolling = false;
        //show bingo
        if (bingoList.Count > 0)
            Debug.Log("-------------------");

        // bingoList, typeList and countList are parallel: entry i holds a winning line index, its
        // symbol and how many tiles matched from the first reel.
        for (int i = 0; i < bingoList.Count; i++)
        {
            int lineIdx = bingoList[i];
            TileType type = (TileType)typeList[i];
            int tileCount = countList[i];
            string objbing = " LINE " + (lineIdx + 1) + " :" + type + " : " + tileCount + " = ";
            for (int j = 0; j < tileCount; ++j)
            {
                int pick = PayData.line[lineIdx, j];
                objbing += ("(" + j + "," + pick + "), ");
            }
            Debug.Log(objbing);
        }
        //end show bingo
        if (statusBonus == true)//có bonus
        {
            isAuto = false;
            btSpin.enabled = false;
            if (WinQuyThuong > 0)
            {
                GameController.Instance.JackpotWinEffect.Show(WinQuyThuong);
            }
            if (AutoPlayMiniSlotMachine == true)
            {
                objMiniSlotMachine.GetComponent<MiniSlotMachineManager>().btShowMiniSlotMachine();
            }
            else
            {
                GameController.Instance.PopupConfirm2.show(true, "SlotMachine " + Localization.Get("can_play_mini_game"), objMiniSlotMachine.GetComponent<MiniSlotMachineManager>().btShowMiniSlotMachine);//hiển thị có muốn chơi mini game bonus hay không, có thì quay mini ngược lại thì hủy
            }
        }
        else
        {
            // Example: with maxAuto 25, the 25th result makes countAuto 25 and reset ends the run,
            // so the scheduling below sends no further roll.
            if (maxAuto != -1)
            {
                countAuto++;
                if (countAuto >= maxAuto)
                {
                    reset();
                }
            }
        }

        //highlight line win
        if (bingoList.Count > 0)
        {
            isHighlight = true;

            StartCoroutine(RepeatAction(0.3f, bingoList.Count + 1, () =>
            {
                if (cameraEffectLine.gameObject.activeSelf)
                {
                    DisplayHighlight(0, 2);
                }
            }, () =>
            {
            }, () =>
            {
                WIN_NUMBER++;
                if (cameraEffectLine.gameObject.activeSelf)
                {
                    ClearHighlight();
                }

                // An auto run keeps going after 1 s while the summary is shown. The popup's OK
                // button also calls RollRequest, which drops that second call while the first is
                // still in flight.
                if (statusEndFreeRoll == true)
                {
                    string freeSpinResult = "SlotMachine " + Localization.Get("free_spin_result") + totalWinEndFree.ToString() + " " + NameTypeMoney.Get(typeMoneyRoll);
                    GameController.Instance.PopupConfirm2.show(true, freeSpinResult, btOkPopUpEndFreeRoll);
                    GameController.Instance.PopupConfirm2.WaitClose(3);
                    statusEndFreeRoll = false;
                    if (isAuto == true)
                    {
                        StartCoroutine(Instance.DelayAction(1, () =>
                        {
                            RollRequest();
                        }));
                    }
                }
                else if (isAuto == true)
                {
                    StartCoroutine(Instance.DelayAction(1, () =>
                    {
                        RollRequest();
                    }));
                }
            }));
        }
        else
        {
            // With no winning line the next auto roll is scheduled at once, with the same
            // free-spin summary handling as the winning branch.
            LOSE_NUMBER++;
            if (statusEndFreeRoll == true)
            {
                string freeSpinResult = "SlotMachine " + Localization.Get("free_spin_result") + totalWinEndFree.ToString() + " " + NameTypeMoney.Get(typeMoneyRoll);
                GameController.Instance.PopupConfirm2.show(true, freeSpinResult, btOkPopUpEndFreeRoll);
                GameController.Instance.PopupConfirm2.WaitClose(3);
                statusEndFreeRoll = false;
                if (isAuto == true)
                {
                    StartCoroutine(Instance.DelayAction(1, () =>
                    {
                        RollRequest();
                    }));
                }
            }
            else if (isAuto == true)
            {
                StartCoroutine(Instance.DelayAction(1, () =>
                {
                    RollRequest();
                }));
            }
        }
        //end highlight
        if (totalWinValue > 0)
        {
            StartCoroutine(DelayAction(0.1f, () =>
            {

            }));
        }
    }

    public void btOkPopUpEndFreeRoll()
    {
        GameController.Instance.PopupConfirm2.hide();
        if (isAuto == true)
        {
            RollRequest();
        }
    }
    // Highlight Win
    bool isHighlight;
    /// <summary>
    /// Chooses which winning line is drawn next, cycling through bingoList modulo its count.
    /// </summary>
    int highlightCounter;
    public HighlightLine highlightLine;
    public void ClearHighlight()
    {
        isHighlight = false;
        highlightCounter = 0;
        highlightLine.SetVisible(false);
    }

    /// <summary>
    /// Draws the payline through all five reels and flashes only the first tileCount tiles, those
    /// that matched. baseY shifts the payline row into the seven-tile reel and baseX shifts the
    /// columns. Example: highlightCounter 3 with 2 winning lines draws bingoList[1].
    /// </summary>
    private void DisplayHighlight(int baseX, int baseY)
    {
        if (!isHighlight)
            return;

        if (bingoList.Count < 1)
            return;
        int lineDisable = highlightCounter % bingoList.Count;
        int lineIdx = bingoList[lineDisable];
        int tileCount = countList[lineDisable];
        List<Vector3> temp = new List<Vector3>();


        for (int t = 0; t < 5; ++t)
        {
            int pick = PayData.line[lineIdx, t];
            Tile item = lineList[t + baseX]._items[pick + baseY];
            Vector3 vt = new Vector3(item.transform.position.x, item.transform.position.y, 1);
            temp.Add(vt);
        }

        highlightLine.path = temp.ToArray();
        highlightLine.DrawLines();
        for (int t = 0; t < tileCount; ++t)
        {
            int pick = PayData.line[lineIdx, t];
            Tile item = lineList[t + baseX]._items[pick + baseY];
            item.ShowChoice(0.2f);
        }
        highlightCounter++;
    }

    public void ClearChoice()
    {

        ClearHighlight();

        foreach (var l in lineList)
        {
            foreach (var t in l._items)
            {
                t.UnSetChoice();
            }
        }

    }

    public void GoMenu()
    {

    }

    public void OnCloseGame()
    {
        if (!gameObject.activeSelf)
            return;

        if (isAuto)
        {
            gameObject.transform.localPosition = new Vector3(10000, 10000, 0);
            cameraEffectLine.gameObject.SetActive(false);
        }
        else
        {
            if (!gameObject.activeSelf)
                return;

            gameObject.SetActive(false);
            restartStatus();
            reset();//update hệ số chọn auto về 1
        }
        PanelMiniGame.Instance.hideMark();
    }

    #region API

    /// <summary>
    /// Parallel lists, replaced by every roll response and read by FindMatch and DisplayHighlight.
    /// </summary>
    List<int> bingoList = new List<int>();
    List<int> typeList = new List<int>();
    List<int> countList = new List<int>();
    /// <summary>
    /// Static; replaced with the rows of key 1 on every roll response.
    /// </summary>
    public static List<int[]> RolledItem = new List<int[]>();
    /// <summary>
    /// Incremented by FindMatch for rolls with and without winning lines.
    /// </summary>
    public int WIN_NUMBER;
    public int LOSE_NUMBER;
    public AudioSource spinSound;
    public AudioSource stopSound;
    public AudioSource cashSound;


    public void RollRequest()
    {
        bool cancelRoll = !checkCanRoll();
        if (cancelRoll)
        {
            return;
        }
        if ((!(locked)) && (!isRolling))
        {
            dragBtRoll.Roll();
            isRolling = true; 
            locked = true;
            MiniGameManager.SendMessage(new Dictionary<byte, object>() { { 102, Code }, { 103, SlotMachineTag.ROLL }, { 1, betIndex },
            { 2, lanes }, { 3, typeMoneyRoll }, { 4, num_scacctter }, { 5, num_bonnus } });
        }
        else
        {
            Debug.Log("Server not response roll item yet, please wait for another roll");
        }
    }

    protected virtual void RollResponseHandler(OperationResponse operationResponse)
    {
        Debug.Log("RollResponseHandler");
        totalWinEndFree = 0;
        deltaFreeRoll = 0;
        statusEndFreeRoll = false;
        locked = false;
        int[][] winItem = (int[][])operationResponse.Parameters[1];
        totalWinValue = (long)operationResponse.Parameters[2];
        int lastFreeRoll = (int)operationResponse.Parameters[3];
        // Example: freeRoll 3 before and 5 reported gives 5 - 3 = 2, plus 1 for the free spin just
        // used, so 3 are gained. With 0 before and 0 after it stays 0.
        deltaFreeRoll = lastFreeRoll - freeRoll;
        if (freeRoll > 0) deltaFreeRoll++;
        freeRoll = lastFreeRoll;
        TypeMoney typeMoneyResponse = (TypeMoney)(int)operationResponse.Parameters[4];
        phienId = (long)operationResponse.Parameters[5];
        bingoList = new List<int>((int[])operationResponse.Parameters[6]);
        typeList = new List<int>((int[])operationResponse.Parameters[7]);
        countList = new List<int>((int[])operationResponse.Parameters[8]);
        if (typeMoneyResponse == TypeMoney.Zen)
        {
            quyThuong = (long)operationResponse.Parameters[10];
            moneySlotMachine = (long)operationResponse.Parameters[13];
            Mine.Zen = (long)operationResponse.Parameters[11];
        }
        else
        {
            quyThuong = (long)operationResponse.Parameters[9];
            moneySlotMachine = (long)operationResponse.Parameters[14];
            Mine.Gold = (long)operationResponse.Parameters[12];
        }
        // A local variable that shadows the field; it is written to this.betIndex further down.
        int betIndex = (int)operationResponse.Parameters[15];
        int line = (int)operationResponse.Parameters[16];
        RolledItem = new List<int[]>();
        foreach (int[] item in winItem)
        {
            RolledItem.Add(item);
        }
        statusEndFreeRoll = (bool)operationResponse.Parameters[22];
        totalWinEndFree = (long)operationResponse.Parameters[21];
        WinQuyThuong = 0;
        if (operationResponse.Parameters.ContainsKey(25))
        {
            WinQuyThuong = (long)operationResponse.Parameters[25];
        }
        this.betIndex = betIndex;
        lanes = line;
        lanesLabel.GetComponent<UIInput>().value = Localization.Get("line_") + lanes;
        UpdateTotalBet();
        // While free spins remain, the bet controls stay locked.
        if (freeRoll > 0)
        {
            setStatusBtUnder(false);
        }
        Debug.Log("get data thanh cong");
        txPhienId.text = Localization.Get("phien_") + phienId;

        Debug.Log("start check statusbonus");
        statusBonus = (bool)operationResponse.Parameters[17];

        if (statusBonus == true)
        {
            solanmoMSM = (int)operationResponse.Parameters[18];
            tongThuong = (long)operationResponse.Parameters[19];
            nhanGiaiThuong = (long)operationResponse.Parameters[20];

        }
        Debug.Log("start roll");
        foreach (var item in listLine)
        {
            item.onRollResponse();
        }
        Debug.Log("end roll");
    }

    /// <summary>
    /// Unlocks sending and clears isRolling so the player can retry after the error toast.
    /// </summary>
    protected virtual void ErrorResponseHandler(OperationResponse operationResponse)
    {
        locked = false;
        // isAuto is left as it is, so an auto run stays marked active with no roll pending until
        // the player presses the button, and Roll then ends the run.
        isRolling = false;
        string toast = (string)operationResponse[1];
        GameController.showToast(toast);
    }

    #endregion
}
