/*
 * Builds the compact mini-game list shown inside a game, placing MiniGameManager's games in two
 * rows, column by column, and plays the background's scale tween on demand. show builds nothing
 * while the area has children, so callers clear it first, as PanelGeneral.onOpenPnMG does.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelListMiniInGame : MonoBehaviour
{
    public GameObject ListGameArea;
    public UISprite Background;

    public List<GameObject> ListGameItems;
    private Vector3 START_POSITION = new Vector3(-120f, 75f, 0);
    private Vector3 OFFSET = new Vector3(120f, -135, 0);

    public void show()
    {
        int i = 0;
        if (ListGameArea.gameObject.transform.childCount > 0)
        {
            return;
        }
        //MiniGame
        foreach (var game in MiniGameManager.Instance.Games)
        {
            int x = i % 2;
            int y = i / 2;
            // With offsets 120 and -135, i = 0 sits at (-120, 75), i = 1 at (-120, -60) and i = 2
            // at (0, 75).
            Vector3 position = new Vector3(START_POSITION.x + OFFSET.x * y, START_POSITION.y + OFFSET.y * x, 0);

            GameObject item = Utils.createGO(ResourceControllers.prefabGMiniInBoard, ListGameArea.gameObject, new Vector3(), position);
            GameItem itemController = item.GetComponent<GameItem>();
            GameCode game_id = (GameCode)game.Key;

            EndCallback callback = delegate () { MiniGameManager.JoinGameRequest(game_id); };
            if (!game.Value.Enable)
            {
                callback = delegate () { GameController.showToast(Config.GetText("TXT_GAME_IN_DEVERLOPING")); };
            }
            itemController.init(game.Value, callback, true);

            i++;
        }
    }

    public void onRunAtion()
    {
        var effect = Background.GetComponent<TweenScale>();
        // Resetting first lets the tween play from its start each time the panel opens.
        effect.ResetToBeginning();
        effect.PlayForward();
    }

        public void clear()
    {
        if (ListGameArea.gameObject.transform.childCount > 0)
        {
            Utils.cleanAllChilds(ListGameArea);
        }
    }
}
