/// <summary>
/// Plain player summary holding id, name, int balance and win and loss counts.
/// </summary>
public class CPlayerData
{
    public int Id { get; set; }

    public string Name { get; set; }

    public int Balance { get; set; }

    public int WinTime { get; set; }

    public int LoseTime { get; set; }
}
