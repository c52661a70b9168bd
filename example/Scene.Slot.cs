// The slot machine and its chest bonus game, as their scene file would hold them.
using System.Collections.Generic;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using UnityEngine;

public static partial class Scene
{
	static partial void BuildSlot(GameObject root)
	{
		// The slot machine's root. The lines below replace several automatically made children
		// with purpose-built ones.
		SlotMachine slot = Make<SlotMachine>(root, "SlotMachine");
		GameObject go = slot.gameObject;
		go.AddComponent<UIPanel>();
		GameObject prefabs = new GameObject("SlotPrefabs");
		prefabs.transform.parent = go.transform;
		// Templates live under this inactive holder, so they never show or run on their own.
		prefabs.SetActive(false);

		slot.listLine = new List<Line>();
		slot.listItemHistory = new List<itemHistory>();
		// These fields got placeholder children from Make. Each is destroyed here and reassigned
		// further down, either to a template under the holder or to a real popup.
		foreach (GameObject auto in new[] { slot.cellItemPrefab, slot.itemPlusMoney, slot.itemHistory, slot.history, slot.objMiniSlotMachine,
			slot.slotRanking.RankingItemPrefab, slot.historyJackPot.RankingItemPrefab })
			Object.DestroyImmediate(auto);
		slot.cellItemPrefab = slotTilePrefab(prefabs);
		slot.itemPlusMoney = new GameObject("PlusMoney");
		slot.itemPlusMoney.transform.parent = prefabs.transform;
		slot.itemPlusMoney.AddComponent<UILabel>();
		// The currency sprite gets a UIButton so that its onClick can be bound below through
		// GetComponent.
		slot.sprTypeMoney.gameObject.AddComponent<UIButton>();
		slot.btSpin.gameObject.AddComponent<UILabel>();
		foreach (UIButton bt in new[] { slot.btPlusLine, slot.btMinusLine, slot.btPlusBet, slot.btMinusBet })
			bt.gameObject.AddComponent<UIToggle>();
		// The collider and UIInput let the lines count be clicked and typed into; EditLines is
		// attached to the same object.
		slot.lanesLabel.gameObject.AddComponent<BoxCollider>();
		slot.lanesLabel.gameObject.AddComponent<UIInput>();
		slot.lanesLabel.gameObject.AddComponent<EditLines>();
		slotOnClick(slot.btSpin, slot.Roll);
		slotOnClick(slot.btPlusLine, slot.PlusLanes);
		slotOnClick(slot.btMinusLine, slot.MinusLanes);
		slotOnClick(slot.btPlusBet, slot.PlusBetLine);
		slotOnClick(slot.btMinusBet, slot.MinusBetLine);
		slotOnClick(slot.btMaxBet, slot.MaxBet);
		slotOnClick(slot.sprTypeMoney.GetComponent<UIButton>(), slot.btChangeTypeMoney);
		// Buttons and callbacks pair by index: button "Auto2" runs Auto100. The array is sized
		// from autos, so a new mode needs only a new entry.
		EventDelegate.Callback[] autos = { slot.Auto25, slot.Auto50, slot.Auto100, slot.Auto200, slot.AutoBonus };
		slot.btSelectAutos = new UIButton[autos.Length];
		for (int i = 0; i < autos.Length; i++)
		{
			slot.btSelectAutos[i] = Make<UIButton>(slot.objGameMain, "Auto" + i);
			slot.btSelectAutos[i].gameObject.AddComponent<UIToggle>();
			slotOnClick(slot.btSelectAutos[i], autos[i]);
		}
		// The reels and all their controls move under objGameMain so that they show and hide
		// together with it.
		foreach (Component c in new Component[] { slot.listCellsItem.transform, slot.dragBtRoll, slot.btSpin, slot.btPlusLine, slot.btMinusLine,
			slot.btPlusBet, slot.btMinusBet, slot.btMaxBet, slot.lanesLabel, slot.lineBetLabel, slot.betLabel, slot.winLabel, slot.txFreeRoll })
			c.transform.parent = slot.objGameMain.transform;
		// Disabled so it doesn't play at start. DragBtRoll.Roll plays it forward over 0.2 s toward
		// 120 units down, then reverses it.
		TweenPosition lever = slot.dragBtRoll.gameObject.AddComponent<TweenPosition>();
		lever.enabled = false;
		lever.to = new Vector3(0, -120, 0);
		lever.duration = 0.2f;
		// Its own tutorial, kept out of the objects later fields pick up by type.
		Object.DestroyImmediate(slot.tutorial.gameObject);
		slot.tutorial = new GameObject("Tutorial").AddComponent<LinearTutorial>();
		slot.tutorial.transform.parent = go.transform;
		// GameId ties this tutorial to the slot machine.
		slot.tutorial.GameId = GameCode.SLOT_MACHINE;
		slot.tutorial.gameObject.SetActive(false);

		// The history popup takes the place of the placeholder destroyed above.
		HistorySlotMachine history = Make<HistorySlotMachine>(go, "History");
		slot.history = history.gameObject;
		slot.scrollviewHistory.transform.parent = history.transform;
		slot.itemHistory = new GameObject("ItemHistory");
		slot.itemHistory.transform.parent = prefabs.transform;
		slot.itemHistory.AddComponent<UISprite>();
		// A history row template with five labels, Label0 to Label4.
		itemHistory row = slot.itemHistory.AddComponent<itemHistory>();
		row.listItemLabel = new List<UILabel>();
		for (int i = 0; i < 5; i++)
			row.listItemLabel.Add(Make<UILabel>(slot.itemHistory, "Label" + i));
		slotOnClick(history.TabZen, history.TabZenClick);
		slotOnClick(history.TabGold, history.TabGoldClick);
		history.gameObject.SetActive(false);

		// One ranking row template serves both the ranking and the jackpot history.
		slot.slotRanking.RankingItemPrefab = slotRankingItemPrefab(prefabs);
		slot.slotRanking.gameObject.SetActive(false);
		slot.historyJackPot.RankingItemPrefab = slot.slotRanking.RankingItemPrefab;
		slotOnClick(slot.historyJackPot.TabZen, slot.historyJackPot.TabZenClick);
		slotOnClick(slot.historyJackPot.TabGold, slot.historyJackPot.TabGoldClick);
		slot.historyJackPot.gameObject.SetActive(false);

		InfoSlotMachine info = Make<InfoSlotMachine>(go, "Info");
		info.listPage = new List<GameObject>();
		// Four info pages, named Page1 to Page4, each with its own disabled TweenPosition.
		for (int i = 0; i < 4; i++)
		{
			GameObject page = new GameObject("Page" + (i + 1));
			page.transform.parent = info.transform;
			page.AddComponent<TweenPosition>().enabled = false;
			info.listPage.Add(page);
		}
		info.gameObject.SetActive(false);

		// The chest bonus game. Chest i is named Hom(i+1), and listHom[i] and listSprHom[i] are
		// the button and sprite of that same chest. Its effect and prize sprites start hidden.
		MiniSlotMachineManager chests = Make<MiniSlotMachineManager>(go, "MiniSlotMachine");
		slot.objMiniSlotMachine = chests.gameObject;
		chests.listHom = new UIButton[24];
		chests.listSprHom = new UISprite[24];
		for (int i = 0; i < 24; i++)
		{
			Box box = Make<Box>(chests.gameObject, "Hom" + (i + 1));
			box.sprEffect.gameObject.SetActive(false);
			box.sprValueThuong.gameObject.SetActive(false);
			chests.listHom[i] = box.gameObject.AddComponent<UIButton>();
			chests.listSprHom[i] = box.gameObject.AddComponent<UISprite>();
		}
		chests.gameObject.SetActive(false);
	}

	/// <summary>
	/// Binds a click callback to an existing button.
	/// </summary>
	static void slotOnClick(UIButton button, EventDelegate.Callback call)
	{
		EventDelegate.Add(button.onClick, call);
	}

	// A reel cell: the symbol sprite and the frame shown on a winning line.
	static GameObject slotTilePrefab(GameObject prefabs)
	{
		GameObject tile = new GameObject("Tile");
		tile.transform.parent = prefabs.transform;
		// Disabled until Tile.MoveTo or TweenMoveTo drives it. The choice frame stays hidden until
		// ShowChoice fades it in.
		tile.AddComponent<TweenPosition>().enabled = false;
		Tile t = tile.AddComponent<Tile>();
		t.shapeRenderer = Make<UISprite>(tile, "Shape");
		t.choice = Make<UISprite>(tile, "Choice");
		t.choice.spriteName = "choice";
		t.choice.gameObject.SetActive(false);
		return tile;
	}

	static GameObject slotRankingItemPrefab(GameObject prefabs)
	{
		GameObject item = new GameObject("RankingItem");
		item.transform.parent = prefabs.transform;
		// The three labels that RankingItem.SetContent fills.
		RankingItem r = item.AddComponent<RankingItem>();
		r.rankLabel = Make<UILabel>(item, "Rank");
		r.nameLabel = Make<UILabel>(item, "Name");
		r.moneyLabel = Make<UILabel>(item, "Money");
		return item;
	}
}
