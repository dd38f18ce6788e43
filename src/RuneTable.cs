/// <summary>
/// Rune table members carry explicit, unevenly spaced values from 30 up to 300, with None at 0.
/// </summary>
public enum RuneTable
{
	None = 0,
	Table1 = 30,
	Table2 = 40,
	Table3 = 80,
	Table4 = 120,
	Table5 = 300
}
