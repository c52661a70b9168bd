/// <summary>
/// Sizes and codes of the Cờ tướng board.
/// </summary>
public static class CtConst
{
    public const int WIDTH = 9;
    public const int HEIGHT = 10;

    /// <summary>
    /// Colors are 0 and 1, so 1 minus a color gives the other side.
    /// </summary>
    public const int COLOR_RED = 0;
    public const int COLOR_BLACK = 1;

    public const int FIELD_BOTTOM = 0;
    public const int FIELD_TOP = 1;

    public const int PIECE_BISHOP = 1;
    public const int PIECE_CANNON = 5;
}
