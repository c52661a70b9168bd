using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;

public class BaCayBoardController : BaseBoardController
{
	/// <summary>
	/// Auto play: ready again by itself at the end of every round.
	/// </summary>
	public UIToggle AutoReady;

	public BaCayTutorial BaCayTutorial;

	public override void onBoardInfosResponse(OperationResponse operation_response)
	{
		base.onBoardInfosResponse(operation_response);
		BaCayTutorial.IsStart = (Status == BoardStatus.PLAYING);
		BaCayTutorial.StartInviteTutorial(ListPlayers);
	}

	public override void onStartGame(OperationResponse operation_response)
	{
		base.onStartGame(operation_response);
		BaCayTutorial.IsStart = true;
	}

	public IEnumerator onEndGame(OperationResponse operation_response)
	{
		setPlayerBalances((long[])operation_response[1]);
		BaCayTutorial.IsStart = false;
		yield return new WaitForSeconds(3f);
		onWait();
		if (AutoReady.value && Mine.Status != PlayerStatus.VIEWING)
		{
			GeneralBoardController.onReadyClick();
		}
	}

	/// <summary>
	/// Turns auto play off; a non-empty message tells the player why.
	/// </summary>
	public void clearAuto(string message)
	{
		AutoReady.value = false;
		if (message != string.Empty)
		{
			GameController.showToast(message);
		}
	}
}
