/*
 * Runs the chest bonus game of up to 24 chests, tracked in statusBox. btShowMiniSlotMachine resets
 * the board and sends M_CREATE_MINI_SLOT_MACHINE. createMiniSlotMachine and joinMiniSlotMachine
 * build the board from replies. btOpenBox, called by a click or by autoPlay, sends
 * M_OPEN_BOX_MINI_SLOT_MACHINE, and openBoxMSM applies the reply. When soLanMo reaches zero it
 * updates the balance and returns through btGotoSlotMachine, at once under auto play or after a
 * delayed popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
#pragma warning disable 108,114

public class MiniSlotMachineManager : MonoBehaviour
{
	/// <summary>
	/// Set in OnEnable, so it points at the most recently enabled instance.
	/// </summary>
	public static MiniSlotMachineManager Instance;
	public UIButton[] listHom;
	public UISprite[] listSprHom;
	public UILabel PhienId, txSolanMoHom, txTongNhanThuong,txSoLanNhanTong;

	public string[] listSprEffect = new string[] {"1","2","3","4","5","6","7","8","9"}; 
	public string sprOpenBox = "hommo", sprCloseBox = "homdong";
    /// <summary>
    /// Indexed by the reward value from the reply, 0 to 23; values 16 to 19 show "x" and
    /// NhanGiaiThuong instead.
    /// </summary>
    string[] listSprGiaiThuong = new string[] { "+25", "+25", "+35", "+35", "+50", "+50", "+60", "+60", "+75", "+75", "+100", "+125", "+150", "+175", "+200", "+400", "xall", "xall", "xall", "xall", "+3 Rương", "+3 Rương", "+3 Rương", "+3 Rương" };

	int curentBox = -1;
	/// <summary>
	/// Parallel to listHom and listSprHom by chest position; true marks an opened chest.
	/// </summary>
	public bool[] statusBox = new bool[24];
	public TypeMoney curentTypeMoney
	{
		get;
		set;
	}
	public long phienId
	{
		get;
		set;
	}
	public int soLanMo
	{
		get;
		set;
	}
	public long tongThuong
	{
		get;
		set;
	}
	public float NhanGiaiThuong
	{
		get;
		set;
	}
	public long curentMoney
	{
		get;
		set;
	}
	public TypeMoney type
	{
		get;
		set;
	}
	void Start()
	{
	}

	void OnEnable()
	{
        Instance = this;
		for(int i = 0; i < listHom.Length; i++) {
            // Gives each chest's Box component its position, so listHom order defines chest
            // numbering.
            listHom[i].gameObject.GetComponent<Box>().posBox = i;
		}
	}

	public void btGotoSlotMachine(){
		MiniGameManager.SendMessage(new Dictionary<byte, object>{ 
			{ 102, SlotMachine.Instance.Code },
            { 103, 301 }, 
			{ 1, SlotMachine.Instance.typeMoneyRoll }
		}); 
	}

	/// <summary>
	/// Fills the counters from the values cached on SlotMachine, hides the main game and shows
	/// every chest closed, then asks the server to create the game; its reply sets the chests.
	/// </summary>
	public void btShowMiniSlotMachine(){
		soLanMo = SlotMachine.Instance.solanmoMSM;
		phienId = SlotMachine.Instance.phienId;
		tongThuong = SlotMachine.Instance.tongThuong;
		NhanGiaiThuong = SlotMachine.Instance.nhanGiaiThuong;
		PhienId.text = phienId.ToString();
		txSolanMoHom.text = "Số lần mở : "+ soLanMo.ToString();
		txTongNhanThuong.text = tongThuong.ToString();
		txSoLanNhanTong.text = "Nhân tổng thưởng : "+ NhanGiaiThuong.ToString();
		gameObject.SetActive (true);
        GameController.Instance.PopupConfirm2.hide();
        SlotMachine.Instance.objGameMain.SetActive(false);
        // Iterates listSprHom but also indexes listHom and statusBox, so each needs at least as
        // many entries.
        for (int i = 0; i < listSprHom.Length; i++)
        {
            listHom[i].enabled = true;
            listSprHom[i].spriteName = sprCloseBox;
            statusBox[i] = false;
            listHom[i].GetComponent<Box>().sprEffect.gameObject.SetActive(false);
            listHom[i].GetComponent<Box>().sprValueThuong.gameObject.SetActive(false);
        }
		MiniGameManager.SendMessage(new Dictionary<byte, object>{
			{ 102, SlotMachine.Instance.Code },
			{ 103, MiniSlotMachineTag.M_CREATE_MINI_SLOT_MACHINE }
		});
	}

	public void btOpenBox(int posBox){
		// Checks only local state; statusBox and soLanMo change when the reply reaches openBoxMSM,
		// not here.
		if (!statusBox[posBox]) {
			if (soLanMo > 0) {
				
				curentBox = posBox;
				Dictionary<byte, object> d = new Dictionary<byte, object>();
                d[1] = posBox;
                d[2] = curentTypeMoney;
                d[102] = SlotMachine.Instance.Code;
                d[103] = MiniSlotMachineTag.M_OPEN_BOX_MINI_SLOT_MACHINE;
                MiniGameManager.SendMessage(d);
			} else {
				GameController.showToast (Localization.Get ("out_of_open"));
			}
		}
		else{
			GameController.showToast (Localization.Get ("chest_already_open"));
		}
	}

	public void openBoxMSM(OperationResponse operationResponse)
	{
        // Keys 1, 6 and 7 hold success, the reward value and the chest position; each cast throws
        // if the reply holds another boxed type.
        bool success = (bool)operationResponse[1];
        int valueBox  = (int)operationResponse[6];
        int pos = (int)operationResponse[7];

        // A failed reply, or reward value -1 (already open) or -2 (no opens left), only shows a
        // toast and changes no state.
        if (!success)
        {
            GameController.showToast("khong ton tai mini slot machine");
        }
        else if (valueBox == -1)
        {
            GameController.showToast(Localization.Get("chest_already_open"));
        }
        else if (valueBox == -2)
        {
            GameController.showToast(Localization.Get("out_of_open"));
        
        }else{
			phienId = (long)operationResponse [2];
			soLanMo = (int)operationResponse [3];
			tongThuong = (long)operationResponse [4];
			// Key 5 is unboxed as long and then widened to the float property.
			NhanGiaiThuong = (long)operationResponse [5];
			PhienId.text = phienId.ToString();
			txSolanMoHom.text = "Số lần mở : " + soLanMo.ToString();
            txTongNhanThuong.text = AppUtils.FormatMoney(tongThuong, true);
			txSoLanNhanTong.text = "Nhân tổng thưởng : "+ NhanGiaiThuong.ToString();
            // The chest is picked by pos from the reply, not by curentBox.
            statusBox[pos] = true;
            listHom[pos].enabled = false;
            listSprHom[pos].spriteName = sprOpenBox;
            listHom[pos].GetComponent<Box>().sprValueThuong.gameObject.SetActive(true);
            // Reward values 16 to 19 show the current multiplier, e.g. NhanGiaiThuong 3 gives "x
            // 3".
            if(valueBox == 16 || valueBox==17 || valueBox == 18 || valueBox == 19){
                listHom[pos].GetComponent<Box>().sprValueThuong.text = "x "+NhanGiaiThuong.ToString();
            }else{
                listHom[pos].GetComponent<Box>().sprValueThuong.text = listSprGiaiThuong[valueBox];
            }
            listHom[pos].GetComponent<Box>().startEffect(listSprEffect,0.2f);
            

            // Last open: keys 8, 9 and 10 carry the reward, the new balance and the money type.
            // The balance replaces Mine.Gold or Mine.Zen, and the type becomes the slot machine's
            // typeMoneyRoll.
            if (soLanMo <= 0)
            {
                // check reward
                long moneyReward = (long)operationResponse[8];
                type = (TypeMoney)(int)operationResponse[10];
                curentMoney = (long) operationResponse[9];
                if (type == TypeMoney.Gold)
                {
                    Mine.Gold = curentMoney;
                }
                else if (type == TypeMoney.Zen)
                {
                    Mine.Zen = curentMoney;
                }
                
                string txAlerMess = Localization.Get("congrate_to_get");
                txAlerMess += moneyReward.ToString();
                // Any type other than Zen is labeled Gold.
                if (type == TypeMoney.Zen)
                {
                    txAlerMess += " Zen";
                }
                else
                {
                    txAlerMess += " Gold";
                }
				SlotMachine.Instance.typeMoneyRoll = type;

                // Auto play returns immediately; otherwise the popup's OK button calls
                // btGotoSlotMachine.
                if (SlotMachine.Instance.AutoPlayMiniSlotMachine)
                {
                    btGotoSlotMachine() ;
                }
                else{
                    StartCoroutine(showPopupConfirm2(true, txAlerMess, new EndCallback(btGotoSlotMachine), null));
                }
            }
        }
	}

    public IEnumerator showPopupConfirm2(bool invite_play, string message, EndCallback action_ok, EndCallback action_cancel)
    {
        // Runs on this component, so deactivating the panel during a wait stops the popups.
        yield return new WaitForSeconds(2);
        GameController.Instance.PopupConfirm2.show(invite_play, message, action_ok,action_cancel);

        yield return new WaitForSeconds(2);

        // Two seconds after the first popup, a finished free-roll run shows a second popup on
        // PopupConfirm2 whose OK only hides it.
        if (SlotMachine.Instance.statusEndFreeRoll)
        {
			string txString = "kết thúc quay miễn phí bạn được :"+SlotMachine.Instance.totalWinEndFree.ToString();
            GameController.Instance.PopupConfirm2.show(true,txString,new EndCallback(GameController.Instance.PopupConfirm2.hide),null);
        }
    }

	public void createMiniSlotMachine(OperationResponse operationResponse)
	{
		// Fields and labels are updated before success is checked, so both outcomes refresh the
		// counters.
		bool success = (bool)operationResponse [1];
		phienId = (long)operationResponse [2];
		soLanMo = (int)operationResponse [3];
		tongThuong = (long)operationResponse [4];
		NhanGiaiThuong = (long)operationResponse [5];
		// ListPosBoxActive and listValueReward are parallel: entry i of each describes one chest.
		int[] ListPosBoxActive = (int[])operationResponse [6];
		int[] listValueReward =  (int[])operationResponse [7];

		PhienId.text = phienId.ToString();
		txSolanMoHom.text =  "Số lần mở : "+soLanMo.ToString();
        txTongNhanThuong.text = AppUtils.FormatMoney(tongThuong, true);
		txSoLanNhanTong.text = "Nhân tổng thưởng : "+NhanGiaiThuong.ToString();
		if (success) {

            // On success the listed chests are reset to closed; chests not listed keep their
            // current state.
            for (int i = 0; i < ListPosBoxActive.Length; i++)
            {
				listHom[ListPosBoxActive[i]].enabled = true;
                listSprHom[ListPosBoxActive[i]].spriteName = sprCloseBox;
				statusBox[ListPosBoxActive[i]] = false;
                listHom[ListPosBoxActive[i]].GetComponent<Box>().sprValueThuong.gameObject.SetActive(false);
            }
		}else{
			
			// Otherwise the listed chests are shown opened with their rewards.
			for(int i = 0; i < ListPosBoxActive.Length; i++) {
				listHom[ListPosBoxActive[i]].enabled = false;
				listSprHom[ListPosBoxActive[i]].spriteName = sprOpenBox;
				statusBox[ListPosBoxActive[i]] = true;
                listHom[ListPosBoxActive[i]].GetComponent<Box>().sprValueThuong.gameObject.SetActive(true);
                if (listValueReward[i] == 16 || listValueReward[i] == 17 || listValueReward[i] == 18 || listValueReward[i] == 19)
                {
                    listHom[ListPosBoxActive[i]].GetComponent<Box>().sprValueThuong.text = "x "+ NhanGiaiThuong.ToString();
                }
                else
                {
                    listHom[ListPosBoxActive[i]].GetComponent<Box>().sprValueThuong.text = listSprGiaiThuong[listValueReward[i]];
                }
				
			}
		
		}
	}

	public void autoPlay(){
		if (SlotMachine.Instance.AutoPlayMiniSlotMachine) {
			// Collects closed chests, e.g. only 3 and 7 closed gives [3, 7], and Random.Range(0,
			// 2) picks index 0 or 1.
			List<int> listPosHomCon = new List<int>();
			for (int i = 0; i < statusBox.Length; i++) {
                if (!statusBox[i])
                {
					listPosHomCon.Add(i);
				}
			}
			if (listPosHomCon.Count > 0 && soLanMo > 0) {
				int numRamdom = UnityEngine.Random.Range (0, listPosHomCon.Count);
				btOpenBox (listPosHomCon [numRamdom]);
			} else {
				// No closed chest or no opens left ends auto play by clearing the flag.
				SlotMachine.Instance.AutoPlayMiniSlotMachine = false;
			}
		}
	}

	public void joinMiniSlotMachine(OperationResponse operationResponse)
	{
		
		// The money type goes into a local that hides the type property, and key 2 is not read.
		TypeMoney type = (TypeMoney)(int)operationResponse [1];
		phienId = (long)operationResponse [3];
		soLanMo = (int)operationResponse [4];
		tongThuong = (long)operationResponse [5];
		NhanGiaiThuong = (long)operationResponse [6];
		int[] ListPosBoxActive = (int[])operationResponse [7];
		int[] listValueReward =  (int[])operationResponse [8];
		PhienId.text = Localization.Get("phien_")+phienId.ToString();
		txSolanMoHom.text = "Số lần mở : "+soLanMo.ToString();
        txTongNhanThuong.text = AppUtils.FormatMoney(tongThuong, true);
		txSoLanNhanTong.text = "Nhân tổng thưởng : "+NhanGiaiThuong.ToString();
		
		// Unlike createMiniSlotMachine, every chest is reset to closed before the listed ones are
		// opened, so the board shows only what the reply lists.
		for (int i = 0; i < listSprHom.Length; i++)
		{
			listHom[i].enabled = true;
			listSprHom[i].spriteName = sprCloseBox;
			statusBox[i] = false;
			listHom[i].GetComponent<Box>().sprValueThuong.gameObject.SetActive(false);
		}
		
		for(int i = 0; i < ListPosBoxActive.Length; i++) {
			listHom[ListPosBoxActive[i]].enabled = false;
			listSprHom[ListPosBoxActive[i]].spriteName = sprOpenBox;
			statusBox[ListPosBoxActive[i]] = true;
			listHom[ListPosBoxActive[i]].GetComponent<Box>().sprValueThuong.gameObject.SetActive(true);
            if (listValueReward[i] == 16 || listValueReward[i] == 17 || listValueReward[i] == 18 || listValueReward[i] == 19)
            {
                listHom[ListPosBoxActive[i]].GetComponent<Box>().sprValueThuong.text = "x " + NhanGiaiThuong.ToString();
            }
            else
            {
                listHom[ListPosBoxActive[i]].GetComponent<Box>().sprValueThuong.text = listSprGiaiThuong[listValueReward[i]];
            }
		}
	}
}
