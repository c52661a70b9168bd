/// <summary>
/// Ranks ACE to KING as 0 to 12; GameConfigs names sprites value plus one.
/// </summary>
public enum CardRank
{
    ACE,
    TWO,
    THREE,
    FOUR,
    FIVE,
    SIX,
    SEVEN,
    EIGHT,
    NINE,
    TEN,
    JACK,
    QUEEN,
    KING
}
