/// <summary>
/// Time is held as a raw string.
/// </summary>
public class CEvent
{
    // EventID, Name, Description, Time
    public int EventId { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public string Time { get; set; }
}
