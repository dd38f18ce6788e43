/// <summary>
/// Max is the count of treasure types and should stay last.
/// </summary>
public enum TreasureType
{
	None,
	Normal,
	Silver,
	Gold,
	Max
}
