/// <summary>
/// The tower (DataManager.tower): its own team sets.
/// </summary>
public class daTower
{
	public class Deck
	{
		public int towerFormIdx;
	}

	public Deck deck = new Deck();
	public daPlayer player = new daPlayer();
}
