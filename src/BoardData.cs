/// <summary>
/// Plain data holder for one board: id, player counts, bet and status.
/// </summary>
public class BoardData
{
    public int Id { get; set; }

    public int MaxPlayer { get; set; }

    public int NumPlayer { get; set; }

    public int Bet { get; set; }

    public BoardStatus Status { get; set; }
}
