/// <summary>
/// Log colour choices, with None at 0 followed by thirteen named colours ending at DarkGray as 13.
/// </summary>
public enum eDebugLogColor
{
	None,
	Black,
	White,
	Red,
	Green,
	Blue,
	Magenta,
	Cyan,
	Yellow,
	Lime,
	Gray,
	Purple,
	Orange,
	DarkGray
}
