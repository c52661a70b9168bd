// The card boards as their scene and prefab files would hold them: the shared board parts, GameController's board popups, a seat prefab and a board prefab per game.
using System;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Order matters: the entry at index i is registered under GameCode i + 1.
	/// BaCayBoardController, at index 0, becomes Prefabs/Boards/BA_CAY, and the Resources.Load
	/// calls below depend on that mapping.
	/// </summary>
	static readonly Type[] boardTypes = { typeof(BaCayBoardController), typeof(TlmnBoardController), typeof(PhomBoardController),
		typeof(SamBoardController), typeof(PokerBoardController), typeof(XocDiaController), typeof(CotuongBoardController) };

	static partial void BuildBoards(GameObject root)
	{
		// Made before the board templates so each board can be pointed at this one
		// GeneralBoardController.
		GeneralBoardController general = Make<GeneralBoardController>(root, "GeneralBoard");
		// The UI camera, one world unit a pixel; Cờ tướng's board reads clicks through it.
		Camera camera = Make<Camera>(root, "UICamera");
		// In Unity, orthographicSize is half the view height, so the view is 720 units tall.
		camera.orthographicSize = 360;
		camera.gameObject.AddComponent<UICamera>();
		// Make gives btnReady and btnBackBg plain child objects, so UIButtons are added here
		// before their clicks are bound.
		EventDelegate.Add(general.btnReady.AddComponent<UIButton>().onClick, general.onReadyClick);
		EventDelegate.Add(general.btnBackBg.gameObject.AddComponent<UIButton>().onClick, general.onBackClick);
		Make<UILabel>(general.btnReady, "Label").text = "Sẵn sàng";
		Make<UILabel>(general.lblViewing, "Label").text = "Đang xem";
		Make<UILabel>(general.Jackpot, "txtJackPot");
		// Made here so that GameController, built last, finds these popups by exact type instead
		// of making its own.
		Make<PopupInviteToPlay>(root);
		Make<PopupSlider>(root);
		Make<JackpotWinEffect>(root).gameObject.SetActive(false);

		// Templates, built in the scene so that their GeneralBoardController field finds the scene's.
		GameObject prefabs = new GameObject("BoardPrefabs");
		prefabs.transform.SetParent(root.transform, false);
		// The holder is inactive, so every template under it stays inactive in the hierarchy even
		// though Make activates each object. Scene.Screen also skips their labels.
		prefabs.SetActive(false);
		BasePlayerController seat = Make<BasePlayerController>(prefabs, "Player");
		// Moves the three labels under Info, where the seat's layout groups them.
		foreach (UILabel label in new[] { seat.lblName, seat.lblBalance, seat.lblChip })
		{
			label.transform.SetParent(seat.Info.transform, false);
		}
		seat.lblChat.transform.SetParent(seat.Chat.transform, false);
		seat.iconOwner.AddComponent<TweenScale>().enabled = false;
		for (int i = 0; i < boardTypes.Length; i++)
		{
			GameCode game = (GameCode)(i + 1);
			// Every game's player prefab path points at this one seat object.
			EngineHost.RegisterResource("Prefabs/Players/" + game, seat.gameObject);
			BaseBoardController board = (BaseBoardController)Make(boardTypes[i], prefabs, game.ToString());
			board.GeneralBoardController = general;
			EngineHost.RegisterResource("Prefabs/Boards/" + game, board.gameObject);
		}
		// Reads back the template registered just above so the Ba Cây tutorial can be filled in.
		BaCayBoardController baCay = Resources.Load<GameObject>("Prefabs/Boards/BA_CAY").GetComponent<BaCayBoardController>();
		BaCayTutorial tutorial = baCay.BaCayTutorial;
		// Six tutorial pages, each starting hidden.
		tutorial.Tutorials = new GameObject[6];
		for (int i = 0; i < tutorial.Tutorials.Length; i++)
		{
			tutorial.Tutorials[i] = new GameObject("Tutorial" + i);
			tutorial.Tutorials[i].transform.SetParent(tutorial.transform, false);
			tutorial.Tutorials[i].SetActive(false);
		}
		foreach (GameObject go in new[] { tutorial.InviteTutorial, tutorial.CancelTut, tutorial.Slider.gameObject })
		{
			go.SetActive(false);
		}
		CotuongBoardController cotuong = Resources.Load<GameObject>("Prefabs/Boards/CO_TUONG").GetComponent<CotuongBoardController>();
		// The spare PieceArea child is replaced by the collider's object, so pieces and the
		// selection mark sit under the object that receives clicks.
		UnityEngine.Object.DestroyImmediate(cotuong.PieceArea);
		cotuong.PieceArea = cotuong.BoardCollider.gameObject;
		cotuong.SelectMark.transform.SetParent(cotuong.PieceArea.transform, false);
		cotuong.SelectMark.SetActive(false);
	}
}
