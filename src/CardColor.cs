/// <summary>
/// The two card colours: BLACK is 0, RED is 1.
/// </summary>
public enum CardColor
{
    BLACK,
    RED
}
