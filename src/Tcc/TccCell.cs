using System.Collections;
using UnityEngine;

namespace valdero
{
	/// <summary>
	/// One of the six cells. Stakes are kept per board (0..2) for each currency: confirmed ones
	/// (UserBet) and pending ones not yet sent (TempUserBet). A click stakes the chosen amount.
	/// </summary>
	public class TccCell : MonoBehaviour
	{
		public GameObject NewSprite;
		public UISprite sprCell;
		public UILabel lbUserBet;
		public UILabel lbTotalBet;
		public UILabel lbEffect;
		public Color winColor = Color.yellow;
		public long[] UserBetZen;
		public long[] UserBetGold;
		public long[] TempUserBetZen;
		public long[] TempUserBetGold;
		public bool IsClick;
		public int BoardNumber;
		public TypeMoney CellMoneyType;
		private long amount;
		private TccPlayer user;

		public void init()
		{
			UserBetZen = new long[3];
			UserBetGold = new long[3];
			TempUserBetZen = new long[3];
			TempUserBetGold = new long[3];
			IsClick = true;
			sprCell.color = Color.white;
			lbEffect.gameObject.SetActive(false);
			showUserBet();
		}

		public void setUser(TccPlayer player)
		{
			user = player;
		}

		public void setAmount(long value)
		{
			amount = value;
		}

		private void OnClick()
		{
			if (IsClick)
			{
				addUserBet(amount);
			}
		}

		public void addUserBet(long value)
		{
			if (CellMoneyType == TypeMoney.Zen)
			{
				TempUserBetZen[BoardNumber] += value;
				user.TempBetZen += value;
			}
			else
			{
				TempUserBetGold[BoardNumber] += value;
				user.TempBetGold += value;
			}
			showUserBet();
		}

		public void updateUserBet(long value)
		{
			if (CellMoneyType == TypeMoney.Zen)
			{
				UserBetZen[BoardNumber] = value;
			}
			else
			{
				UserBetGold[BoardNumber] = value;
			}
			showUserBet();
		}

		public void clearCurrentBet()
		{
			if (CellMoneyType == TypeMoney.Zen)
			{
				user.TempBetZen -= TempUserBetZen[BoardNumber];
				TempUserBetZen[BoardNumber] = 0L;
			}
			else
			{
				user.TempBetGold -= TempUserBetGold[BoardNumber];
				TempUserBetGold[BoardNumber] = 0L;
			}
			showUserBet();
		}

		/// <summary>
		/// Drops the pending stakes on every board; with only_temp false the confirmed ones and the
		/// win colour too (a new round).
		/// </summary>
		public void resetUserBet(bool only_temp = true)
		{
			for (int i = 0; i < 3; i++)
			{
				user.TempBetZen -= TempUserBetZen[i];
				user.TempBetGold -= TempUserBetGold[i];
				TempUserBetZen[i] = 0L;
				TempUserBetGold[i] = 0L;
				if (!only_temp)
				{
					UserBetZen[i] = 0L;
					UserBetGold[i] = 0L;
				}
			}
			if (!only_temp)
			{
				sprCell.color = Color.white;
			}
			showUserBet();
		}

		public void updateTotalBet(long value)
		{
			lbTotalBet.text = AppUtils.FormatMoney(value);
		}

		public void resetTotalBet()
		{
			updateTotalBet(0L);
		}

		public void changeColorWin()
		{
			sprCell.color = winColor;
		}

		public void showEffectBalance(long value, bool is_win)
		{
			lbEffect.text = (is_win ? "+" : "-") + AppUtils.FormatMoney(value);
			lbEffect.gameObject.SetActive(true);
			StartCoroutine(hideEffect());
		}

		private IEnumerator hideEffect()
		{
			yield return new WaitForSeconds(3f);
			lbEffect.gameObject.SetActive(false);
		}

		// Confirmed plus pending stake of the shown board and currency; pending shows in yellow.
		private void showUserBet()
		{
			bool zen = CellMoneyType == TypeMoney.Zen;
			long temp = zen ? TempUserBetZen[BoardNumber] : TempUserBetGold[BoardNumber];
			long bet = (zen ? UserBetZen[BoardNumber] : UserBetGold[BoardNumber]) + temp;
			lbUserBet.text = (bet > 0L) ? AppUtils.FormatMoney(bet) : string.Empty;
			lbUserBet.color = (temp > 0L) ? Color.yellow : Color.cyan;
		}
	}
}
