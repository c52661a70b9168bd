/*
 * Fills the board list panel with one BoardItem per board passed to show, in a single column, and
 * sends a join request for whichever board the player clicks.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelListBoard : MonoBehaviour
{
    public GameObject ListBoardArea;

    private List<BoardItem> ListBoardItems;

	private Vector3 START_POSITION = new Vector3(-300f, 125f, 0);
	private Vector3 OFFSET = new Vector3(300f, -56, 0);
	
	private Vector3 SCALE_PREFAB = new Vector3(1f, 1f, 1f);

    public UIScrollView UIScroll;

    private bool Created { get; set; }
    public void show(List<CBoard> list_boards)
    {
        gameObject.SetActive(true);
        Utils.cleanAllChilds(ListBoardArea);

        ListBoardItems = new List<BoardItem>();		

		for (int i = 0; i < list_boards.Count; i++){		
			// x is fixed at 1 and y starts at -1, so every item sits at x = -300 + 300 = 0 and
			// rows step down by 56: i = 0 at y 181, i = 1 at 125, i = 2 at 69.
			int y = i -1;
			int x = 1;

			Vector3 position = new Vector3(START_POSITION.x + OFFSET.x * x, START_POSITION.y + OFFSET.y * y, 0);

            BoardItem itemController = null;
            // When Created is false, each board gets a new prefab instance, which is also recorded
            // in ListBoardItems.
            if (!Created)
            {
                GameObject item = Utils.createGO(ResourceControllers.prefabBoardItem, ListBoardArea, SCALE_PREFAB, position);
                itemController = item.GetComponent<BoardItem>();
                ListBoardItems.Add(itemController);
            }
            else
            {
                itemController = ListBoardItems[i];
            }
			
			// The id is copied in each iteration so each click delegate joins its own board.
			long board_id = list_boards[i].Id;
			itemController.init(list_boards[i], delegate() {
				onBoardItemClick(board_id);
			});
		}

        UIScroll.ResetPosition();
    }

    public void removeAllBoardItem()
    {
        // Only empties the reference list; the item objects stay under ListBoardArea until show
        // clears them.
        ListBoardItems.Clear();
    }

    private void onBoardItemClick(long board_id) {
		GameController.onLoading(true);
		MessageSender.MJoinBoard(board_id);




	}
}
