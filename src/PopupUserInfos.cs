/*
 * Copies the player's details from Mine into the labels on each opening; later balance changes do
 * not update them.
 */
using UnityEngine;

public class PopupUserInfos : MonoBehaviour
{
	public UILabel lblName;

	public UILabel lblId;

	public UILabel lblZen;

	public UILabel lblGold;

	public void show()
	{
		lblName.text = Mine.Name;
		lblId.text = "ID: " + Mine.Id;
		lblZen.text = AppUtils.FormatMoney(Mine.Zen);
		lblGold.text = AppUtils.FormatMoney(Mine.Gold);
		gameObject.SetActive(true);
	}
}
