/// <summary>
/// Process-wide settings; langType selects the column that every config getter reads.
/// </summary>
public static class Global
{
    public static bool isAndroid = true;
    public static bool isIOS = false;
    public static string version = "1.10";
	public static string ClientVersion = "v1.0302";
	public static LangType langType;
	public static float pausedTime;
	internal static float time = 1;
	/// <summary>The promotional-banner server; the host points it at this machine.</summary>
	public static string adServer = "http://203.0.113.10";
}
