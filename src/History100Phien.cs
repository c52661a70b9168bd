/*
 * Panel with the Tài Xỉu result history. show opens it and sends 449 under key 103 with the Tài
 * Xỉu code through MiniGameManager, and showHistory100Phien draws the reply. Marks are pooled:
 * sprites are added to the grid only when the list grows, extra ones are hidden, and the Tài and
 * Xỉu counts go to the two labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class History100Phien : MonoBehaviour
{
	public static History100Phien Instance;

	public UIGrid grid;

	public GameObject itemPrefab;

	public UILabel txSumTai;

	public UILabel txSumXiu;

	private List<UISprite> items = new List<UISprite>();

	private void Awake()
	{
		Instance = this;
	}

	public void show()
	{
		base.gameObject.SetActive(true);
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[102] = TaiXiuBoardController.Instance.Code;
		parameters[103] = 449;
		MiniGameManager.SendMessage(parameters);
	}

	public void btClose()
	{
		base.gameObject.SetActive(false);
	}

	// One mark per session, oldest first, from the sum of its three dice.
	public void showHistory100Phien(int[] nHistory)
	{
		int sumTai = 0;
		for (int i = 0; i < nHistory.Length; i++)
		{
			if (i >= items.Count)
			{
				items.Add(NGUITools.AddChild(grid.gameObject, itemPrefab).GetComponent<UISprite>());
			}
			items[i].gameObject.SetActive(true);
			// A sum above 10 is Tài, e.g. 11; a sum of 10 is Xỉu.
			items[i].spriteName = (nHistory[i] > 10) ? "tai" : "xiu";
			if (nHistory[i] > 10)
			{
				sumTai++;
			}
		}
		for (int i = nHistory.Length; i < items.Count; i++)
		{
			items[i].gameObject.SetActive(false);
		}
		txSumTai.text = sumTai.ToString();
		// Every mark that is not Tài counts as Xỉu.
		txSumXiu.text = (nHistory.Length - sumTai).ToString();
		grid.Reposition();
	}
}
