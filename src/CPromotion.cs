/// <summary>
/// Plain promotion record holding a name, a description and a string value.
/// </summary>
public class CPromotion
{
    public string Name { get; set; }

    public string Description { get; set; }

    public string Value { get; set; }
}
