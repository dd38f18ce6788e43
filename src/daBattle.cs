/// <summary>
/// The quest being entered (DataManager.battle), as the server sends it.
/// </summary>
public class daBattle
{
	public HelperData selectedHelper;
	public HelperData[] helpers = new HelperData[0];	// offered for the quest being chosen
	public bool hasDrama;
	public daDrama drama = new daDrama();
}
