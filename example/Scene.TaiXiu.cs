// The Tài Xỉu board, its view and its lists, as their scene file would hold them.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	static partial void BuildTaiXiu(GameObject root)
	{
		// The Tài Xỉu root, with its templates kept under an inactive holder.
		TaiXiuBoardController board = Make<TaiXiuBoardController>(root, "TaiXiu");
		GameObject go = board.gameObject;
		GameObject prefabs = new GameObject("TaiXiuPrefabs");
		prefabs.transform.parent = go.transform;
		prefabs.SetActive(false);
		// One row template serves the session detail list, the player history and the ranking.
		GameObject row = txRowPrefab(prefabs);

		ChiTietPhien chiTiet = Make<ChiTietPhien>(go, "ChiTietPhien");
		// The automatically made template child is destroyed first so it doesn't remain beside the
		// shared row.
		Object.DestroyImmediate(chiTiet.itemPrefab);
		chiTiet.itemPrefab = row;
		// Each txButton call makes a named child button bound to the given callback.
		txButton(chiTiet.gameObject, "ChiTietNext", chiTiet.btNext);
		txButton(chiTiet.gameObject, "ChiTietPrev", chiTiet.btPrev);
		txButton(chiTiet.gameObject, "ChiTietClose", chiTiet.btClose);
		chiTiet.gameObject.SetActive(false);

		TaiXiuManager view = Make<TaiXiuManager>(go, "TaiXiuManager");
		// Own tutorial object, out of the builder's list, so that no other view's tutorial field is pointed at it.
		Object.DestroyImmediate(view.tutorial.gameObject);
		view.tutorial = new GameObject("Tutorial").AddComponent<LinearTutorial>();
		view.tutorial.transform.parent = view.transform;
		// The view's placeholder is replaced by the real session detail popup, so the view opens
		// that popup.
		Object.DestroyImmediate(view.objChiTietPhien);
		view.objChiTietPhien = chiTiet.gameObject;
		// The Tài and Xỉu scale tweens stay off until they are played.
		view.objTai.AddComponent<TweenScale>().enabled = false;
		view.objXiu.AddComponent<TweenScale>().enabled = false;
		// The currency icon becomes a button that switches the board's currency.
		EventDelegate.Add(view.sprBtTypeMoney.gameObject.AddComponent<UIButton>().onClick, board.btChangeTypeMoney);
		// All dice sprites start hidden.
		foreach (UISprite dice in new[] { view.sprXucXacQuay, view.sprXucXac1, view.sprXucXac2, view.sprXucXac3 })
			dice.gameObject.SetActive(false);
		view.txPlusMoney.gameObject.SetActive(false);
		view.tutorial.GameId = GameCode.TAI_XIU;
		// Two tutorial steps, each parented under the tutorial and hidden.
		view.tutorial.Steps = new[] { new GameObject("Step1"), new GameObject("Step2") };
		foreach (GameObject step in view.tutorial.Steps)
		{
			step.transform.parent = view.tutorial.transform;
			step.SetActive(false);
		}
		view.tutorial.gameObject.SetActive(false);
		// These bet buttons call the same methods that Program calls directly.
		txButton(go, "BetTai", view.btBetTai);
		txButton(go, "BetXiu", view.btBetXiu);
		txButton(go, "CloseTaiXiu", board.btCloseTaiXiu);

		// The session strip lays out its items in a grid, built from an ItemInfoPhien template
		// kept under the holder.
		PhiensManager phiens = Make<PhiensManager>(go, "Phiens");
		phiens.gameObject.AddComponent<UIGrid>();
		Object.DestroyImmediate(phiens.Item);
		phiens.Item = Make<ItemInfoPhien>(prefabs, "ItemInfoPhien").gameObject;

		// The three placeholder templates are destroyed before reassignment. The hundred-session
		// history uses a bare sprite dot as its template instead of a row.
		foreach (GameObject auto in new[] { board.historyPlayerTx.itemPrefab, board.taiXiuRanking.itemPrefab, board._History100Phien.itemPrefab })
			Object.DestroyImmediate(auto);
		board.historyPlayerTx.itemPrefab = row;
		board.taiXiuRanking.itemPrefab = row;
		board._History100Phien.itemPrefab = Make<UISprite>(prefabs, "Dot").gameObject;
		// Buttons on the board open each list, and a close button inside each list hides it. All
		// three lists start hidden.
		txButton(go, "HistoryTX", board.historyPlayerTx.show);
		txButton(go, "RankingTX", board.taiXiuRanking.show);
		txButton(go, "History100", board._History100Phien.show);
		txButton(board.historyPlayerTx.gameObject, "HistoryTXClose", board.historyPlayerTx.btClose);
		txButton(board.taiXiuRanking.gameObject, "RankingTXClose", board.taiXiuRanking.btClose);
		txButton(board._History100Phien.gameObject, "History100Close", board._History100Phien.btClose);
		board.historyPlayerTx.gameObject.SetActive(false);
		board.taiXiuRanking.gameObject.SetActive(false);
		board._History100Phien.gameObject.SetActive(false);

		// Shown by the join reply (400); its scripts wake then.
		go.SetActive(false);
	}

	/// <summary>
	/// Returns the button's object rather than the UIButton.
	/// </summary>
	static GameObject txButton(GameObject parent, string name, EventDelegate.Callback call)
	{
		UIButton button = Make<UIButton>(parent, name);
		EventDelegate.Add(button.onClick, call);
		return button.gameObject;
	}

	// A list row: five labels, as itemHistory fills them.
	static GameObject txRowPrefab(GameObject prefabs)
	{
		// Five labels, Label0 to Label4.
		itemHistory row = Make<itemHistory>(prefabs, "ItemTX");
		row.listItemLabel = new List<UILabel>();
		for (int i = 0; i < 5; i++)
			row.listItemLabel.Add(Make<UILabel>(row.gameObject, "Label" + i));
		return row.gameObject;
	}
}
