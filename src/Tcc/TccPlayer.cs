/*
 * Shows the own balance in one currency at a time, zen by default or gold after showCoin, and
 * redraws it from Mine whenever either amount changes while this component is enabled. It also
 * holds the round's bet totals, which Reset sets back to zero.
 */
using UnityEngine;

namespace valdero
{
	/// <summary>
	/// The own player on the TCC board: balance in the chosen currency and the round's bet totals.
	/// </summary>
	public class TccPlayer : MonoBehaviour
	{
		public UILabel lbBalance;
		public UISprite sprMoney;
		public long ZenBet;
		public long GoldBet;
		public long TempBetZen;
		public long TempBetGold;
		private bool isZen = true;

		public long BalanceZen
		{
			get { return Mine.Zen; }
			set { Mine.Zen = value; }
		}

		public long BalanceGold
		{
			get { return Mine.Gold; }
			set { Mine.Gold = value; }
		}

		/// <summary>
		/// Each subscription is undone in OnDisable, so a disabled or destroyed panel is not
		/// redrawn by later balance changes.
		/// </summary>
		private void OnEnable()
		{
			Mine.OnZenChange += showBalance;
			Mine.OnGoldChange += showBalance;
		}

		private void OnDisable()
		{
			Mine.OnZenChange -= showBalance;
			Mine.OnGoldChange -= showBalance;
		}

		public void showZen()
		{
			isZen = true;
			showBalance();
		}

		public void showCoin()
		{
			isZen = false;
			showBalance();
		}

		private void showBalance()
		{
			// Both events call this, so a gold change while zen is chosen only redraws the zen
			// amount.
			lbBalance.text = AppUtils.FormatMoney(isZen ? Mine.Zen : Mine.Gold);
			sprMoney.spriteName = isZen ? "zen" : "gold";
		}

		public void Reset()
		{
			ZenBet = 0L;
			GoldBet = 0L;
			TempBetZen = 0L;
			TempBetGold = 0L;
		}
	}
}
