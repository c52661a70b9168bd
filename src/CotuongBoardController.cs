using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Cờ tướng board. Each player sees their own side at the bottom; squares go to and come from
/// the server as red sees them, so black's view is flipped.
/// </summary>
public class CotuongBoardController : BaseBoardController
{
    public GameObject PieceArea;

    public BoardCollider BoardCollider;

    public GameObject SelectMark;

    private Piece[] pieces = new Piece[16 * CtConst.HEIGHT];

    private Piece selected;

    public int MyColor { get; private set; }

    public int Turn { get; private set; }

    protected override void init()
    {
        base.init();
        BoardCollider.CurrentBoard = this;
    }

    public Piece getPieceAt(int sq)
    {
        return pieces[sq];
    }

    /// <summary>
    /// Key 1 is the player who takes red and moves first.
    /// </summary>
    public override void onStartGame(OperationResponse operation_response)
    {
        base.onStartGame(operation_response);
        MyColor = ((int)operation_response[1] == Mine.Id) ? CtConst.COLOR_RED : CtConst.COLOR_BLACK;
        Turn = CtConst.COLOR_RED;
        clearPieces();
        int other = 1 - MyColor;
        new Bishop(this, PieceArea, MyColor, TypePiece.BISHOP, Position.toSquare(3, 9));
        new Bishop(this, PieceArea, MyColor, TypePiece.BISHOP, Position.toSquare(5, 9));
        new Canon(this, PieceArea, MyColor, TypePiece.CANON, Position.toSquare(1, 7));
        new Canon(this, PieceArea, MyColor, TypePiece.CANON, Position.toSquare(7, 7));
        new Bishop(this, PieceArea, other, TypePiece.BISHOP, Position.toSquare(3, 0));
        new Bishop(this, PieceArea, other, TypePiece.BISHOP, Position.toSquare(5, 0));
        new Canon(this, PieceArea, other, TypePiece.CANON, Position.toSquare(1, 2));
        new Canon(this, PieceArea, other, TypePiece.CANON, Position.toSquare(7, 2));
    }

    public void setPieceAt(int sq, Piece piece)
    {
        pieces[sq] = piece;
    }

    private void clearPieces()
    {
        for (int i = 0; i < pieces.Length; i++)
        {
            if (pieces[i] != null)
            {
                Object.Destroy(pieces[i].mObject);
                pieces[i] = null;
            }
        }
        select(null);
    }

    private void select(Piece piece)
    {
        selected = piece;
        SelectMark.SetActive(piece != null);
        if (piece != null)
        {
            SelectMark.transform.localPosition = Piece.squareToLocal(piece.mSquarePos);
        }
    }

    /// <summary>
    /// A click on a square in the own turn: an own piece is selected; otherwise the selected
    /// piece moves there when its rule allows, and the move goes to the server.
    /// </summary>
    public void checkAndMoving(int sq)
    {
        if (Turn != MyColor || MinePlayer == null)
        {
            return;
        }
        Piece piece = pieces[sq];
        if (piece != null && piece.mColor == MyColor)
        {
            select(piece);
            return;
        }
        if (selected != null && selected.canMoveTo(this, sq))
        {
            int from = selected.mSquarePos;
            MessageSender.MCotuongMove(swapView(from), swapView(sq));
            move(from, sq);
        }
    }

    /// <summary>
    /// Black sees the board turned round; flip is its own inverse, so this maps both ways.
    /// </summary>
    private int swapView(int sq)
    {
        return (MyColor == CtConst.COLOR_RED) ? sq : Position.flip(sq);
    }

    /// <summary>
    /// The other player's move relayed by the server: key 1 from, key 2 to.
    /// </summary>
    public void onMove(OperationResponse operation_response)
    {
        move(swapView((int)operation_response[1]), swapView((int)operation_response[2]));
    }

    private void move(int from, int to)
    {
        Piece piece = pieces[from];
        if (pieces[to] != null)
        {
            Object.Destroy(pieces[to].mObject);
        }
        pieces[from] = null;
        pieces[to] = piece;
        piece.setSquare(to);
        select(null);
        Turn = 1 - Turn;
    }

    public IEnumerator onEndGame(OperationResponse operation_response)
    {
        setPlayerBalances((long[])operation_response[1]);
        select(null);
        Turn = -1;
        yield return new WaitForSeconds(3f);
        onWait();
    }
}
