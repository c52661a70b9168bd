/*
 * One tile in a game list, set up either from a main game (CGame) or from a mini game (IGame). A
 * click while logged in runs onClick at once. For a main game, onClick clears the other tiles'
 * marks through PanelGeneral, marks this one and sets CurrentGameId before the callback runs.
 */
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using UnityEngine;

/// <summary>
/// One game in a list. A click before login is kept in LastAction, which the lobby replays once
/// the player has logged in.
/// </summary>
public class GameItem : MonoBehaviour
{
	public static EndCallback LastAction;

	public UILabel lblName;

	public UISprite sprIcon;

	public GameObject Mark;

	private EndCallback onClickAction;

	private bool isMainGame;

	public GameCode GameId { get; private set; }

	public void init(CGame game, GameCode game_id, EndCallback callback)
	{
		GameId = game_id;
		// Only this init sets isMainGame; the IGame init leaves it as it was.
		isMainGame = true;
		lblName.text = game.Name;
		sprIcon.spriteName = "icon_game_" + game.Code;
		onClickAction = callback;
		setMarkVisible(false);
	}

	public void init(IGame game, EndCallback callback, bool in_board)
	{
		GameId = (GameCode)game.Code;
		lblName.text = game.Name;
		// Inside a board only the icon shows.
		lblName.gameObject.SetActive(!in_board);
		sprIcon.spriteName = game.Icon;
		onClickAction = callback;
		setMarkVisible(false);
	}

	public void setMarkVisible(bool visible)
	{
		Mark.SetActive(visible);
	}

	private void OnClick()
	{
		if (!GameController.IsLogin)
		{
			// Keeps onClick rather than the bare callback, so a replay also marks the tile and
			// sets the current game.
			LastAction = onClick;
			GameController.Instance.setScreen(ScreenCode.LOGIN);
			return;
		}
		onClick();
	}

	private void onClick()
	{
		if (isMainGame)
		{
			if (PanelGeneral.Instance != null)
			{
				PanelGeneral.Instance.onResetChooseGame();
			}
			setMarkVisible(true);
			GameController.CurrentGameId = GameId;
		}
		onClickAction();
	}
}
