using UnityEngine;

public class PopupCashOut : MonoBehaviour
{
	/// <summary>
	/// Stops the slot machine's auto play, so no spin changes the balance during the cash-out.
	/// </summary>
	public void CheckMiniGameAuto()
	{
		if (SlotMachine.Instance != null && SlotMachine.Instance.isAuto)
		{
			SlotMachine.Instance.reset();
		}
	}
}
