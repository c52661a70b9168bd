/*
 * Defines a piece that moves exactly one diagonal step and must land in columns 3 to 5 and in its
 * own side's rows. Offsets of ±15 and ±17 reach the four diagonal neighbours in the board's square
 * numbering.
 */
using UnityEngine;

public class Bishop : Piece
{

    static int[] dx = { -17, -15, 17, 15};

    public Bishop(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index) : base(board, parent, color, type, index)
    {
        if (color == CtConst.COLOR_BLACK)
            setSprite("si_den");
        else
            if (color == CtConst.COLOR_RED)
                setSprite("si_do");
    }

    public override int getType()
    {
        return CtConst.PIECE_BISHOP;
    }

    public override bool canMoveTo(CotuongBoardController board, int sq)
    {
        if (!inBoard(sq))
            return false;

        for (int i = 0, n = dx.Length; i < n; ++i)
        {
            if ((mSquarePos + dx[i]) == sq)
            {
                var toX = Position.POS_X(sq);
                var toY = Position.POS_Y(sq);

                if (toX >= 3 && toX <= 5)
                {
                    if (mSide == CtConst.FIELD_BOTTOM)
                    {
                        // The bottom side is limited to rows 7 and above, and the other side to
                        // rows 2 and below.
                        return toY >= 7;
                    }
                    else
                    {
                        return toY <= 2;
                    }
                }
                return false;
            }
        }
        return false;
    }

    public override int[] getAvailableMove(CotuongBoardController _board)
    {
        // Holds four slots, one per diagonal. Valid targets are packed at the front and unused
        // slots stay -1, so the first -1 marks the end of the list.
        int[] result = new int[4];
        for (int i = 0, v = result.Length; i < v; ++i)
        {
            result[i] = -1;
        }

        int index = 0;
        for (int i = 0; i < dx.Length; ++i)
        {
            if (canMoveTo(_board, mSquarePos + dx[i]))
            {
                result[index] = mSquarePos + dx[i];
                ++index;
            }
        }
        return result;
    }
}
