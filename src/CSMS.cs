/// <summary>
/// Plain SMS option record: phone number, money text, balance and message text.
/// </summary>
public class CSMS
{
    public CSMS() {}

    public string PhoneNumber { get; set; }

    public string Money { get; set; }

    public int Balance { get; set; }

    public string Text { get; set; }
}
