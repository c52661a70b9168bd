/// <summary>
/// Plain data record for one advertisement, with title, detail, link and image link.
/// </summary>
public class CAds
{
    public int EventID { get; set; }

    public string Title { get; set; }

    public string Detail { get; set; }

    public string Link { get; set; }

    public string LinkImage { get; set; }
}
