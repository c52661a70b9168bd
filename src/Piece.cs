using UnityEngine;

/// <summary>
/// A Cờ tướng piece: its square (16-wide index), its side of the board and a sprite under the
/// board's piece area, placed on the same grid that BoardCollider reads clicks from. A new piece
/// takes its square on the board.
/// </summary>
public abstract class Piece
{
    const float BORDER_X = 82;
    const float BORDER_Y = 87;
    const float OFF_X = 71.333f;
    const float OFF_Y = 65;

    public int mSquarePos;

    public int mSide;

    public int mColor;

    public TypePiece mType;

    public GameObject mObject;

    protected UISprite mSprite;

    public Piece(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index)
    {
        mColor = color;
        mType = type;
        mSide = (color == board.MyColor) ? CtConst.FIELD_BOTTOM : CtConst.FIELD_TOP;
        mObject = new GameObject(type.ToString());
        mObject.transform.parent = parent.transform;
        mSprite = mObject.AddComponent<UISprite>();
        setSquare(index);
        board.setPieceAt(index, this);
    }

    public static Vector3 squareToLocal(int sq)
    {
        return new Vector3(BORDER_X + Position.POS_X(sq) * OFF_X, -(BORDER_Y + Position.POS_Y(sq) * OFF_Y), 0);
    }

    public void setSprite(string name)
    {
        mSprite.spriteName = name;
    }

    public void setSquare(int sq)
    {
        mSquarePos = sq;
        mObject.transform.localPosition = squareToLocal(sq);
    }

    public bool inBoard(int sq)
    {
        return sq >= 0 && Position.POS_X(sq) < CtConst.WIDTH && Position.POS_Y(sq) < CtConst.HEIGHT;
    }

    public abstract int getType();

    public abstract bool canMoveTo(CotuongBoardController board, int sq);

    public abstract int[] getAvailableMove(CotuongBoardController board);
}
