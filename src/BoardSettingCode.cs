/// <summary>
/// Codes of the board settings: the bet and the seat limit.
/// </summary>
public enum BoardSettingCode
{
    BET = 1,
    MAX_PLAYER = 2
}
