using System.Collections;
using UnityEngine;

/// <summary>
/// The jackpot win banner: shows the amount won for a few seconds.
/// </summary>
public class JackpotWinEffect : MonoBehaviour
{
	public UILabel lblMoney;

	public void Show(long money)
	{
		base.gameObject.SetActive(true);
		lblMoney.text = AppUtils.FormatMoney(money, true, string.Empty, string.Empty);
		StartCoroutine(hide());
	}

	private IEnumerator hide()
	{
		yield return new WaitForSeconds(3f);
		base.gameObject.SetActive(false);
	}
}
