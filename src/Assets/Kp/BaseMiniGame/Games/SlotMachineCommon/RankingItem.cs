using UnityEngine;

namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon
{
	/// <summary>
	/// One row of the ranking and of the jackpot winners: place, player name and amount.
	/// </summary>
	public class RankingItem : MonoBehaviour {
		public UILabel rankLabel, nameLabel, moneyLabel;

		public void SetContent (int rank, string name, long money) {
			rankLabel.text = rank.ToString();
			nameLabel.text = name;
			moneyLabel.text = AppUtils.FormatMoney(money, true);
		}
	}
}
