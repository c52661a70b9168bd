/// <summary>
/// Plain player record with id, display name and two long balances.
/// </summary>
public class CPlayer
{
    public int Id { get; set; }

    public string DisplayName { get; set; }

    public long Balance { get; set; }

    public long BalanceGold { get; set; }
}
