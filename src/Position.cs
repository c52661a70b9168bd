/// <summary>
/// A square index is 16 wide: the file 0..8 in the low 4 bits, the rank 0..9 above them.
/// </summary>
public static class Position
{
    public static int POS_X(int sq)
    {
        return sq & 15;
    }

    public static int POS_Y(int sq)
    {
        return sq >> 4;
    }

    public static int toSquare(int x, int y)
    {
        return (y << 4) + x;
    }

    /// <summary>
    /// The same square seen from the other side of the board.
    /// </summary>
    public static int flip(int sq)
    {
        return toSquare(CtConst.WIDTH - 1 - POS_X(sq), CtConst.HEIGHT - 1 - POS_Y(sq));
    }
}
