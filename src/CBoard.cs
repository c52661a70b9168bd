/// <summary>
/// Board record; BoardType starts as DEFAULT and BetMoneyType as Zen until assigned otherwise.
/// </summary>
public class CBoard
{
    public TypeBoard BoardType = TypeBoard.DEFAULT;
    public TypeMoney BetMoneyType = TypeMoney.Zen;

    public long Id { get; set; }

    public string Name { get; set; }

    public long MoneyRequire { get; set; }

    public int MaxPlayer { get; set; }

    public int NumPlayer { get; set; }
}
