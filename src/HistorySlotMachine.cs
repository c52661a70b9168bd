/*
 * History panel. show opens it, hides SlotMachine.cameraEffectLine and selects the tab matching
 * typeMoneyRoll. Each tab click sends an M_HISTORY request with that money type and the player's
 * Mine.Id.
 */
using System.Collections.Generic;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using UnityEngine;

public class HistorySlotMachine : MonoBehaviour
{
	public UIButton TabZen;
    public UIButton TabGold;
    public HistorySlotMachine()
    {

    }

    public void onHistoryButtonClick(TypeMoney type)
    {
        MiniGameManager.SendMessage(new Dictionary<byte, object>{ 
            { 102, SlotMachine.Instance.Code },
            { 103, SlotMachineTag.M_HISTORY  }, 
            { 1, type }, 
            { 2, Mine.Id }
		});
    }

	void onTabHeaderClick(int index){
		// Index 0 means Zen and anything else Gold; the chosen tab's button is disabled so only
		// the other can be clicked.
		if(index == 0){
			TabZen.isEnabled = false; 
            TabGold.isEnabled = true; 
            onHistoryButtonClick(TypeMoney.Zen);
		}
		else{
            TabZen.isEnabled = true; 
            TabGold.isEnabled = false;
            onHistoryButtonClick(TypeMoney.Gold);
		}
	}

    public void show()
    {
        this.gameObject.SetActive(true);
		SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(false);
		// If typeMoneyRoll is neither Zen nor Gold, no tab is selected and no request is sent.
		if (SlotMachine.Instance.typeMoneyRoll == TypeMoney.Zen) {
			onTabHeaderClick(0);
            
		}
		else if(SlotMachine.Instance.typeMoneyRoll == TypeMoney.Gold) {
            onTabHeaderClick(1);
		}
    }

	public void TabZenClick(){
		onTabHeaderClick(0);
	}

	public void TabGoldClick(){
		onTabHeaderClick(1);
	}

    public void onCloseHistory()
    {
        
        this.gameObject.SetActive(false);
		SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(true);
    }
}
