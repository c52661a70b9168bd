/*
 * show opens the popup, hides the line-effect camera and sends a ranking request with the game's
 * code, the ranking tag and the current roll currency. The reply's rows go to loadItemsRank.
 * closeRanking hides the popup and brings the camera back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon
{
	/// <summary>
	/// Ranking popup of the biggest winners in the currency being rolled. Rows from the server are
	/// [id, name, amount] and fill pooled RankingItems.
	/// </summary>
	public class SlotRanking : MonoBehaviour {
		public GameObject RankingItemPrefab;
		public UIGrid Grid;
		public UIScrollView ScrollView;
		List<RankingItem> rankItems = new List<RankingItem>();

		public void show () {
			gameObject.SetActive(true);
			SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(false);
			MiniGameManager.SendMessage(new Dictionary<byte, object> {
				{ 102, SlotMachine.Instance.Code },
				{ 103, SlotMachineTag.M_RANKING },
				{ 1, SlotMachine.Instance.typeMoneyRoll }
			});
		}

		public void closeRanking () {
			gameObject.SetActive(false);
			SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(true);
		}

		public void loadItemsRank (object[][] data) {
			// Pooled rows past the reply's length are hidden rather than destroyed. New rows are
			// made from RankingItemPrefab only when a reply outgrows the pool. Each row's rank is
			// its 1-based position in the reply, and its amount is unboxed as a long.
			for (int i = 0; i < rankItems.Count; i++) {
				rankItems[i].gameObject.SetActive(i < data.Length);
			}
			for (int i = 0; i < data.Length; i++) {
				if (i == rankItems.Count) {
					rankItems.Add(NGUITools.AddChild(Grid.gameObject, RankingItemPrefab).GetComponent<RankingItem>());
				}
				rankItems[i].SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
			}
			Grid.Reposition();
			ScrollView.ResetPosition();
		}
	}
}
