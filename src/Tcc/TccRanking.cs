using System.Collections.Generic;
using UnityEngine;

namespace valdero
{
	/// <summary>
	/// A list popup filled from the server's rows: one item per row, whose children "0", "1", ...
	/// are labels for the row's columns (long columns shown as money).
	/// </summary>
	public abstract class TccListPopup : MonoBehaviour
	{
		public GameObject Grid;
		public GameObject ItemPrefab;

		protected abstract int SubCode { get; }

		public void onTabZenClick()
		{
			GameController.onLoading(true);
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[102] = TccConst.GAME_CODE;
			parameters[103] = SubCode;
			parameters[21] = TypeMoney.Zen;
			MiniGameManager.SendMessage(parameters);
		}

		public void show(object[][] rows)
		{
			Utils.cleanAllChilds(Grid);
			foreach (object[] row in rows)
			{
				GameObject item = Utils.createGO(ItemPrefab, Grid, Vector3.one, default(Vector3));
				for (int i = 0; i < row.Length; i++)
				{
					item.transform.FindChild(i.ToString()).GetComponent<UILabel>().text = (row[i] is long) ? AppUtils.FormatMoney((long)row[i]) : row[i].ToString();
				}
			}
			Grid.GetComponent<UIGrid>().enabled = true;
		}
	}

	/// <summary>
	/// Rows: rank, name, amount won.
	/// </summary>
	public class TccRanking : TccListPopup
	{
		protected override int SubCode
		{
			get { return 8; }
		}
	}
}
