/// <summary>
/// Two piece kinds, BISHOP with value 0 and CANON with value 1.
/// </summary>
public enum TypePiece
{
    BISHOP,
    CANON
}
