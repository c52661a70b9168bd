/*
 * One row of the board list: init shows a CBoard's name, its bet with currency and players as
 * "3/4", and a click runs the given callback.
 */
using UnityEngine;

public class BoardItem : MonoBehaviour
{
	public UILabel lblName;

	public UILabel lblBet;

	public UILabel lblPlayers;

	private EndCallback onClickAction;

	public void init(CBoard board, EndCallback callback)
	{
		lblName.text = board.Name;
		lblBet.text = AppUtils.FormatMoney(board.MoneyRequire) + " " + NameTypeMoney.Get(board.BetMoneyType);
		lblPlayers.text = board.NumPlayer + "/" + board.MaxPlayer;
		onClickAction = callback;
	}

	private void OnClick()
	{
		onClickAction();
	}
}
