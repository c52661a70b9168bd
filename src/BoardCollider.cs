/*
 * Turns a click on the board into a grid square and passes it to the current board. Clicks are
 * ignored when no board is set or its status is not PLAYING.
 */
using UnityEngine;

public class BoardCollider : MonoBehaviour
{
    const float BORDER_X = 82;
    const float BORDER_Y = 87;
    const float OFF_X = 71.333f;
    const float OFF_Y = 65;

    public CotuongBoardController CurrentBoard {
        get;
        set;
    }

	void OnClick () {
        if (CurrentBoard == null)
            return;

        if (CurrentBoard.Status != BoardStatus.PLAYING)
            return;

        // The click is mapped into this object's local space and multiplied by its scale. Signs
        // are then dropped, so only the distance from the origin matters.
        UnityEngine.Vector3 mousePos = UICamera.currentCamera.ScreenToWorldPoint (Input.mousePosition);
        UnityEngine.Vector3 posInWorld = Utils.convert2Local(this.gameObject, mousePos);
        posInWorld.x *= this.gameObject.transform.localScale.x;
        posInWorld.y *= this.gameObject.transform.localScale.y;
        int x = -1;
        int y = -1;
        float BORDER_X = 82;
        float BORDER_Y = 87;
        // The MAX values sit on the last grid line: 82 + 8 × 71.333 = 652.664 and 87 + 9 × 65 =
        // 672.
        float MAX_X = 652.664f;
        float MAX_Y = 672;

        float abs_x = Mathf.Abs(posInWorld.x);
        float abs_y = Mathf.Abs(posInWorld.y);
        if (abs_x < BORDER_X) {
            x = 0;
        }
        else if (abs_x > MAX_X) {
            x = 8;
        }
        else {
            // Rounds to the nearest grid line; for example, abs_x 230 gives (230 − 82) / 71.333 ≈
            // 2.07, which is column 2.
            x = (int)Mathf.Round((abs_x-BORDER_X)/OFF_X);
        }
        if (abs_y < BORDER_Y) {
            y = 0;
        }
        else if (abs_y > MAX_Y) {
            y = 9;
        }
        else {
            y = (int)Mathf.Round((abs_y-BORDER_Y)/OFF_Y);
        }
        CurrentBoard.checkAndMoving(Position.toSquare(x, y));
    }
}
