/// <summary>
/// The quest being entered (DataManager.battle), as the server sends it.
/// </summary>
public class daBattle
{
	public HelperData selectedHelper;
	public bool hasDrama;
	public daDrama drama = new daDrama();
}
