/// <summary>
/// The application's version and what the server said of it at login.
/// </summary>
public static class AppInit
{
	public static string relVersion = "3.2.0";

	public static bool needSoftUpdate;
	public static string serverErrorMsg = string.Empty;
	public static string serverErrorTitle = string.Empty;
	public static string serverErrorWeb = string.Empty;
	public static string serverErrorWebUrl = string.Empty;
	public static string StoreURL = string.Empty;
}
