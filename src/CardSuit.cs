/// <summary>
/// Suits as 0 to 3; GameConfigs uses their lowercase names for sprites.
/// </summary>
public enum CardSuit
{
    SPADE,
    CLUB,
    DIAMOND,
    HEART
}
