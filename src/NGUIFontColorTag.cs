/// <summary>
/// NGUI colour tags for label text.
/// </summary>
public static class NGUIFontColorTag
{
	public static readonly string end = "[-][/c]";
	public static readonly string red = "[c][FF0000]";
	public static readonly string green = "[c][00FF00]";
	public static readonly string blue = "[c][0000FF]";
}
