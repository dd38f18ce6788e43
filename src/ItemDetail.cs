/// <summary>
/// Something earned: its kind, its id and how many.
/// </summary>
public class ItemDetail
{
	public TreasureKind type;
	public int id;
	public int num;
	public TreasureType treasure;	// the chest it comes in
}
