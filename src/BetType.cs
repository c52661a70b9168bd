/// <summary>
/// Bet side in Tài Xỉu; dice totals above 10 count as TAI.
/// </summary>
public enum BetType
{
	TAI,
	XIU
}
