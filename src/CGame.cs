/// <summary>
/// Plain record describing one game: code, names, board capacity, active flag and sort key.
/// </summary>
public class CGame
{
    public GameCode Id { get; set; }

    public string Code { get; set; }

    public string Name { get; set; }

    public string SortName { get; set; }

    public int MaxPlayerInBoard { get; set; }

    public bool Active { get; set; }

    public int Sort { get; set; }
}
