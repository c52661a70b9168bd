// The TCC board (six cells, three boards, two currencies), as its scene file would hold it.
using UnityEngine;
using valdero;

public static partial class Scene
{
	static partial void BuildTcc(GameObject root)
	{
		// The TCC root, with a UIPanel to draw its widgets.
		TccBoardController tcc = Make<TccBoardController>(root, "Tcc");
		tcc.gameObject.AddComponent<UIPanel>();
		// lbTimer is a plain child object from Make, so the label is added to it here.
		tcc.lbTimer.AddComponent<UILabel>();
		tcc.ListHistories.AddComponent<UIGrid>();
		tcc.sprLucky.gameObject.AddComponent<UISprite>();
		tcc.BowlDisk.gameObject.AddComponent<UIPanel>();
		// The two arrays pair by index: btnConfirm runs onConfirmClick and btnReBet runs
		// onRebetClick. EventDelegate.Set replaces any existing click delegates instead of adding
		// to them.
		EventDelegate.Callback[] actions = { tcc.onConfirmClick, tcc.onClearBetClick, tcc.onBetx2, tcc.onRebetClick };
		GameObject[] buttons = { tcc.btnConfirm, tcc.btnCancelBet, tcc.btnX2Value, tcc.btnReBet };
		for (int i = 0; i < buttons.Length; i++)
		{
			EventDelegate.Set(buttons[i].AddComponent<UIButton>().onClick, actions[i]);
		}
		// Gold sits at index 0 and Zen at index 1.
		tcc.sprStateMoney = new GameObject[] { tccChild(tcc.gameObject, "Gold"), tccChild(tcc.gameObject, "Zen") };
		for (int i = 0; i < 6; i++)
		{
			tcc.Cells.Add(Make<TccCell>(tcc.gameObject, "Cell" + i));
		}
		for (int i = 0; i < 3; i++)
		{
			tcc.BowlDisk.Dices.Add(Make<UISprite>(tcc.BowlDisk.gameObject, "Dice" + i));
		}
		// Four bet chips named "0" to "3", each with its Highlight, a Label and an Icon.
		for (int i = 0; i < 4; i++)
		{
			GameObject chip = tccButton(tcc.rbAmountBet);
			Make<UILabel>(chip, "Label");
			Make<UISprite>(chip, "Icon");
		}
		tcc.rbBoards = Make<RadioButtonItem>(tcc.gameObject, "rbBoards");
		// Three board buttons named "0" to "2".
		for (int i = 0; i < 3; i++)
		{
			tccButton(tcc.rbBoards);
		}

		GameObject prefabs = tccChild(tcc.gameObject, "TccPrefabs");
		prefabs.SetActive(false);
		// A history item holds three dice sprites, each with a disabled Light. It is registered as
		// the Prefabs/ItemHistory resource.
		GameObject history = tccChild(prefabs, "ItemHistory");
		for (int i = 0; i < 3; i++)
		{
			UISprite dice = Make<UISprite>(history, i.ToString());
			Make<UISprite>(dice.gameObject, "Light").enabled = false;
		}
		EngineHost.RegisterResource("Prefabs/ItemHistory", history);
		// One row with five labels, named "0" to "4", is shared by the ranking and history popups.
		GameObject row = tccChild(prefabs, "ItemRow");
		for (int i = 0; i < 5; i++)
		{
			Make<UILabel>(row, i.ToString());
		}
		foreach (TccListPopup list in new TccListPopup[] { tcc.Ranking, tcc.History })
		{
			list.Grid.AddComponent<UIGrid>();
			Object.DestroyImmediate(list.ItemPrefab);
			list.ItemPrefab = row;
			list.gameObject.SetActive(false);
		}

		tcc.TutorialGame.GameId = GameCode.TCC;
		tcc.TutorialGame.Steps = new GameObject[] { tccChild(tcc.TutorialGame.gameObject, "Step0"), tccChild(tcc.TutorialGame.gameObject, "Step1") };
		foreach (GameObject step in tcc.TutorialGame.Steps)
		{
			step.SetActive(false);
		}
		tcc.TutorialGame.gameObject.SetActive(false);
		tcc.Tutorial.SetActive(false);
	}

	/// <summary>
	/// Passing false to SetParent keeps the child's local position, rotation and scale.
	/// </summary>
	static GameObject tccChild(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// A button named by its index in the row, with its "Highlight".
	static GameObject tccButton(RadioButtonItem row)
	{
		// The name comes from the count before the add, so the first button in a row is "0".
		GameObject button = Make<UIButton>(row.gameObject, row.GameObjects.Count.ToString()).gameObject;
		tccChild(button, "Highlight");
		row.GameObjects.Add(button);
		return button;
	}
}
