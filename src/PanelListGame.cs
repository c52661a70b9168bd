/*
 * Builds a grid of game tiles once into ListGameArea, either from GameController.ListGames (show)
 * or from the mini games (showMiniGame). Tiles fill two rows, column by column. Clicking an active
 * main game requests its board list, clicking an active mini game joins it directly, and inactive
 * entries show an in-development toast. Each method returns early when the area already has
 * children, so whichever runs first decides the contents.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelListGame : MonoBehaviour
{
    public GameObject ListGameArea;
	public UISprite Background;

	public List<GameItem> ListGameItems;
	private Vector3 START_POSITION = new Vector3(-320f, 115f, 0);
	private Vector3 OFFSET = new Vector3(250f, -250, 0);

    public void show()
    {
        gameObject.SetActive(true);
		if (ListGameArea.gameObject.transform.childCount > 0)
        {
            return;
        }

        for (int i = 0; i < GameController.ListGames.Count; i++)
        {
            // Despite the names, x picks the row and y the column: i = 0 sits at (-320, 115), i =
            // 1 at (-320, -135), i = 2 at (-70, 115) and i = 3 at (-70, -135).
            int x = i % 2;
            int y = i / 2;
            Vector3 position = new Vector3(START_POSITION.x + OFFSET.x * y, START_POSITION.y + OFFSET.y * x, 0);

            CGame game = GameController.ListGames[i];

            GameObject item = Utils.createGO(ResourceControllers.prefabGameItem, ListGameArea, new Vector3(1f, 1f, 1f), position);
            GameItem itemController = item.GetComponent<GameItem>();
            GameCode game_id = game.Id;

            EndCallback callback = delegate () { onGameItemClick(game_id); };
            if (!game.Active)
            {
                callback = delegate () { GameController.showToast(Config.GetText("TXT_GAME_IN_DEVERLOPING")); };
            }

            itemController.init(game, game_id, callback);
        }
    }

    public void showMiniGame()
    {
        if (ListGameArea.gameObject.transform.childCount > 0)
        {
            return;
        }

        // A foreach over the dictionary has no index, so i is counted by hand to place tiles in
        // the same two-row layout as show.
        int i = 0;

        //MiniGame
        foreach (var game in MiniGameManager.Instance.Games)
        {
            int x = i % 2;
            int y = i / 2;
            Vector3 position = new Vector3(START_POSITION.x + OFFSET.x * y, START_POSITION.y + OFFSET.y * x, 0);

            GameObject item = Utils.createGO(ResourceControllers.prefabGameItem, ListGameArea, new Vector3(1f, 1f, 1f), position);
            GameItem itemController = item.GetComponent<GameItem>();
            GameCode game_id = (GameCode)game.Key;

            EndCallback callback = delegate () { MiniGameManager.JoinGameRequest(game_id); };
            if (!game.Value.Enable)
            {
                callback = delegate () { GameController.showToast(Config.GetText("TXT_GAME_IN_DEVERLOPING")); };
            }
            itemController.init(game.Value,callback,false);

            i++;
        }
    }


    private void onGameItemClick(GameCode game_id)
    {
		GameController.onLoading (true);
        // Unlike PanelGeneral's click handler, this always asks for the BINH_DAN room with Zen as
        // the bet money.
        MessageSender.MBoardListRequest(game_id, RoomType.BINH_DAN, TypeMoney.Zen);
    }
}
