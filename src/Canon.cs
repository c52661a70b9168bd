/*
 * Implements a cannon-style piece that moves along its row or column through empty squares. It can
 * take an enemy piece only by jumping exactly one piece in between. canMoveTo checks a target
 * against the board through getPieceAt. getAvailableMove tries every square of the piece's current
 * row and column through canMoveTo.
 */
using System;
using UnityEngine;

public class Canon : Piece
{

    public Canon(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index) : base(board, parent, color, type, index)
    {
        if (color == CtConst.COLOR_BLACK)
            setSprite("phao_den");
        else
            if (color == CtConst.COLOR_RED)
                setSprite("phao_do");
    }

    public override int getType()
    {
        return CtConst.PIECE_CANNON;
    }

    public override bool canMoveTo(CotuongBoardController board, int sq)
    {
        if (!inBoard(sq))
            return false;

        // An occupied target is a capture attempt. Pieces on the same side, including this piece
        // on its own square, are never valid targets.
        Piece p = board.getPieceAt(sq);
        if (p != null)
        {
            if (p.mSide != mSide)
            {
                if (Position.POS_X(sq) == Position.POS_X(mSquarePos))
                {
                    int count = 0;
                    // Squares in one column are 16 apart, so this loop walks only the squares
                    // strictly between the two ends; for example, from 20 to 68 it checks 36 and
                    // 52.
                    for (int i = Math.Min(mSquarePos, sq) + 16, iendl = Math.Max(mSquarePos, sq); i < iendl; i += 16)
                    {
                        if (board.getPieceAt(i) != null)
                            ++count;
                    }
                    // Exactly one screening piece is required; a count of zero, or of two or more,
                    // blocks the capture.
                    return (count == 1);
                }
                else
                    if (Position.POS_Y(sq) == Position.POS_Y(mSquarePos))
                    {
                        int count = 0;
                        // In the same row neighbouring squares differ by 1, and the scan leaves
                        // out both endpoints.
                        for (int i = Math.Min(mSquarePos, sq) + 1, iendl = Math.Max(mSquarePos, sq); i < iendl; ++i)
                        {
                            if (board.getPieceAt(i) != null)
                                ++count;
                        }
                        return (count == 1);
                    }
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (Position.POS_X(sq) == Position.POS_X(mSquarePos))
            {
                for (int i = Math.Min(mSquarePos, sq) + 16, iendl = Math.Max(mSquarePos, sq); i < iendl; i += 16)
                {
                    if (board.getPieceAt(i) != null)
                        return false;
                }
                return true;
            }
            else
                if (Position.POS_Y(sq) == Position.POS_Y(mSquarePos))
                {
                    for (int i = Math.Min(mSquarePos, sq) + 1, iendl = Math.Max(mSquarePos, sq); i < iendl; ++i)
                    {
                        if (board.getPieceAt(i) != null)
                            return false;
                    }
                    return true;
                }
        }
        // Reached when the target shares neither row nor column with this piece, whether the
        // target is empty or holds an enemy.
        return false;
    }

    public override int[] getAvailableMove(CotuongBoardController board)
    {
        // The row scan fills the slots first, then the column scan. Valid squares are packed at
        // the front and the remaining slots stay -1.
        int[] result = new int[20];
        for (int i = 0, v = result.Length; i < v; ++i)
        {
            result[i] = -1;
        }

        int index = 0;
        for (int i = 0; i < CtConst.WIDTH; ++i)
        {
            if (canMoveTo(board, Position.toSquare(i, Position.POS_Y(mSquarePos))))
            {
                result[index] = Position.toSquare(i, Position.POS_Y(mSquarePos));
                ++index;
            }
        }

        for (int i = 0; i < CtConst.HEIGHT; ++i)
        {
            if (canMoveTo(board, Position.toSquare(Position.POS_X(mSquarePos), i)))
            {
                result[index] = Position.toSquare(Position.POS_X(mSquarePos), i);
                ++index;
            }
        }
        return result;
    }
}
