/// <summary>
/// The game's data: what the server sends and the master tables.
/// </summary>
public static class DataManager
{
	public static daUser user = new daUser();
	public static daTower tower = new daTower();
	public static daUzu Uzu = new daUzu();
	public static daMap map = new daMap();
	public static daChara chara = new daChara();
	public static daHome home = new daHome();
}
