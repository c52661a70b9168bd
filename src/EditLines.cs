/*
 * Clamps the typed line count, stores it in SlotMachine.lanes and refreshes the total bet.
 */
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using UnityEngine;
#pragma warning disable 108,114

public class EditLines : MonoBehaviour
{
    private UIInput inPutLine;
    private int max = 50;
    void Start()
    {
    }

    void OnEnable()
    {
        inPutLine = gameObject.GetComponent<UIInput>();
    }

    void Update()
    {

    }

    /// <summary>
    /// Does nothing while auto play or a roll is running. Empty input gives 1. Non-numeric text
    /// parses to 0 and is rewritten as "1", and "75" is rewritten as "50", so lanes stays within 1
    /// to max.
    /// </summary>
    public void OnChangeLine()
    {
        bool checkAuto = SlotMachine.Instance.checkAutoAndRolling();
        if (checkAuto == true)
        {
            return;
        }
		int curentLine = 0;
        if (inPutLine.value != string.Empty)
        {
			int.TryParse(inPutLine.value, out curentLine);
			if (curentLine > max)
            {
                inPutLine.value = max.ToString();
				curentLine = int.Parse(inPutLine.value);
            }
			else if(curentLine <=0 ){
				inPutLine.value = "1";
				curentLine = int.Parse(inPutLine.value);
			}
		} else {
			curentLine = 1;
		}
		SlotMachine.Instance.lanes = curentLine;
		SlotMachine.Instance.UpdateTotalBet();

    }
}
