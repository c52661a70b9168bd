/*
 * Settles the balances sent in key 1, waits three seconds, then puts the board back into waiting
 * via onWait.
 */
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;

public class SamBoardController : BaseBoardController
{
	public IEnumerator onEndGame(OperationResponse operation_response)
	{
		setPlayerBalances((long[])operation_response[1]);
		yield return new WaitForSeconds(3f);
		onWait();
	}
}
