/// <summary>
/// Returns the localized text of a key through Localization.Get.
/// </summary>
public class Config
{
	public static string GetText(string key)
	{
		return Localization.Get(key);
	}
}
