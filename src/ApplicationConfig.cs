/// <summary>
/// A single string constant, CP_ID, that other code reads.
/// </summary>
public class ApplicationConfig
{
	public const string CP_ID = "1";
}
