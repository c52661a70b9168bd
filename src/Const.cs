public class Const
{
	public const string MainAndroidVersionLink = "http://gameportal.example/download/android";

	/// <summary>
	/// The game's web address: the version config and the maintenance status are read from here.
	/// </summary>
	public static string HttpHost = "http://127.0.0.1:4531/";

	public static string VersionConfigUrl
	{
		get { return HttpHost + "version"; }
	}

	public static string MaintainUrl
	{
		get { return HttpHost + "maintain"; }
	}
}
