using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;

public class PokerBoardController : BaseBoardController
{
	/// <summary>
	/// Poker settles the table chips (key 2) along with the balances.
	/// </summary>
	public IEnumerator onEndGame(OperationResponse operation_response)
	{
		setPlayerBalances((long[])operation_response[1], (long[])operation_response[2]);
		yield return new WaitForSeconds(3f);
		onWait();
	}
}
